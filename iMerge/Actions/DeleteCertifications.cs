/*
 * Resolves certification programs that both IDs are registered for, so that only one registration
 * survives the merge. Validate calls FindDuplicateCertificates, which pairs registrations with the
 * same registration item and requirement type, decides or asks the user which side to keep and
 * records each decision in _certsToDelete. Run then replays that list through MergeCertifications,
 * which removes the losing registration's activity row, repoints program registrations and deletes
 * the losing Cert_Register row. Run relies on the list built by Validate on the same instance.
 * Certification and DeleteCertificationAction hold a registration row and a delete/keep pair.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Diagnostics;
using NLog;
using iMerge.Enums;

namespace iMerge.Actions
{
    internal class DeleteCertifications : IAction
    {
        private readonly string duplicateID;
        private readonly string mergeToID;
        private readonly MergeProperties properties;
        private static readonly NLog.Logger _nlogger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Filled only by FindDuplicateCertificates and read only by Run. Entries are never
        /// removed; because the search skips any certification already listed for deletion, a
        /// repeated Validate does not add the same pair twice.
        /// </summary>
        private readonly List<DeleteCertificationAction> _certsToDelete = new List<DeleteCertificationAction>();

        public DeleteCertifications(string duplicateID, string mergeToID, MergeProperties properties)
        {
            this.properties = properties;
            this.duplicateID = duplicateID;
            this.mergeToID = mergeToID;
        }

        /// <summary>
        /// Validates the specified identifier 
        /// </summary>
        /// <param name="batch">The batch.</param>
        /// <returns></returns>
        public bool Validate(Batch batch)
        {
            try
            {
                // A user choosing to cancel inside this search surfaces as a thrown Exception, so
                // it lands in the catch below and shows the error dialog.
                FindDuplicateCertificates(duplicateID, mergeToID);      
            }

            catch (Exception ex)
            {
                if (!(ex is SqlException)) _nlogger.Error(ex.Message);
                // The dialog carries the stack trace but not the exception message.
                MessageBoxEx.Show("There was an error validating certifications for deletion.\n\nError:\n" + ex.StackTrace + "\n\nNo action will be taken.",
                        "iMerge", MessageBoxButtons.OK, MessageBoxIcon.Hand, properties, duplicateID, mergeToID, CompanyMergeState.None);
                Console.WriteLine(ex.StackTrace);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Runs this instance.
        /// </summary>
        /// <returns></returns>
        public bool Run()
        {
            try
            {

                // Stops at the first failed pair; statements already run for earlier pairs are not
                // undone here.
                foreach (DeleteCertificationAction deleteCert in _certsToDelete)
                {
                    // MergeCertifications catches its own errors and shows its own dialog, so a
                    // failure normally arrives here as false rather than as an exception.
                    if (!MergeCertifications(deleteCert))
                    {
                        return false;
                    }   
                }

            }
            catch (Exception ex)
            {
                // As in Validate, SqlExceptions are not sent to NLog.
                if (!(ex is SqlException)) _nlogger.Error(ex.Message);
                MessageBoxEx.Show("There was an error deleting certifications.\n\nError:\n" + ex.StackTrace + "\n\nNo action will be taken.",
                        "iMerge", MessageBoxButtons.OK, MessageBoxIcon.Hand, properties, duplicateID, mergeToID, CompanyMergeState.None);
                Console.WriteLine(ex.StackTrace);
                return false;
            }

            return true;
        }


        public string getName()
        {
            return "Delete Certifications";
        }

        /// <summary>
        /// Merges the certifications.
        /// </summary>
        /// <param name="dca">The certification to delete and the certification to keep.</param>
        /// <returns></returns>
        private bool MergeCertifications(DeleteCertificationAction dca)
        {
            string activitySQL = "";
            string studentRegSQL = "";
            string certRegSQL = "";
            int nActivityResult=0;
            int nStudentRegResult=0;
            int nCertRegResult=0;
            
            try
            {
                #region Activity SQL

                // Removes the Activity row linked from the losing Cert_Register row, skipping
                // blank or non-positive ACTIVITY_SEQN values. It must run before that
                // Cert_Register row is deleted below, because the subquery reads it.
                activitySQL = string.Format("Delete Activity where Activity.SEQN in (SELECT ACTIVITY_SEQN from Cert_Register where len(ltrim(ACTIVITY_SEQN))>0 and ACTIVITY_SEQN>0 and SEQN = {0})", dca._certToDelete._seqn);
                nActivityResult = SQL.SQLNonQuery(activitySQL);

                #endregion


                // The merged records' program registrations pointing at the losing registration's
                // PROGRAM_REG_SEQN are moved to the kept one, unless both already share it.
                if (dca._certToKeep._programRegSeqn != dca._certToDelete._programRegSeqn)
                {
                    #region Student_Reg SQL

                    // Sequence numbers go into the SQL as bare integers; only the IDs are
                    // quote-escaped. For example, keeping 12 and deleting 7 turns every
                    // PROGRAM_REG_SEQN of 7 held by either student into 12.
                    studentRegSQL = string.Format("UPDATE Cert_Register Set PROGRAM_REG_SEQN = " + dca._certToKeep._programRegSeqn + " where PROGRAM_REG_SEQN = {0} and STUDENT_ID in ('{1}', '{2}')", dca._certToDelete._programRegSeqn, mergeToID.Replace("'", "''"), duplicateID.Replace("'", "''"));
                    nStudentRegResult = SQL.SQLNonQuery(studentRegSQL);

                    #endregion
                }

                #region Cert_Register SQL

                // Deleted last, once the Activity subquery above has used it.
                certRegSQL = string.Format("Delete Cert_Register where SEQN = {0}", dca._certToDelete._seqn);
                nCertRegResult = SQL.SQLNonQuery(certRegSQL);

                #endregion
            }
            catch (Exception ex)
            {
                if (!(ex is SqlException)) _nlogger.Error(ex.Message);
                Log.AddError(ex.Message);
                string issue = "There has been an error - the merge failed to delete and UPDATE the correct certificates";
                // Steps that never ran keep a count of 0 and an empty SQL string, so the message
                // shows how far the sequence got.
                issue += "\n\nFirst SQL = " + nActivityResult.ToString() + " " + activitySQL;
                issue += "\n\nSecond SQL = " + nStudentRegResult.ToString() + " " + studentRegSQL;
                issue += "\n\nThird SQL = " + nCertRegResult.ToString() + " " + certRegSQL;
                MessageBoxEx.Show(issue,
                    "iMerge", MessageBoxButtons.OK, MessageBoxIcon.Hand, properties, duplicateID, mergeToID, CompanyMergeState.None);

                // Returning false stops Run's loop for the remaining pairs.
                return false;
            }

            return true;

        }
        /// <summary>
        /// Finds the duplicate certificates.
        /// </summary>
        /// <param name="dupID">The dup ID.</param>
        /// <param name="mergeID">The merge ID.</param>
        public void FindDuplicateCertificates(string dupID, string mergeID)
        {
            //first thing to do is retrieve cert info on duplicate record

            List<Certification> dupCerts = Utility.GetCertificatesForID(dupID).OrderBy(c => c._seqn).ToList();
            // With no certifications on either side nothing is queued and Run does nothing.
            if (dupCerts.Count == 0) return;

            // Both lists are sorted by _seqn, so pairs are examined from the lowest sequence
            // number up.
            List<Certification> mergeCerts = Utility.GetCertificatesForID(mergeID).OrderBy(c => c._seqn).ToList();

            if (mergeCerts.Count == 0) return;

            foreach (Certification dupCert in dupCerts)
            {
                foreach (Certification mergeCert in mergeCerts)
                {
                    // A pair is skipped when either certification is already queued for deletion,
                    // so each registration is deleted at most once. For example, if duplicate rows
                    // A1 and A2 both match merge row B and B loses to A1, the pair (A2, B) is
                    // skipped; if A1 loses instead, B is compared again with A2.
                    DeleteCertificationAction checkDupCert = _certsToDelete.FirstOrDefault(c => c._certToDelete._seqn == dupCert._seqn);
                    DeleteCertificationAction checkMergeCert = _certsToDelete.FirstOrDefault(c => c._certToDelete._seqn == mergeCert._seqn);

                    // first test is as simple as just looking to see if the two certifications
                    //have the same text
                    if (checkDupCert == null &&
                        checkMergeCert == null &&
                        (dupCert._registrationItem == mergeCert._registrationItem &&
                         dupCert._requirementType == mergeCert._requirementType))
                    {
                        // Only "cert1", "cert2" and "unknown" are handled; the branches below show
                        // that cert1 stands for dupCert, the first argument, and cert2 for
                        // mergeCert.
                        string keep = Utility.KeepWhichCertificate(dupCert, mergeCert);

                        //we need to determine which cert to keep
                        if (keep.Equals("unknown"))
                        {
                            var question =
                                "iMerge found the same certification program, " + dupCert._registrationItem +
                                ", listed for IDs " + dupID + "  and " + mergeID +
                                ".  iMerge was unable to determine which ID's certification program to keep.";

                            // The text of the clicked button is what comes back and is compared
                            // below; any other result cancels.
                            string result = CustomDialog.showCustomDialog(question, "Keep MergeID", "Keep DuplicateID",
                                "Cancel Merge");
                            if (result.Equals("Keep MergeID"))
                            {
                                // Keeping the merge-to registration is the cert2 case.
                                keep = "cert2";
                                Log.AddQuestion(question, "Merge and Continue");
                            }
                            else if (result.Equals("Keep DuplicateID"))
                            {
                                // Keeping the duplicate's registration is the cert1 case.
                                keep = "cert1";
                                Log.AddQuestion(question, "Delete and Continue");
                            }
                            else
                            {
                                Log.AddQuestion(question, "Cancel Merge");
                                // Throwing abandons the whole search; Validate catches it and
                                // returns false.
                                throw new Exception();
                            }


                        }
                        else if (keep.Equals("cert1"))
                        {
                            string question =
                                "iMerge found the same certification program, " + mergeCert._registrationItem +
                                ", listed for IDs " + dupID + "  and " + mergeID +
                                ".  iMerge will keep Duplicate ID's certification program because Duplicate ID completed the program and Merge To ID did not, or neither ID completed the program, but Duplicate ID started the program earlier.\n\n";
                            question += "Do you want to merge and continue?";

                            // Even an automatic choice needs the user's Yes; No cancels the merge
                            // by throwing.
                            if (MessageBoxEx.Show(question, "iMerge", MessageBoxButtons.YesNo, MessageBoxIcon.Question, properties, duplicateID, mergeToID, CompanyMergeState.None) ==
                                DialogResult.Yes)
                            {
                                Log.AddQuestion(question, "Merge and Continue");
                            }
                            else
                            {
                                Log.AddQuestion(question, "Cancel Merge");
                                throw new Exception();
                            }
                        }
                        else if (keep.Equals("cert2"))
                        {
                            string question =
                                "iMerge found the same certification program, " + mergeCert._registrationItem +
                                ", listed for IDs " + dupID + "  and " + mergeID +
                                ".  iMerge will keep Merge To ID's certification program because Merge To ID completed the program and Duplicate ID did not, or neither ID completed the program, but Merge To ID started the program earlier.\n\n";
                            question += "Do you want to Delete and Continue?";

                            if (MessageBoxEx.Show(question, "iMerge", MessageBoxButtons.YesNo, MessageBoxIcon.Question, properties, duplicateID, mergeToID, CompanyMergeState.None) ==
                                DialogResult.Yes)
                            {
                                Log.AddQuestion(question, "Delete and Continue");
                            }
                            else
                            {
                                Log.AddQuestion(question, "Cancel Merge");
                                throw new Exception();
                            }
                        }

                        // The unknown case has been resolved or has thrown by now; a value
                        // matching neither cert1 nor cert2, ignoring case, throws.
                        if (keep.Equals("unknown"))
                        {
                            throw new Exception();
                        }
                        else if (keep.Equals("cert1", StringComparison.CurrentCultureIgnoreCase))
                        {
                            // Keeping the duplicate's registration means the merge-to one is
                            // queued for deletion.
                            _certsToDelete.Add(new DeleteCertificationAction(mergeCert, dupCert));
                        }
                        else if (keep.Equals("cert2", StringComparison.CurrentCultureIgnoreCase))
                        {
                            // Keeping the merge-to registration means the duplicate's is queued
                            // for deletion.
                            _certsToDelete.Add(new DeleteCertificationAction(dupCert, mergeCert));
                        }
                        else
                        {
                            throw new Exception();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Holds one Cert_Register registration: _seqn is the row that MergeCertifications deletes, and
    /// _programRegSeqn decides whether program registrations must be repointed.
    /// </summary>
    class Certification
    {
        public int _activitySeqn;
        public string _completionDate;
        public string _enrolledDate;
        public int _programRegSeqn;
        public string _registrationItem;
        public byte _requirementType;
        public int _seqn;
        public string _studentID;

        /// <summary>
        /// Stores the values exactly as given; dates stay as strings.
        /// </summary>
        public Certification(int seqn, string studentID, string registrationItem, byte requirementType, string enrolledDate, string completionDate, int activitySeqn, int programRegSeqn)
        {
            _seqn = seqn;
            _studentID = studentID;
            _registrationItem = registrationItem;
            _requirementType = requirementType;
            _enrolledDate = enrolledDate;
            _completionDate = completionDate;
            _activitySeqn = activitySeqn;
            _programRegSeqn = programRegSeqn;
        }
        /// <summary>
        /// Leaves every field at its default.
        /// </summary>
        public Certification()
        {
            
        }
    }

    /// <summary>
    /// Pairs the registration to delete with the one that survives; MergeCertifications uses the
    /// survivor's PROGRAM_REG_SEQN as the repoint target.
    /// </summary>
    class DeleteCertificationAction
    {
        public Certification _certToDelete;
        public Certification _certToKeep;

        public DeleteCertificationAction(Certification certToDelete, Certification certToKeep)
        {
            _certToDelete = certToDelete;
            _certToKeep = certToKeep;
        }
    }


}
