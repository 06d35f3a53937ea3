/*
 * Finds Name_Log rows in the old merge format and, once the user confirms, rewrites them into the
 * format AddToLog writes. Run counts the matching rows, asks for confirmation and updates the rows
 * on Yes. It returns true whenever old rows were found, whether or not the user agreed. It returns
 * false when none were found or an error occurred.
 */
using System;
using System.Windows.Forms;

namespace iMerge.Actions
{
    public static class EditChangeLog
    {
        public static bool Run()
        {
            try
            {
                var oldRecords = GetOldRecordCount();
                if (oldRecords > 0)
                {
                    // This branch returns true on both Yes and No. The update runs only on Yes.
                    if (MessageBox.Show($"{oldRecords} records found with an outdated format, proceed to edit?", "iMerge",
                            MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        UpdateOldRecords();

                    return true;
                }

                MessageBox.Show("There were no records found with an outdated format in the change log.", "iMerge",
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            catch (Exception ex)
            {
                MessageBox.Show($"There was an error: {ex.Message}", "iMerge", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return false;
        }

        internal static int GetOldRecordCount()
        {
            // The pattern matches text such as "Merge ID 100 into 200". int.Parse reads the COUNT
            // result, which SQLScalarQuery returns as text.
            return int.Parse(SQL.SQLScalarQuery(@"SELECT COUNT(*) FROM dbo.Name_Log WHERE LOG_TYPE='MERGE' AND SUB_TYPE='CHANGE' AND LOG_TEXT LIKE 'Merge ID % into %'"));
        }

        internal static void UpdateOldRecords()
        {
            // The inner REPLACE turns "Merge ID 100 into 200" into "Merge ID 100 -> ID 200". The
            // outer REPLACE then gives "Party.Merged: ID 100 -> ID 200". The log and sub types are
            // swapped to CHANGE and MERGE. Every occurrence of each phrase in the text is
            // replaced.
            var updated = SQL.SQLNonQuery(@"UPDATE dbo.Name_Log SET
LOG_TEXT=REPLACE(REPLACE(LOG_TEXT, ' into ', ' -> ID '), 'Merge ID', 'Party.Merged: ID'),
LOG_TYPE='CHANGE',
SUB_TYPE='MERGE'
WHERE LOG_TYPE='MERGE' AND SUB_TYPE='CHANGE' AND LOG_TEXT LIKE 'Merge ID % into %'");

            MessageBox.Show($"{updated} records were updated!", "iMerge", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }
}
