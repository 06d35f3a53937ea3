/*
 * Moves event registration answers and guests from the duplicate registrant ID to the merge-to ID.
 * This happens only when the iMIS version read in the constructor has major part 15; other
 * versions return true without any change. Run executes four statements in a fixed order: copy the
 * duplicate's registrant rows to the merge-to ID, repoint answers, repoint guests, then delete the
 * duplicate's rows that have a merge-to counterpart. Any exception shows a dialog, is logged, and
 * makes Run return false.
 */
using System;
using System.Data.SqlClient;
using iMerge.Enums;
using NLog;

namespace iMerge.Actions
{
    class TransferEventRegistrationAnswers : IAction
    {
        #region class members

        private static readonly Logger _nlogger = LogManager.GetCurrentClassLogger();
        private readonly string _iMISVersion;
        private readonly String duplicateID;
        private readonly String mergeToID;
        private readonly MergeProperties properties;

        #endregion


        #region constructor

        public TransferEventRegistrationAnswers(string duplicateID, string mergeToID, MergeProperties properties)
        {
            this.properties = properties;
            this.duplicateID = duplicateID;
            this.mergeToID = mergeToID;
            // The version is fetched once per instance, at construction.
            _iMISVersion = iMergeInitialize.GetIMISVersion(true);
        }

        #endregion

        #region IAction Members

        public bool Validate(Batch batch)
        {
            return true;
        }

        public bool Run()
        {
            try
            {
                // The major part is the text before the first dot, so 15.2.1 gives 15. A version
                // with no dot makes Substring throw, and the catch block reports that as a
                // failure.
                if (_iMISVersion.Substring(0, _iMISVersion.IndexOf('.')) == "15")
                {
                    // The insert must run before the answers are moved, because its filter looks
                    // for answers still held by the duplicate ID.
                    InsertEventRegistrant();
                    UpdateEventRegistrationAnswer();
                    UpdateEventGuest();
                    DeleteEventRegistrant();
                }
                return true;
            }
            catch (Exception ex)
            {
                MessageBoxEx.Show(
                    "An error was encountered while executing Transfer Event Registration Answers. The merge will be cancelled.\n\n",
                    "iMerge",
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Error,
                    properties,
                    duplicateID,
                    mergeToID,
                    CompanyMergeState.None);
                Log.AddError(ex.Message + ex.StackTrace);
                if (!(ex is SqlException))
                    _nlogger.Error(ex.Message);
            }
            return false;
        }

        public string getName()
        {
            return "Transfer Event Registration Answers";
        }

        #endregion

        private static string EscapeSql(string value)
        {
            // Null becomes empty text and single quotes are doubled, because string.Format places
            // each ID inside a quoted literal.
            return (value ?? string.Empty).Replace("'", "''");
        }

        /// <summary>
        /// Copies each duplicate registrant row to the merge-to ID for events where the merge-to ID
        /// has no registrant row yet and the duplicate has answers for that event.
        /// </summary>
        private void InsertEventRegistrant()
        {
            SQL.SQLNonQuery(string.Format(
                 @"INSERT EventRegistrant(RegistrantID, EventCode, UserID, SessionStartDate, RegistrantClass, FirstName, MiddleInitial, LastName, Address1, Address2, Address3, City, StateProvince, PostalCode, ApplyPermanentChanges, AddressPurpose, Phone, Email, Country)
                              SELECT RegistrantID='{0}', EventCode, UserID, SessionStartDate, RegistrantClass, FirstName, MiddleInitial, LastName, Address1, Address2, Address3, City, StateProvince, PostalCode, ApplyPermanentChanges, AddressPurpose, Phone, Email, Country
                                FROM EventRegistrant er
                               WHERE er.RegistrantID='{1}'
                                 AND '{2}' NOT IN (SELECT RegistrantID FROM EventRegistrant WHERE EventCode=er.EventCode)
                                 AND '{3}' IN (SELECT RegistrantID FROM EventRegistrationAnswer WHERE EventCode=er.EventCode)",
                                 EscapeSql(mergeToID), EscapeSql(duplicateID), EscapeSql(mergeToID), EscapeSql(duplicateID)));
        }

        private void UpdateEventRegistrationAnswer()
        {
            SQL.SQLNonQuery(string.Format(
                                @" UPDATE EventRegistrationAnswer
                                  SET RegistrantID = '{0}'
                                WHERE RegistrantID = '{1}'",
                                EscapeSql(mergeToID),
                                EscapeSql(duplicateID)));
        }

        private void UpdateEventGuest()
        {
            SQL.SQLNonQuery(string.Format(
                                @" UPDATE EventGuest
                                  SET RegistrantID = '{0}'
                                WHERE RegistrantID = '{1}'",
                                EscapeSql(mergeToID),
                                EscapeSql(duplicateID)));
        }

        /// <summary>
        /// Removes the duplicate's registrant rows only for events where the merge-to ID also has a
        /// row, including rows just copied by InsertEventRegistrant; duplicate rows for events with
        /// no merge-to row remain.
        /// </summary>
        private void DeleteEventRegistrant()
        {
            SQL.SQLNonQuery(string.Format(
                                @" DELETE er1
                                 FROM EventRegistrant er1
                                 JOIN EventRegistrant er2 ON er2.EventCode = er1.EventCode
                                WHERE er2.RegistrantID = '{0}'
                                  AND er1.RegistrantID = '{1}'",
                                EscapeSql(mergeToID),
                                EscapeSql(duplicateID)));
        }
    }
}
