/*
 * Handles meetings that both IDs are registered for, since the two registrations cannot coexist
 * after the merge. GetDuplicateMeetingOrderNumbers fills two parallel order-number lists, one
 * entry per shared meeting. Validate then sets the order to keep to 0, requiring the other to be
 * paid for and cancelled, and asks the user to confirm. Run deletes each remaining order with its
 * exhibit rows and lowers the meeting's counters. Run depends on the lists prepared by Validate on
 * the same instance.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using NLog;
using iMerge.Enums;

namespace iMerge.Actions
{
    internal class DeleteMeetings : IAction
    {
        private static NLog.Logger _nlogger = NLog.LogManager.GetCurrentClassLogger();
        private string duplicateID;
        /// <summary>
        /// _oldOrderIDs holds the duplicate's order numbers and _newOrderIDs the merge-to ID's;
        /// index i in both refers to the same meeting, and 0 marks the side that is kept.
        /// </summary>
        private List<double> _oldOrderIDs;
        private List<double> _newOrderIDs;
        private string mergeToID;
        MergeProperties properties;

        public DeleteMeetings(string duplicateID, string mergeToID, MergeProperties properties)
        {
            this.properties = properties;

            this.duplicateID = duplicateID;
            this.mergeToID = mergeToID;
            _oldOrderIDs = new List<double>();
            _newOrderIDs = new List<double>();
        }

        public string getName()
        {
            return "Delete Meetings";
        }

        /// <summary>
        /// "Validates that duplicate meeting registrations can be deleted"
        /// </summary>
        /// <param name="batch"></param>
        /// <returns></returns>
        public bool Validate(Batch batch)
        {
            if (!GetDuplicateMeetingOrderNumbers(duplicateID, mergeToID))
            {
                MessageBoxEx.Show("There was an error getting Duplicate Meeting Order Numbers form the database.\n The merge will be cancelled.\n\n",
                   "iMerge", MessageBoxButtons.OK, MessageBoxIcon.Hand, properties, duplicateID, mergeToID, CompanyMergeState.None);
                return false;
            }

            // For each shared meeting, one side must be paid for and cancelled, or the merge
            // stops.
            for (int i = 0; i < _oldOrderIDs.Count; i++)
            {
                //is the duplicate or mergeto registration paid for and regcancelled
                if (Utility.IsMeetingPaidFor(_oldOrderIDs[i]) && Utility.IsMeetingRegistrationCancelled(_oldOrderIDs[i]))
                {
                    // Zeroing the merge-to entry keeps it and leaves the duplicate's order for Run
                    // to delete.
                    _newOrderIDs[i] = 0;
                }
                else if (Utility.IsMeetingPaidFor(_newOrderIDs[i]) && Utility.IsMeetingRegistrationCancelled(_newOrderIDs[i]))
                {
                    _oldOrderIDs[i] = 0;
                }
                else
                {
                    // Neither registration qualifies for deletion, so the merge is refused, with
                    // the meeting named from the duplicate's order.
                    MessageBoxEx.Show(string.Format("iMIS does not allow a record to be registered for the same event twice. " +
                                                    "Merge to ID ({0}) and Duplicate ID ({1}) are both registered for meeting '{2}'. " +
                                                    "One of the two registrations must be cancelled and cannot have a balance on it before the merge can occur.",
                                                                    mergeToID, duplicateID, Utility.GetMeetingName(_oldOrderIDs[i]))
                                    , "iMerge", MessageBoxButtons.OK, MessageBoxIcon.Hand, properties, duplicateID, mergeToID, CompanyMergeState.None);
                    return false;
                }
            }

            // The lists always grow together, so this asks for confirmation only when at least one
            // shared meeting was found.
            return (_oldOrderIDs.Count > 0 || _newOrderIDs.Count > 0) ? doesUserConfirm() : true;
        }

        public bool Run()
        {
            for (int i = 0; i < _oldOrderIDs.Count; i++)
            {
                double orderNumber;
                string correctImisID;
                // Whichever entry is non-zero is deleted; for example, old 1001 and new 0 deletes
                // order 1001 under the duplicate ID.
                if (_oldOrderIDs[i] == 0)
                {
                    orderNumber = _newOrderIDs[i];
                    correctImisID = mergeToID;
                }
                else
                {
                    orderNumber = _oldOrderIDs[i];
                    correctImisID = duplicateID;
                }

                // The meeting name is looked up from the order number and used for the exhibit
                // deletes and the counter update.
                if (!DeleteMeeting(orderNumber, Utility.GetMeetingName(orderNumber), correctImisID))
                {
                    string message = string.Format("A critical error occured deleting the meeting {0}, Transfer cannot continue",
                        Utility.GetMeetingName(orderNumber));

                    string failedSQLMessage =
                        string.Format("The meeting number {0} could not be added to batch script. Meeting could not be deleted.", orderNumber);

                    MessageBoxEx.Show((message + failedSQLMessage),
                        "iMerge", MessageBoxButtons.OK, MessageBoxIcon.Hand, properties, duplicateID, mergeToID, CompanyMergeState.None);
                    // Remaining meetings are not processed after a failure.
                    return false;
                }


            }
            return true;
        }

        private bool doesUserConfirm()
        {
            string question = "The following cancelled meeting registrations will need to be deleted:\n\n";
            foreach (double tempID in _oldOrderIDs)
            {
                // Zero entries are the registrations being kept, so only orders to be deleted are
                // listed.
                if (tempID != 0)
                    question += Utility.GetMeetingName(tempID) + " (Duplicate ID " + duplicateID + ")\n";
            }

            foreach (double tempID in _newOrderIDs)
            {
                if (tempID != 0)
                    question += Utility.GetMeetingName(tempID) + " (Merge To ID " + mergeToID + ")\n";
            }

            question += "\n\nDo you want to Delete and Continue?";

            if (MessageBoxEx.Show(question, "iMerge", MessageBoxButtons.YesNo, MessageBoxIcon.Question, properties, duplicateID, mergeToID, CompanyMergeState.None) ==
                DialogResult.Yes)
            {
                Log.AddQuestion(question, "Delete and Continue");
                return true;
            }
            Log.AddQuestion(question, "Cancel Merge");
            return false;
        }

        private bool GetDuplicateMeetingOrderNumbers(string duplicateID, string mergeToID)
        {
            DataTable tableForDup = Utility.GetMeetingsForID(duplicateID);
            // No meetings on either side means no pairs, and true lets Validate continue.
            if (tableForDup.Rows.Count == 0)
                return true;


            DataTable tableForMerge = Utility.GetMeetingsForID(mergeToID);
            if (tableForMerge.Rows.Count == 0)
                return true;
            foreach (DataRow dupRow in tableForDup.Rows)
            {
                foreach (DataRow mergeRow in tableForMerge.Rows)
                {
                    // Column 0 is compared as text to match the same meeting; column 1 is parsed
                    // as the order number. Every matching combination adds one pair, so an ID with
                    // two orders for one meeting yields two pairs.
                    if (dupRow[0].ToString() == mergeRow[0].ToString())
                    {
                        _oldOrderIDs.Add(double.Parse(dupRow[1].ToString()));
                        _newOrderIDs.Add(double.Parse(mergeRow[1].ToString()));
                    }
                }
            }

            return true;
        }

        private bool DeleteMeeting(double orderID, string meetingName, string imisID)
        {
            try
            {
                //Order related info
                string[] sqls =
                {
                    "DELETE FROM Orders WHERE (ORDER_NUMBER = @id)",
                    "DELETE FROM Order_Meet WHERE (ORDER_NUMBER = @id)",
                    "DELETE FROM Order_Lines WHERE (ORDER_NUMBER = @id)",
                    "DELETE FROM Order_Badge WHERE (ORDER_NUMBER = @id)",
                    "DELETE FROM Order_Payments WHERE (ORDER_NUMBER = @id)"
                };

                foreach (string sql in sqls)
                {
                    // The order number is inserted as text in quotes rather than as a parameter;
                    // the five tables are cleared in this order for the one order.
                    SQL.SQLNonQuery(sql.Replace("@id", "'" + orderID + "'"));
                }


                //Exhibit and exhibit info, this will only be needed if the attendee is registering them selfs as an exhibit
                sqls = new string[]{
                    "Delete From Exhb_Meet_Contact where Meet_ID = @meetingName and Exhb_ID = @imisID",
                    "Delete from Exhb_meet where Meet_ID = @meetingName and Exhb_ID= @imisID",
                    "DELETE FROM Exhb_Prod WHERE MEET_ID= @meetingName AND EXHB_ID= @imisID",
                    "DELETE FROM Exhb_Srvc_Contr WHERE MEET_ID= @meetingName AND NAME_ID= @imisID"
                };

                foreach (string sql in sqls)
                {
                    // Exhibit rows are keyed by the meeting name and by the ID whose order is
                    // being deleted, both quote-escaped.
                    SQL.SQLNonQuery(sql.Replace("@meetingName", "'" + EscapeSql(meetingName) + "'").Replace("@imisID", "'" + EscapeSql(imisID) + "'"));
                }


                //reduce meeting registration count
                SQL.SQLNonQuery(string.Format(@"UPDATE Meet_master  
                                            SET Total_Registrants = Total_Registrants-1, 
                                                Total_Cancelations=Total_Cancelations-1, 
                                                Head_Count=Head_Count-1  
                                            FROM Meet_master where MEETING = '{0}'", EscapeSql(meetingName)));




                return true;
            }

            catch (Exception ex)
            {
                // A failure stops the remaining statements; those already run are not undone here.
                MessageBoxEx.Show("There was an error deleting meetings. The merge has been cancelled.\n\n",
                        "iMerge", MessageBoxButtons.OK, MessageBoxIcon.Hand, properties, duplicateID, mergeToID, CompanyMergeState.None);
                Log.AddError(ex.Message + ex.StackTrace);
                if (!(ex is System.Data.SqlClient.SqlException)) _nlogger.Error(ex.Message);
                return false;
            }
        }

        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
