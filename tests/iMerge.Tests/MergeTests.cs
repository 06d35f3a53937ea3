/*
 * Tests the merge form end to end against the fixture database. Each test seeds Name and related
 * rows, opens the form through StartUpTests.Open, types a duplicate ID and a merge-to ID, clicks
 * Merge, and then checks the tables and the messages Dialogs collected. A refused merge must leave
 * the data untouched. A completed merge moves child rows to the kept ID, records the pair in
 * zenlelix_MergedRecords and logs it. Further tests cover the batch file runner, the batch log
 * window, the version check under another culture, stored procedure hooks and the detailed log
 * file.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace iMerge.Tests
{
    public class MergeTests : IClassFixture<SqlServerFixture>
    {
        private readonly SqlServerFixture _db;

        public MergeTests(SqlServerFixture db)
        {
            _db = db;
        }

        private static void Merge(iMergeForm form, string duplicateId, string mergeToId)
        {
            // The form is shown first so that the controls the button handler uses exist.
            form.Show();
            Dialogs.Field<TextBox>(form, "textBoxDuplicateId").Text = duplicateId;
            Dialogs.Field<TextBox>(form, "textBoxMergeToId").Text = mergeToId;
            Dialogs.Field<Button>(form, "buttonMerge").PerformClick();
        }

        private static string DetailedLog()
        {
            // PrintMessages is called before the file is read, so the file holds the messages
            // logged so far.
            Log.PrintMessages();
            return System.IO.File.ReadAllText(System.IO.Path.GetTempPath() + "\\\\ZENLELIX-imerge.txt");
        }

        private void AddName(string id, string name = "Ann Smith")
        {
            // Inserts an individual (COMPANY_RECORD 0, empty CO_ID) with the same text in
            // FULL_NAME and LAST_FIRST. A quote in id must already be doubled, as
            // IdsWithAQuoteAreMerged does.
            _db.Execute($"INSERT Name (ID, FULL_NAME, LAST_FIRST, MEMBER_TYPE, STATUS, COMPANY_RECORD, CO_ID) VALUES ('{id}', '{name}', '{name}', 'M', 'A', 0, '')");
        }

        /// <summary>
        /// Each case names a text to find among the messages: the same ID on both sides, a merge-to
        /// ID (499) with no record, a pair on the known non-duplicate list, and a company with a
        /// member attached to it.
        /// </summary>
        [Theory]
        [InlineData("401", "401", "", "The merge ID and duplicate ID are identical.")]
        [InlineData("402", "499", "", "There is not a record for the mergeTo id 499")]
        [InlineData("403", "404", "", "is a Known Non-Duplicate ID")]
        [InlineData("405", "406", "UPDATE Name SET COMPANY_RECORD = 1, MEMBER_TYPE = 'C' WHERE ID = '405' INSERT Name (ID, CO_ID, MEMBER_TYPE) VALUES ('407', '405', 'M')", "attached roster")]
        public void RefusedMergeChangesNothing(string duplicateId, string mergeToId, string setUp, string reason)
        {
            AddName(duplicateId);
            // No second record is added when both IDs are equal, or when the merge-to ID is 499,
            // the ID meant to be missing.
            if (mergeToId != duplicateId && mergeToId != "499") AddName(mergeToId);
            // The Activity row uses the duplicate's ID as its SEQN and shows whether any child row
            // moved. setUp runs in the same batch.
            _db.Execute($"INSERT Activity (SEQN, ID) VALUES ({duplicateId}, '{duplicateId}') {setUp}");
            using (var dialogs = new Dialogs("OK"))
            using (var form = StartUpTests.Open(_db, dialogs: dialogs))
            {
                // This ignore-list row makes 403 and 404 a known non-duplicate pair. IF NOT EXISTS
                // keeps a single row across the theory's cases.
                _db.Execute("IF NOT EXISTS (SELECT 1 FROM zenlelix_iMerge_DuplicateFinder WHERE CODE = '403,404') INSERT zenlelix_iMerge_DuplicateFinder (TABLE_NAME, CODE, SUBSTITUTE, DESCRIPTION) VALUES ('CSICONFIG/IDUPEFINDER/IGNLST', '403,404', '403', '404')");
                Merge(form, duplicateId, mergeToId);

                Assert.Contains(dialogs.Messages, m => m.Contains(reason));
                // After a refusal the duplicate still exists, its activity still points at it, and
                // no merge is recorded.
                Assert.Equal(1, _db.Scalar($"SELECT COUNT(*) FROM Name WHERE ID = '{duplicateId}'"));
                Assert.Equal(duplicateId, _db.Scalar($"SELECT ID FROM Activity WHERE SEQN = {duplicateId}"));
                Assert.Equal(0, _db.Scalar($"SELECT COUNT(*) FROM zenlelix_MergedRecords WHERE DuplicateID = '{duplicateId}'"));
            }
        }

        [Theory]
        [InlineData("No", 2, 1)]
        [InlineData("Yes", 0, 2)]
        public void SubscriptionsBothRecordsHoldAreDeletedOnlyWhenTheUserAgrees(string answer, int duplicates, int kept)
        {
            // Each case uses its own IDs because both cases share the database.
            var duplicateId = answer == "No" ? "912" : "922";
            var mergeToId = answer == "No" ? "911" : "921";
            AddName(mergeToId);
            AddName(duplicateId);
            _db.Execute($@"
INSERT Subscriptions (ID, BT_ID, PRODUCT_CODE) VALUES ('{mergeToId}', '{mergeToId}', 'DUES')
INSERT Subscriptions (ID, BT_ID, PRODUCT_CODE) VALUES ('{duplicateId}', '{duplicateId}', 'DUES')
INSERT Subscriptions (ID, BT_ID, PRODUCT_CODE) VALUES ('{duplicateId}', '{duplicateId}', 'MAG')");
            // Choose answers only the question about Subscriptions, with the case's answer.
            using (var dialogs = new Dialogs { Choose = m => m.Contains("Subscriptions") ? answer : null })
            using (var form = StartUpTests.Open(_db, dialogs: dialogs))
            {
                Merge(form, duplicateId, mergeToId);

                // The question lists only the product both records hold (DUES), not MAG. With No,
                // the duplicate keeps its 2 rows and the kept record has 1. With Yes, the
                // duplicate ends with 0 and the kept record with 2, its own DUES plus the moved
                // MAG.
                Assert.Contains(dialogs.Messages, m => m.Contains("Subscriptions for the Duplicate ID number " + duplicateId) && m.Contains("DUES") && !m.Contains("MAG"));
                Assert.Equal(duplicates, _db.Scalar($"SELECT COUNT(*) FROM Subscriptions WHERE ID = '{duplicateId}'"));
                Assert.Equal(kept, _db.Scalar($"SELECT COUNT(*) FROM Subscriptions WHERE ID = '{mergeToId}'"));
            }
        }

        [Fact]
        public void SameCertificationOnBothRecordsKeepsTheOneTheUserChooses()
        {
            AddName("931");
            AddName("932");
            // 931 and 932 both hold CPA, and row 33 belongs to another student, 939.
            _db.Execute(@"
INSERT Cert_Register (SEQN, STUDENT_ID, BT_ID, REGISTRATION_ITEM, REQUIREMENT_TYPE, REG_TYPE, ACTIVITY_SEQN, PROGRAM_REG_SEQN) VALUES (31, '932', '932', 'CPA', 1, 'P', 0, 0)
INSERT Cert_Register (SEQN, STUDENT_ID, BT_ID, REGISTRATION_ITEM, REQUIREMENT_TYPE, REG_TYPE, ACTIVITY_SEQN, PROGRAM_REG_SEQN) VALUES (32, '931', '931', 'CPA', 1, 'P', 0, 5)
INSERT Cert_Register (SEQN, STUDENT_ID, BT_ID, REGISTRATION_ITEM, REQUIREMENT_TYPE, REG_TYPE, ACTIVITY_SEQN, PROGRAM_REG_SEQN) VALUES (33, '939', '939', 'CMA', 1, 'P', 0, 0)");
            using (var dialogs = new Dialogs())
            using (var form = StartUpTests.Open(_db, dialogs: dialogs))
            {
                // The handler clicks a button labelled Keep MergeID on any window that has one. It
                // returns false otherwise, so other windows are left alone.
                dialogs.Handler = window =>
                {
                    var keep = window.Controls.OfType<Button>().FirstOrDefault(b => b.Text == "Keep MergeID");
                    keep?.PerformClick();
                    return keep != null;
                };
                Merge(form, "932", "931");

                Assert.Equal(1, _db.Scalar("SELECT COUNT(*) FROM zenlelix_MergedRecords WHERE DuplicateID = '932'"));
                // Keeping the merge ID's certification leaves row 32 with 931 and deletes the
                // duplicate's row 31. Row 33, of another student, keeps PROGRAM_REG_SEQN 0.
                Assert.Equal(32, _db.Scalar("SELECT SEQN FROM Cert_Register WHERE STUDENT_ID = '931'"));
                Assert.Equal(0, _db.Scalar("SELECT COUNT(*) FROM Cert_Register WHERE SEQN = 31"));
                Assert.Equal(0, _db.Scalar("SELECT PROGRAM_REG_SEQN FROM Cert_Register WHERE SEQN = 33"));
            }
        }

        [Fact]
        public void DebugModeWritesTheDetailedLog()
        {
            var file = System.IO.Path.GetTempPath() + "\\\\ZENLELIX-imerge.txt";
            // The file is deleted first so that the final check sees only what this run wrote.
            System.IO.File.Delete(file);
            using (var dialogs = new Dialogs("OK"))
            {
                // Start-up runs once through StartUpTests, and the super connection string is then
                // cleared. The form is then built directly, with true as the last constructor
                // argument.
                StartUpTests.Open(_db, dialogs: dialogs).Dispose();
                iMergeInitialize._superConnectionString = "";
                using (var form = new iMergeForm(_db.ConnectionString, null, "MANAGER", true))
                    Merge(form, "409", "409");
            }
            // The merge of 409 into itself is refused, yet the ID still reaches the log file.
            Assert.Contains("409", System.IO.File.ReadAllText(file));
        }

        [Fact]
        public void BatchFileMergesItsPairsUnlessAnIdIsMissing()
        {
            AddName("501");
            AddName("502");
            var file = System.IO.Path.GetTempFileName();
            using (var dialogs = new Dialogs("OK", "No"))
            using (var form = StartUpTests.Open(_db, dialogs: dialogs))
            {
                var properties = Dialogs.Field<MergeProperties>(form, "_properties");
                // This file holds a pair whose IDs both lack records, a line without a tab, and a
                // valid pair. ReadBatchFile returns the unparsable line and BadIds lists the
                // missing IDs. The queue stays empty, so one bad ID keeps the whole file from
                // being queued.
                System.IO.File.WriteAllText(file, "598\t599\nnot a pair\n502\t501\n");
                var refused = new Batch(properties) { HasBatchFile = true };
                Assert.Equal(new[] { "not a pair" }, refused.ReadBatchFile(file));
                Assert.Equal(new[] { "598", "599" }, refused.BadIds);
                Assert.Empty(Dialogs.Field<System.Collections.Generic.Queue<MergeInstance>>(refused, "_mergeQueue"));

                // A file with only the valid pair is queued and run to completion.
                System.IO.File.WriteAllText(file, "502\t501\n");
                var batch = new Batch(properties) { HasBatchFile = true };
                batch.ReadBatchFile(file);
                batch.RunBatch();
                Assert.True(batch.RunBatchCompleted);
                Assert.Equal(1, _db.Scalar("SELECT COUNT(*) FROM zenlelix_MergedRecords WHERE DuplicateID = '502' AND MergeToID = '501'"));

                // 503 and 504 become a known non-duplicate pair, so the queued merge is refused.
                // RunBatch stops short of completion and turns SuppressMessages back off.
                _db.Execute("INSERT zenlelix_iMerge_DuplicateFinder (TABLE_NAME, CODE, SUBSTITUTE, DESCRIPTION) VALUES ('CSICONFIG/IDUPEFINDER/IGNLST', '503,504', '503', '504')");
                properties.SuppressMessages = true;
                var stopped = new Batch(properties) { HasBatchFile = true };
                stopped.QueueMerge(new MergeInstance("503", "504", properties));
                stopped.RunBatch();
                Assert.False(stopped.RunBatchCompleted);
                Assert.False(properties.SuppressMessages);
            }
            System.IO.File.Delete(file);
        }

        [Fact]
        public void BatchBoxListsEachMergeUnderItsOwnRoot()
        {
            // The first box gets an entry and is disposed. The second box's expected roots show
            // that nothing carries over between boxes.
            using (var first = new BatchBox())
            {
                first.Show();
                first.UpdateLog(new LogItem(LogItem.ItemType.Begin, "1", "2"));
            }
            using (var box = new BatchBox())
            {
                box.Show();
                // Error and Dialog items each become a root of their own. Each Begin opens a new
                // root "Merge 1 into 2", and a Status item goes under the latest Begin, so "first"
                // lands under root 2 and "second" under root 3.
                box.UpdateLog(new LogItem(LogItem.ItemType.Error, "before"));
                box.UpdateLog(new LogItem(LogItem.ItemType.Dialog, "Continue?", "Yes"));
                box.UpdateLog(new LogItem(LogItem.ItemType.Begin, "1", "2"));
                box.UpdateLog(new LogItem(LogItem.ItemType.Status, "first"));
                box.UpdateLog(new LogItem(LogItem.ItemType.Begin, "1", "2"));
                box.UpdateLog(new LogItem(LogItem.ItemType.Status, "second"));

                var roots = Dialogs.Field<TreeView>(box, "treeView1").Nodes;
                Assert.Equal(new[] { "ERROR: before", "You answered Yes to the question 'Continue?'", "Merge 1 into 2", "Merge 1 into 2" }, roots.Cast<TreeNode>().Select(n => n.Text));
                Assert.Equal("first", roots[2].Nodes.Cast<TreeNode>().Single().Text);
                Assert.Equal("second", roots[3].Nodes.Cast<TreeNode>().Single().Text);
            }
        }

        [Fact]
        public void RiseCertificationsAreCheckedFromImis201InAnyCulture()
        {
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            try
            {
                // de-DE uses a comma as its decimal separator. GetIMISVersion is run again after
                // each change to System_Control.Version. The check passes for the starting version
                // and fails for both changed values.
                System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
                iMergeInitialize.GetIMISVersion(false);
                Assert.True(Validations.RiseCertValidation.GetImisVersionForRiseCertMerge());
                _db.Execute("UPDATE System_Params SET ShortValue = '10.6.30' WHERE ParameterName = 'System_Control.Version'");
                iMergeInitialize.GetIMISVersion(false);
                Assert.False(Validations.RiseCertValidation.GetImisVersionForRiseCertMerge());
                _db.Execute("UPDATE System_Params SET ShortValue = '20' WHERE ParameterName = 'System_Control.Version'");
                iMergeInitialize.GetIMISVersion(false);
                Assert.False(Validations.RiseCertValidation.GetImisVersionForRiseCertMerge());
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
                // finally restores the culture, the version parameter and the version read from
                // it, for later tests.
                _db.Execute("UPDATE System_Params SET ShortValue = '20.2.65.9955' WHERE ParameterName = 'System_Control.Version'");
                iMergeInitialize.GetIMISVersion(false);
            }
        }

        [Fact]
        public void CompanyMergeFlowsTheKeptCompanysNameDownAndMarksTheDuplicate()
        {
            // 701 and 702 are companies. 703 and 704 belong to 702: 703 shares its phone and
            // address, while 704 has its own.
            _db.Execute(@"
INSERT Name (ID, FULL_NAME, COMPANY, COMPANY_SORT, WORK_PHONE, MEMBER_TYPE, STATUS, COMPANY_RECORD, MAIL_ADDRESS_NUM, ADDRESS_NUM_1) VALUES ('701', 'New Co', 'New Co', 'NEW CO', '555-0101', 'C', 'A', 1, 71, 71)
INSERT Name (ID, FULL_NAME, COMPANY, COMPANY_SORT, WORK_PHONE, MEMBER_TYPE, STATUS, COMPANY_RECORD, MAIL_ADDRESS_NUM, ADDRESS_NUM_1) VALUES ('702', 'Old Co', 'Old Co', 'OLD CO', '555-0102', 'C', 'A', 1, 72, 72)
INSERT Name (ID, FULL_NAME, CO_ID, COMPANY, COMPANY_SORT, WORK_PHONE, MEMBER_TYPE, STATUS, MAIL_ADDRESS_NUM, ADDRESS_NUM_1) VALUES ('703', 'Ann Lee', '702', 'Old Co', 'OLD CO', '555-0102', 'M', 'A', 73, 73)
INSERT Name (ID, FULL_NAME, CO_ID, COMPANY, COMPANY_SORT, WORK_PHONE, MEMBER_TYPE, STATUS, MAIL_ADDRESS_NUM, ADDRESS_NUM_1) VALUES ('704', 'Bo Lee', '702', 'Old Co', 'OLD CO', '555-0199', 'M', 'A', 74, 74)
INSERT Name_Address (ADDRESS_NUM, ID, PREFERRED_MAIL, ADDRESS_1, CITY) VALUES (71, '701', 1, '1 New St', 'Newton')
INSERT Name_Address (ADDRESS_NUM, ID, PREFERRED_MAIL, ADDRESS_1, CITY) VALUES (72, '702', 1, '2 Old St', 'Oldham')
INSERT Name_Address (ADDRESS_NUM, ID, PREFERRED_MAIL, ADDRESS_1, CITY) VALUES (73, '703', 1, '2 Old St', 'Oldham')
INSERT Name_Address (ADDRESS_NUM, ID, PREFERRED_MAIL, ADDRESS_1, CITY) VALUES (74, '704', 1, '9 Home Rd', 'Oldham')");
            using (var dialogs = new Dialogs("OK"))
            using (var form = StartUpTests.Open(_db, dialogs: dialogs))
            {
                // Both flow-down and mark-for-deletion are turned on.
                Dialogs.Field<CheckBox>(form, "checkBoxFlowdown").Checked = true;
                Dialogs.Field<CheckBox>(form, "checkBoxMarkForDeletion").Checked = true;
                Merge(form, "702", "701");

                Assert.Equal(1, _db.Scalar("SELECT COUNT(*) FROM zenlelix_MergedRecords WHERE DuplicateID = '702'"));
                // The duplicate company stays but is marked D. Both members move to 701 and take
                // its name. Only values that matched the old company follow the new one: 703 takes
                // 701's phone and address, and 704 keeps its own.
                Assert.Equal("D", _db.Scalar("SELECT STATUS FROM Name WHERE ID = '702'"));
                Assert.Equal(2, _db.Scalar("SELECT COUNT(*) FROM Name WHERE CO_ID = '701' AND COMPANY = 'New Co'"));
                Assert.Equal("555-0101", _db.Scalar("SELECT WORK_PHONE FROM Name WHERE ID = '703'"));
                Assert.Equal("555-0199", _db.Scalar("SELECT WORK_PHONE FROM Name WHERE ID = '704'"));
                Assert.Equal("1 New St", _db.Scalar("SELECT ADDRESS_1 FROM Name_Address WHERE ID = '703'"));
                Assert.Equal("9 Home Rd", _db.Scalar("SELECT ADDRESS_1 FROM Name_Address WHERE ID = '704'"));
            }
        }

        [Fact]
        public void OldChangeLogEntriesAreRewritten()
        {
            // A log line in the old MERGE form must be rewritten to the Party.Merged form with
            // type CHANGE. Dialogs supplies OK and Yes, and the message reports 1 record updated.
            _db.Execute("INSERT Name_Log (LOG_TYPE, SUB_TYPE, ID, LOG_TEXT) VALUES ('MERGE', 'CHANGE', '900', 'Merge ID 901 into 900')");
            using (var dialogs = new Dialogs("OK", "Yes"))
            using (var form = StartUpTests.Open(_db, dialogs: dialogs))
            {
                form.Show();
                Dialogs.Field<ToolStripMenuItem>(form, "changeLogToolStripMenuItem").PerformClick();
                Assert.Contains("1 records were updated!", dialogs.Messages);
                Assert.Equal("CHANGE", _db.Scalar("SELECT LOG_TYPE FROM Name_Log WHERE LOG_TEXT = 'Party.Merged: ID 901 -> ID 900'"));
            }
        }

        [Fact]
        public void AStepThatFailsRollsTheWholeMergeBack()
        {
            AddName("951");
            AddName("952");
            _db.Execute("INSERT Activity (SEQN, ID) VALUES (952, '952')");
            // usp_Refuse selects a message and returns 1. Registered as the end-of-merge
            // procedure, it makes the last step fail.
            _db.Execute(@"CREATE PROCEDURE dbo.usp_Refuse @DuplicateID varchar(10), @MergeToID varchar(10) AS
BEGIN
    SELECT 'refused by the test'
    RETURN 1
END");
            // LongValue is the call template. {Duplicate ID} and {Merge To ID} are filled with the
            // IDs, and the return code is read back as CODE.
            _db.Execute(@"DELETE System_Params WHERE ParameterName = 'zenlelixActivityMergeModule.StoredProcedure_End'
INSERT System_Params (ParameterName, ShortValue, LongValue) VALUES ('zenlelixActivityMergeModule.StoredProcedure_End', 'usp_Refuse',
 'Declare @ReturnCode INT EXEC @ReturnCode = usp_Refuse @DuplicateID=''{Duplicate ID}'', @MergeToID=''{Merge To ID}'' Select @ReturnCode as CODE')");
            try
            {
                using (var dialogs = new Dialogs())
                using (var form = StartUpTests.Open(_db, dialogs: dialogs))
                {
                    Merge(form, "952", "951");

                    // The failure message carries the code and the procedure's output. Nothing
                    // persists: the activity row still points at 952, and there is no merge record
                    // or Name_Log row, so the earlier steps were undone.
                    Assert.Contains(dialogs.Messages, m => m.Contains("returns an error code(1)") && m.Contains("refused by the test"));
                    Assert.Equal("952", _db.Scalar("SELECT ID FROM Activity WHERE SEQN = 952"));
                    Assert.Equal(0, _db.Scalar("SELECT COUNT(*) FROM zenlelix_MergedRecords WHERE DuplicateID = '952'"));
                    Assert.Equal(0, _db.Scalar("SELECT COUNT(*) FROM Name_Log WHERE ID IN ('951', '952')"));
                }
            }
            finally
            {
                // The parameter is removed in finally, so later merges in the shared database run
                // no end procedure.
                _db.Execute("DELETE System_Params WHERE ParameterName = 'zenlelixActivityMergeModule.StoredProcedure_End'");
            }
        }

        [Fact]
        public void ChosenStoredProcedureRunsAtTheEndOfAMerge()
        {
            AddName("801");
            AddName("802");
            // usp_NoteMerge writes a HOOK row to Name_Log. Its @Note parameter takes a text
            // argument.
            _db.Execute(@"CREATE PROCEDURE dbo.usp_NoteMerge @DuplicateID varchar(10), @MergeToID varchar(10), @Note nvarchar(20) AS
BEGIN
    INSERT Name_Log (DATE_TIME, LOG_TYPE, SUB_TYPE, USER_ID, ID, LOG_TEXT) VALUES (GETDATE(), 'HOOK', 'END', 'hook', @MergeToID, 'merged ' + @DuplicateID + ' ' + @Note)
    RETURN 0
END");
            using (var dialogs = new Dialogs("OK"))
            using (var form = StartUpTests.Open(_db, dialogs: dialogs))
            {
                // The handler fills SelectStoredProcForm with End timing and the procedure. For
                // each parameter row, whose name is in column 0, it puts a value in column 2: the
                // placeholders for the two IDs, and a literal with an apostrophe for @Note.
                dialogs.Handler = window =>
                {
                    if (!(window is SelectStoredProcForm)) return false;
                    Dialogs.Field<RadioButton>(window, "rblEnd").Checked = true;
                    Dialogs.Field<ComboBox>(window, "comboBox1").SelectedItem = "usp_NoteMerge";
                    foreach (DataGridViewRow row in Dialogs.Field<DataGridView>(window, "dataGridView1").Rows)
                        row.Cells[2].Value = (string)row.Cells[0].Value == "@DuplicateID" ? "{Duplicate ID}" : (string)row.Cells[0].Value == "@Note" ? "by O'Brien" : "{Merge To ID}";
                    Dialogs.Field<Button>(window, "saveButton").PerformClick();
                    return true;
                };
                form.Show();
                Dialogs.Field<ToolStripMenuItem>(form, "storedProceduresToolStripMenuItem").PerformClick();
                // Saving updates the label and stores the procedure name, but runs nothing yet.
                Assert.Equal("Calling usp_NoteMerge at the end of the merge.", Dialogs.Field<Label>(form, "labelStoredProcedures").Text);
                Assert.Equal("usp_NoteMerge", _db.Scalar("SELECT ShortValue FROM System_Params WHERE ParameterName = 'zenlelixActivityMergeModule.StoredProcedure_End'"));
                Assert.Equal(0, _db.Scalar("SELECT COUNT(*) FROM Name_Log WHERE LOG_TYPE = 'HOOK'"));

                Merge(form, "802", "801");
                // The merge runs the procedure once, with the placeholders filled and the
                // apostrophe kept in the logged text.
                Assert.Equal(1, _db.Scalar("SELECT COUNT(*) FROM Name_Log WHERE LOG_TYPE = 'HOOK' AND ID = '801' AND LOG_TEXT = 'merged 802 by O''Brien'"));
            }
        }

        [Fact]
        public void MergeMovesTheDuplicatesRowsAndDeletesIt()
        {
            // 102 is the duplicate. It has an activity, an order and a transaction to move, and
            // preference, login and group rows that overlap 101's. Both records have doubled
            // relationship rows, and each has a notification for the same community. There is also
            // a meeting order with status CT and a badge with a second guest line, and 101 has a
            // ContactMain row with a certification registration.
            _db.Execute(@"
INSERT Name (ID, FULL_NAME, LAST_FIRST, MEMBER_TYPE, STATUS, COMPANY_RECORD, CO_ID) VALUES ('101', 'Ann Smith', 'Smith, Ann', 'M', 'A', 0, '')
INSERT Name (ID, FULL_NAME, LAST_FIRST, MEMBER_TYPE, STATUS, COMPANY_RECORD, CO_ID) VALUES ('102', 'Ann Smith', 'Smith, Ann', 'M', 'A', 0, '')
INSERT Activity (SEQN, ID) VALUES (1, '102')
INSERT Orders (ORDER_NUMBER, ST_ID, BT_ID) VALUES (1000, '102', '102')
INSERT Trans (TRANS_NUMBER, BT_ID, ST_ID) VALUES (1, '102', '102')
INSERT CommunicationPreference (ID, COMMUNICATION_TYPE, OPT_IN) VALUES ('101', 'EMAIL', 1)
INSERT CommunicationPreference (ID, COMMUNICATION_TYPE, OPT_IN) VALUES ('102', 'EMAIL', 0)
INSERT CommunicationPreference (ID, COMMUNICATION_TYPE, OPT_IN) VALUES ('102', 'MAIL', 1)
INSERT Name_Security (ID, WEB_LOGIN) VALUES ('101', 'ann')
INSERT Name_Security (ID, WEB_LOGIN) VALUES ('102', 'ann.smith')
INSERT Name_Security_Groups (ID, SECURITY_GROUP) VALUES ('101', 'MEMBER')
INSERT Name_Security_Groups (ID, SECURITY_GROUP) VALUES ('102', 'MEMBER')
INSERT Name_Security_Groups (ID, SECURITY_GROUP) VALUES ('102', 'EDITOR')
INSERT Relationship (ID, TARGET_ID, RELATION_TYPE) VALUES ('101', 'T1', '_ORG-ADMIN')
INSERT Relationship (ID, TARGET_ID, RELATION_TYPE) VALUES ('101', 'T1', '_ORG-ADMIN')
INSERT Relationship (ID, TARGET_ID, RELATION_TYPE) VALUES ('102', 'T2', '_ORG-ADMIN')
INSERT Relationship (ID, TARGET_ID, RELATION_TYPE) VALUES ('102', 'T2', '_ORG-ADMIN')
INSERT Cmty_Email_Notification (ID, COMMUNITY_SEQ, NOTIFICATION_TYPE, STATUS, NOTIFICATION_FREQ) VALUES ('101', 1, 'POST', 'ACT', 'DAILY')
INSERT Cmty_Email_Notification (ID, COMMUNITY_SEQ, NOTIFICATION_TYPE, STATUS, NOTIFICATION_FREQ) VALUES ('102', 1, 'POST', 'INA', 'DAILY')
INSERT Meet_Master (MEETING, TOTAL_REGISTRANTS, TOTAL_CANCELATIONS, HEAD_COUNT) VALUES ('CONF', 2, 1, 2)
INSERT Orders (ORDER_NUMBER, ST_ID, BT_ID, STATUS) VALUES (1001, '102', '102', 'CT')
INSERT Orders (ORDER_NUMBER, ST_ID, BT_ID) VALUES (1002, '101', '101')
INSERT Order_Meet (ORDER_NUMBER, MEETING) VALUES (1001, 'CONF')
INSERT Order_Meet (ORDER_NUMBER, MEETING) VALUES (1002, 'CONF')
INSERT Order_Badge (ORDER_NUMBER, BADGE_NUMBER, FULL_NAME, ADDRESS_3) VALUES (1000, 1, 'Ann Smith', 'Old Lane 3')
INSERT Order_Badge (ORDER_NUMBER, BADGE_NUMBER, FULL_NAME, ADDRESS_3) VALUES (1000, 2, 'A Guest', 'Guest Lane 3')
INSERT ContactMain (ContactKey, SyncContactID) VALUES ('5e0a4a7b-0000-4000-8000-000000000101', '101')
INSERT CertificationProgramRegistration (ContactKey, CertificationProgramKey) VALUES ('5e0a4a7b-0000-4000-8000-000000000101', '5e0a4a7b-0000-4000-8000-0000000000c1')");
            using (var dialogs = new Dialogs("OK"))
            using (var form = StartUpTests.Open(_db, dialogs: dialogs))
            {
                // Deleting name information and merging the e-Series data are both turned on.
                Dialogs.Field<CheckBox>(form, "checkBoxDeleteNameInformation").Checked = true;
                Dialogs.Field<CheckBox>(form, "checkBoxMergeESeries").Checked = true;
                Merge(form, "102", "101");

                // Messages and the detailed log are joined to explain a failure of the next
                // assert.
                var log = string.Join("\n", dialogs.Messages) + "\n" + DetailedLog();
                Assert.True(0 == (int)_db.Scalar("SELECT COUNT(*) FROM Name WHERE ID = '102'"), log);
                Assert.Equal("101", _db.Scalar("SELECT ID FROM Activity WHERE SEQN = 1"));
                Assert.Equal("101", _db.Scalar("SELECT ST_ID FROM Orders WHERE ORDER_NUMBER = 1000"));
                Assert.Equal("101", _db.Scalar("SELECT BT_ID FROM Trans"));
                // 101 ends with two preferences, its own EMAIL plus 102's MAIL. 102's overlapping
                // EMAIL row is dropped.
                Assert.Equal(2, _db.Scalar("SELECT COUNT(*) FROM CommunicationPreference WHERE ID = '101'"));
                Assert.Equal(0, _db.Scalar("SELECT COUNT(*) FROM CommunicationPreference WHERE ID = '102'"));
                // Only 101's web login remains, and 101 ends with two groups, MEMBER and EDITOR.
                Assert.Equal("ann", _db.Scalar("SELECT WEB_LOGIN FROM Name_Security WHERE ID IN ('101', '102')"));
                Assert.Equal(2, _db.Scalar("SELECT COUNT(*) FROM Name_Security_Groups WHERE ID = '101'"));
                Assert.Equal(1, _db.Scalar("SELECT COUNT(*) FROM zenlelix_MergedRecords WHERE DuplicateID = '102' AND MergeToID = '101' AND UserName = 'MANAGER'"));
                Assert.True((int)_db.Scalar("SELECT COUNT(*) FROM Name_Log WHERE ID = '101'") > 0);
                // Each doubled relationship keeps its 2 rows under 101: T1 stays in place and T2
                // moves over from 102.
                Assert.Equal(2, _db.Scalar("SELECT COUNT(*) FROM Relationship WHERE ID = '101' AND TARGET_ID = 'T1'"));
                Assert.Equal(2, _db.Scalar("SELECT COUNT(*) FROM Relationship WHERE ID = '101' AND TARGET_ID = 'T2'"));
                // The two notifications for the same community end as one row.
                Assert.Equal(1, _db.Scalar("SELECT COUNT(*) FROM Cmty_Email_Notification WHERE ID IN ('101', '102')"));
                // The Order_Meet row of order 1001 is gone, and the meeting totals drop from 2, 1,
                // 2 to 1, 0, 1 registrants, cancellations and head count.
                Assert.Equal(0, _db.Scalar("SELECT COUNT(*) FROM Order_Meet WHERE ORDER_NUMBER = 1001"));
                // The guest badge keeps its own address line.
                Assert.Equal("Guest Lane 3", _db.Scalar("SELECT ADDRESS_3 FROM Order_Badge WHERE BADGE_NUMBER = 2"));
                Assert.Equal("1 0 1", _db.Scalar("SELECT CAST(TOTAL_REGISTRANTS AS varchar) + ' ' + CAST(TOTAL_CANCELATIONS AS varchar) + ' ' + CAST(HEAD_COUNT AS varchar) FROM Meet_Master WHERE MEETING = 'CONF'"));
            }
        }

        [Fact]
        public void IdsWithAQuoteAreMerged()
        {
            // The IDs are doubled for the SQL text here but typed into the form unescaped.
            AddName("O''1");
            AddName("O''2");
            _db.Execute("INSERT Name_Volunteer (ID) VALUES ('O''2')");
            using (var dialogs = new Dialogs("OK"))
            using (var form = StartUpTests.Open(_db, dialogs: dialogs))
            {
                Merge(form, "O'2", "O'1");

                Assert.True(1 == (int)_db.Scalar("SELECT COUNT(*) FROM zenlelix_MergedRecords WHERE DuplicateID = 'O''2'"), string.Join("\n", dialogs.Messages));
                // The volunteer row moves to the ID containing a quote.
                Assert.Equal("O'1", _db.Scalar("SELECT ID FROM Name_Volunteer"));
            }
        }
    }
}
