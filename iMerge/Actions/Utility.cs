/*
 * Static helpers that query the membership database through SQL's query methods to support merging
 * a duplicate record into a target. They check the two IDs before a merge and read orders,
 * meetings, subscriptions and certifications. They also build lists of flowdown updates that pass
 * values from a parent record to its linked members and to their open meeting orders. Values are
 * placed into SQL text after SqlEscape doubles their quotes. Two methods can block on message
 * boxes, and the last group sends error reports to a remote service over basic HTTP using static
 * fields of the main form.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using ZENLELIX.Product.ErrorReporter.Contracts.ServiceContracts;
using System.ServiceModel;
using System.ServiceModel.Description;
using ZENLELIX.Product.ErrorReporter.Contracts;
using ZENLELIX.Product.ErrorReporter.Contracts.DataContracts;

namespace iMerge.Actions
{
    class Utility
    {
        /// <summary>
        /// Class-wide NLog logger; the catch blocks below write to it only for exceptions that are
        /// not SqlException.
        /// </summary>
        private static NLog.Logger _nlogger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Doubles every single quote so the value can sit inside a '...' SQL literal, e.g. AB'C
        /// becomes AB''C; null passes through as null.
        /// </summary>
        private static string SqlEscape(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// True when the query returns at least one row for this ID, judged only by the row count
        /// of the returned table.
        /// </summary>
        private static bool NameExists(string id)
        {
            string sql = string.Format("SELECT 1 FROM Name WHERE ID = '{0}'", SqlEscape(id));

            if (SQL.SQLQuery(sql, null).Rows.Count == 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reads FULL_NAME for the ID through the scalar helper; ValidateNonManagerAndGuestAccounts
        /// upper-cases this result before comparing it.
        /// </summary>
        private static string NameFullName(string id)
        {
            string sql = string.Format(@"SELECT FULL_NAME FROM [Name] WHERE ID ='{0}'", SqlEscape(id));

            return SQL.SQLScalarQuery(sql);
        }

        /// <summary>
        /// Returns the Status column for the ID; ValidateMergeIds treats a value starting with "D"
        /// as marked for deletion.
        /// </summary>
        private static string NameStatus(string id)
        {
            string sql = string.Format(@"SELECT Status FROM [Name] WHERE ID ='{0}'", SqlEscape(id));

            return SQL.SQLScalarQuery(sql);
        }

        /// <summary>
        /// Checks the schema catalog rather than the table itself, so callers can learn whether
        /// ADDRESS_3 may be named in later queries; GetAddressOrderFlowdownObjects uses it to widen
        /// its field list and its join.
        /// </summary>
        public static bool IsAddress3Active()
        {
            string sql = "SELECT TOP 1 1 From INFORMATION_SCHEMA.COLUMNS where COLUMN_NAME = 'ADDRESS_3' AND TABLE_NAME='Name_Address'";
            // TOP 1 1 gives an empty table when the column is absent, and that is false.
            if (SQL.SQLQuery(sql, null).Rows.Count > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Collects, as strings, the order numbers of every order whose ST_ID is this ID; no
        /// matching orders gives an empty list.
        /// </summary>
        public static List<string> GetOrderNumbersForId(string id)
        {
            string sql = string.Format("SELECT ORDER_NUMBER FROM Orders WHERE (ST_ID = '{0}')", SqlEscape(id));
            DataTable orderTable = SQL.SQLQuery(sql, null);
            
            List<string> ordernumbers = new List<string>();
            foreach (DataRow dr in orderTable.Rows)
            {
                ordernumbers.Add(dr[0].ToString());
            }

            return ordernumbers;
        }

        /// <summary>
        /// Reads the name and billing address joined on BILL_ADDRESS_NUM. ADDRESS_3 comes from a
        /// separate scalar query only when bAddress3 is true; otherwise it stays an empty string.
        /// </summary>
        public static iMISObject GetAddressInfo(string id, bool bAddress3)
        {            
            string address3 = "";
            // Skipping this query when the flag is false keeps the ADDRESS_3 column out of the SQL
            // on databases that lack it.
            if (bAddress3)
            {
                string iSQLCmd = "SELECT Name_Address.ADDRESS_3 FROM Name INNER JOIN Name_Address ON Name.BILL_ADDRESS_NUM = Name_Address.ADDRESS_NUM WHERE (Name.ID = '" + id.Replace("'", "''") + "')";
                address3 = SQL.SQLScalarQuery(iSQLCmd);
            }

            string DBQuery = @"SELECT Name.FULL_NAME, Name.TITLE, Name.COMPANY, Name_Address.FULL_ADDRESS, Name.PREFIX, Name.FIRST_NAME, Name.MIDDLE_NAME, Name.LAST_NAME, Name.SUFFIX, Name.DESIGNATION, Name.INFORMAL, Name.LAST_FIRST, Name.COMPANY_SORT,
                                                      Name_Address.ADDRESS_1, Name_Address.ADDRESS_2, Name_Address.CITY, Name_Address.STATE_PROVINCE, Name_Address.ZIP, Name_Address.COUNTRY, Name_Address.DPB, Name_Address.BAR_CODE, 
                                                      Name_Address.PHONE, Name_Address.FAX
                                                      FROM Name INNER JOIN Name_Address ON Name.BILL_ADDRESS_NUM = Name_Address.ADDRESS_NUM
                                                      WHERE (Name.ID = '" + SqlEscape(id) + "')";

            DataTable resultTable = SQL.SQLQuery(DBQuery, null);
            iMISObject dto = new iMISObject();
            // With no matching row the object is returned with none of the fields below assigned,
            // so callers get an object rather than null for an unknown ID.
            if (resultTable.Rows.Count > 0)
            {
                // Only the first row is read; ToString turns a DBNull column into an empty string.
                dto.fullName = resultTable.Rows[0]["FULL_NAME"].ToString();
                dto.title = resultTable.Rows[0]["TITLE"].ToString();
                dto.company = resultTable.Rows[0]["COMPANY"].ToString();
                dto.fullAddress = resultTable.Rows[0]["FULL_ADDRESS"].ToString();
                dto.prefix = resultTable.Rows[0]["PREFIX"].ToString();
                dto.firstName = resultTable.Rows[0]["FIRST_NAME"].ToString();
                dto.middleName = resultTable.Rows[0]["MIDDLE_NAME"].ToString();
                dto.lastName = resultTable.Rows[0]["LAST_NAME"].ToString();
                dto.suffix = resultTable.Rows[0]["SUFFIX"].ToString();
                dto.designation = resultTable.Rows[0]["DESIGNATION"].ToString();
                dto.informal = resultTable.Rows[0]["INFORMAL"].ToString();
                dto.lastFirst = resultTable.Rows[0]["LAST_FIRST"].ToString();
                dto.companySort = resultTable.Rows[0]["COMPANY_SORT"].ToString();
                dto.address1 = resultTable.Rows[0]["ADDRESS_1"].ToString();
                dto.address2 = resultTable.Rows[0]["ADDRESS_2"].ToString();
                dto.address3 = address3;
                dto.city = resultTable.Rows[0]["CITY"].ToString();
                dto.stateProvince = resultTable.Rows[0]["STATE_PROVINCE"].ToString();
                dto.zip = resultTable.Rows[0]["ZIP"].ToString();
                dto.country = resultTable.Rows[0]["COUNTRY"].ToString();
                dto.dpb = resultTable.Rows[0]["DPB"].ToString();
                dto.barCode = resultTable.Rows[0]["BAR_CODE"].ToString();
                dto.phone = resultTable.Rows[0]["PHONE"].ToString();
                dto.fax = resultTable.Rows[0]["FAX"].ToString();
            }
            return dto;
        }

        /// <summary>
        /// Compares the upper-cased full names of both IDs against MANAGER, ADMINISTRATOR and
        /// GUEST. The two IDs are checked independently, so one call can append up to two messages
        /// to errMsg; for instance a duplicate named Guest and a target named Manager adds both
        /// lines and returns false.
        /// </summary>
        public static bool ValidateNonManagerAndGuestAccounts(string duplicateId, string mergeToId, ref string errMsg, MergeProperties properties)
        {
            bool returnVal = true;
            // The whole name is compared, so "Guest" matches GUEST but "Guest User" passes.
            string duplicateFullName = NameFullName(duplicateId).ToUpper();
            string mergeToFullName = NameFullName(mergeToId).ToUpper();

            if (duplicateFullName == "MANAGER")
            {
                errMsg += "The Duplicate selected is the MANAGER account.\n";
                returnVal = false;
            }
            else if (duplicateFullName == "ADMINISTRATOR")
            {
                errMsg += "The Duplicate selected is an ADMINISTRATOR account.\n";
                returnVal = false;
            }
            else if (duplicateFullName == "GUEST")
            {
                errMsg += "The Duplicate selected is a GUEST account.\n";
                returnVal = false;
            }

            if (mergeToFullName == "MANAGER")
            {
                errMsg += "The Merge To selected is the MANAGER account.\n";
                returnVal = false;
            }
            else if (mergeToFullName == "ADMINISTRATOR")
            {
                errMsg += "The Merge To selected is an ADMINISTRATOR account.\n";
                returnVal = false;
            }
            else if (mergeToFullName == "GUEST")
            {
                errMsg += "The Merge To selected is a GUEST account.\n";
                returnVal = false;
            }
            
            return returnVal;
        }

        /// <summary>
        /// Runs the checks in a fixed order and stops at the first failure, so at most one message
        /// is written: blank target, blank duplicate, equal IDs, missing duplicate, missing target,
        /// then the deletion mark. Existence is tested before NameStatus, so the status lookup only
        /// runs for IDs that have a Name row.
        /// </summary>
        public static bool ValidateMergeIds(string duplicateId, string mergeToId, ref string errMsg, MergeProperties properties)
        {
            bool returnVal = true;
            // Both null and the empty string count as blank here.
            if (String.IsNullOrEmpty(mergeToId))
            {
                errMsg = "The merge ID is blank or invalid.\n";
                returnVal = false;
            }
            else if (String.IsNullOrEmpty(duplicateId))
            {
                errMsg += "The duplicate ID is blank or invalid.\n";
                returnVal = false;
            }
            else if (mergeToId == duplicateId)
            {
                errMsg += "The merge ID and duplicate ID are identical.\n";
                returnVal = false;
            }
            else if (!NameExists(duplicateId))
            {
                errMsg += "There is not a record for the duplicate id " + duplicateId + "\n";
                returnVal = false;
            }
            else if (!NameExists(mergeToId))
            {
                errMsg += "There is not a record for the mergeTo id " + mergeToId + "\n";
                returnVal = false;
            }
            else if (NameStatus(mergeToId).StartsWith("D"))
            {
                DialogResult result = MessageBoxEx.Show("The Merge To Id is Marked for Deletion, do you want to proceed?", "iMerge", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, properties, duplicateId, mergeToId, Enums.CompanyMergeState.None);
                // Any answer other than Yes cancels the merge and adds a message.
                if (result != DialogResult.Yes)
                {
                    errMsg += "The Merge was cancelled because the merge to id is Marked for Deletion\n";
                    returnVal = false;
                }
            }

            return returnVal;
        }

        /// <summary>
        /// Returns one row per order and meeting pair (MEETING, ORDER_NUMBER) for orders whose
        /// ST_ID is the ID; an ID with several meetings yields several rows.
        /// </summary>
        public static DataTable GetMeetingsForID(string id)
        {
            string sql = string.Format(@"SELECT Order_Meet.MEETING, Orders.ORDER_NUMBER FROM Order_Meet INNER JOIN Orders ON Order_Meet.ORDER_NUMBER = Orders.ORDER_NUMBER WHERE (Orders.ST_ID = '{0}')", SqlEscape(id));
            return SQL.SQLQuery(sql, null);
        }

        /// <summary>
        /// The numeric order number is placed into the SQL text unquoted, and MEETING comes back
        /// through the scalar helper.
        /// </summary>
        public static string GetMeetingName(double orderID)
        {
            string sql = @"SELECT MEETING FROM Order_Meet WHERE (ORDER_NUMBER= " + orderID + ")";
            return SQL.SQLScalarQuery(sql);
        }

        /// <summary>
        /// An order counts as paid when it has no invoice or every joined invoice row has a zero
        /// BALANCE. For example balances of 0 and 0 give true, while 0 and -5 give false, because
        /// any nonzero value, credit or debt, ends the loop.
        /// </summary>
        public static bool IsMeetingPaidFor(double orderID)
        {
            string sql = string.Format(@"SELECT Invoice.BALANCE FROM Invoice INNER JOIN Orders ON Invoice.REFERENCE_NUM = Orders.INVOICE_REFERENCE_NUM WHERE (Orders.ORDER_NUMBER = '{0}')", orderID);
            DataTable result = SQL.SQLQuery(sql, null);

            // if there isn't an invoice, there is nothing left to pay
            if (result.Rows.Count == 0)
            {
                return true;
            }

            // if any amount is not 0, then it hasn't been paid for
            foreach (DataRow row in result.Rows)
            {
                // Double.Parse reads the balance as text, so the column is expected to hold a
                // number rather than DBNull.
                if (Double.Parse(row["BALANCE"].ToString()) != 0)
    	        {
                    return false;
    	        }
            }

            return true;
        }

        /// <summary>
        /// Returns true when the order STATUS starts with C in either letter case, e.g. "cx" gives
        /// true; a null or empty status gives false.
        /// </summary>
        public static bool IsMeetingRegistrationCancelled(double orderID)
        {
            string sql = @"SELECT STATUS FROM Orders WHERE (ORDER_NUMBER= " + orderID + ")";
            string status = SQL.SQLScalarQuery(sql);
            
            if (status == null || status == "")
            {
                return false;
            }
            else
            {
                return status.ToUpper().StartsWith("C");
            }
        }

        /// <summary>
        /// Uses SQL INTERSECT to return the product codes both IDs subscribe to, each code once and
        /// sorted; codes A and B on the duplicate with B and C on the target give just B.
        /// </summary>
        public static List<string> GetDuplicateSubscriptions(string duplicateID, string mergeToID)
        {
            List<string> subscriptions = new List<string>();
            string subSql = string.Format(@"(SELECT PRODUCT_CODE FROM Subscriptions where id = '{0}') intersect (SELECT product_code from subscriptions where id = '{1}') order by product_code", 
                                            SqlEscape(duplicateID), SqlEscape(mergeToID));
            try
            {
                DataTable subDT = SQL.SQLQuery(subSql, null);

                foreach (DataRow dRow in subDT.Rows)
                {
                    // The direct cast needs PRODUCT_CODE to be a non-null string.
                    subscriptions.Add((string)(dRow[0]));
                }

                return subscriptions;
            }
            catch(Exception ex)
            {
                // On failure the message and the SQL text are shown to the user, and the exception
                // is rethrown so the caller still sees the failure; exceptions other than
                // SqlException are also logged.
                if (!(ex is SqlException))
                {
                    _nlogger.Error(ex.Message);
                }
                MessageBoxEx.Show("Error Message:\n\n" + ex.Message + "Sql Statement:\n\n" + subSql, "iMerge", MessageBoxButtons.OK, MessageBoxIcon.Error);
                throw ex;
            }
        }

        /// <summary>
        /// Loads only rows with REG_TYPE 'P' for the student ID and wraps each in a Certification.
        /// The numeric columns are cast directly, so they must arrive as non-null int (SEQN,
        /// ACTIVITY_SEQN, PROGRAM_REG_SEQN) and byte (REQUIREMENT_TYPE) values.
        /// </summary>
        public static List<Certification> GetCertificatesForID(string id)
        {
            List<Certification> certificates = new List<Certification>();
            string sql = String.Format("SELECT SEQN, STUDENT_ID, REGISTRATION_ITEM, REQUIREMENT_TYPE, ENROLLED_DATE, COMPLETION_DATE, ACTIVITY_SEQN, PROGRAM_REG_SEQN from Cert_Register where REG_TYPE = 'P' AND STUDENT_ID = '{0}'", SqlEscape(id));
            DataTable certDT = SQL.SQLQuery(sql, null);

            foreach (DataRow dRow in certDT.Rows)
            {
                int SEQN = (int)(dRow[0]);
                string STUDENT_ID = dRow[1].ToString();
                string REGISTRATION_ITEM = dRow[2].ToString();
                byte REQUIREMENT_TYPE = (byte)(dRow[3]);
                // Dates are kept as text; a DBNull date becomes an empty string, which
                // KeepWhichCertificate reads as not enrolled or not completed.
                string ENROLLED_DATE = dRow[4].ToString();
                string COMPLETION_DATE = dRow[5].ToString();
                int ACTIVITY_SEQN = (int)(dRow[6]);
                int PROGRAM_REG_SEQN = (int)(dRow[7]);

                certificates.Add(new Certification(SEQN, STUDENT_ID, REGISTRATION_ITEM, REQUIREMENT_TYPE, ENROLLED_DATE, COMPLETION_DATE, ACTIVITY_SEQN, PROGRAM_REG_SEQN));
            }

            return certificates;

        }

        /// <summary>
        /// This function will decide which id's csc will need to be updated.
        ///A Student can only have a cert that they are enrolled in one time, so if the child has a different enrolled date off of the parent,
        ///the earliest enrolled date wins, regardless of if the child is the one with both dates.
        ///A completed cert wins over one that was not completed.
        /// </summary>
        public static string KeepWhichCertificate(Certification cert1, Certification cert2)
        {
            // The result is "cert1", "cert2" or "unknown"; "unknown" remains when neither cert is
            // enrolled and either both or neither are completed.
            string keepCert = "unknown";
            //if one of the ids is not enrolled in one of the certs, delete the one that they are not enrolled in, thats easy
            if (cert1._enrolledDate.Length == 0 || cert2._enrolledDate.Length == 0)
            {
                // When neither is enrolled, both inner tests fail and the result stays unknown
                // until the completion check below.
                if (cert1._enrolledDate.Length == 0 && cert2._enrolledDate.Length != 0)
                {
                    keepCert = "cert2";
                }
                else if (cert1._enrolledDate.Length != 0 && cert2._enrolledDate.Length == 0)
                {
                    keepCert = "cert1";
                }
            }
            //if the id's are both enrolled in one of the certs, we need to compare not only the enrolled dates, but the completed dates.
            else if (cert1._enrolledDate.Length != 0)
            {
                DateTime cert1EnrolledDate = DateTime.Parse(cert1._enrolledDate);
                DateTime cert2EnrolledDate = DateTime.Parse(cert2._enrolledDate);

                if (cert1EnrolledDate < cert2EnrolledDate)
                {
                    keepCert = "cert1";
                }
                else
                {
                    keepCert = "cert2";
                }
            }

            // If only one of the certs was completed, keep the completed one.
            if (cert1._completionDate.Length == 0 || cert2._completionDate.Length == 0)
            {
                if (cert1._completionDate.Length == 0 && cert2._completionDate.Length == 0)
                {
                    //they weren't completed, do not overwrite our enrolled decision.
                }
                else if (cert1._completionDate.Length == 0)
                {
                    keepCert = "cert2";
                }
                else
                {
                    keepCert = "cert1";
                }
            }

            return keepCert;

        }

        /// <summary>
        /// Reads the flowdown field list from the Member_Control.FlowDownFields system parameter,
        /// preferring LongValue and falling back to ShortValue when LongValue is empty. With
        /// FlowDownCompanyNameAddress set, five Name fields are appended, so "Name.X" becomes
        /// "Name.X,Name.COMPANY,Name.COMPANY_SORT,Name.WORK_PHONE,Name.FAX,Name.TOLL_FREE".
        /// </summary>
        public static List<MemberFlowdownObject> GetMemberFlowdownObjects(bool FlowDownCompanyNameAddress)
        {
            string sSQL = "";

            DataTable dtMemberFlowdownConfiguration = SQL.SQLQuery("SELECT ShortValue, LongValue FROM System_Params WHERE ParameterName='Member_Control.FlowDownFields'", null);
            if (dtMemberFlowdownConfiguration.Rows.Count > 0)
            {
                sSQL = dtMemberFlowdownConfiguration.Rows[0]["LongValue"].ToString();
                if (String.IsNullOrEmpty(sSQL))
                {
                    sSQL = dtMemberFlowdownConfiguration.Rows[0]["ShortValue"].ToString();
                }
            }

            // With no parameter row the list stays empty; Trim also strips surrounding spaces so
            // the length test below treats a blank value as empty.
            sSQL = sSQL.Trim();
            if (FlowDownCompanyNameAddress)
            {
                // Add Company Name and Address field to the Member_Control FlowDowns
                if (sSQL.Length > 0)
                {
                    // The leading comma is added only when the configured list is non-empty, so
                    // this step creates no empty entry.
                    sSQL += ",Name.COMPANY,Name.COMPANY_SORT,Name.WORK_PHONE,Name.FAX,Name.TOLL_FREE";
                }
                else
                {
                    sSQL = "Name.COMPANY,Name.COMPANY_SORT,Name.WORK_PHONE,Name.FAX,Name.TOLL_FREE";
                }
            }

            return GetFlowDownObjectFromList(sSQL);
        }

        /// <summary>
        /// Splits the comma list into Table.Field pairs. An entry with no dot or with more than one
        /// dot is dropped without notice, and an empty list gives [""] from Split and so an empty
        /// result. " Name . COMPANY " becomes table Name and field COMPANY after trimming.
        /// </summary>
        private static List<MemberFlowdownObject> GetFlowDownObjectFromList(string fieldList)
        {
            string[] flowdowns = fieldList.Split(new char[] { ',' });
            List<MemberFlowdownObject> flowdownFields = new List<MemberFlowdownObject>();
   
            foreach (string flowdown in flowdowns)
            {
                string[] flowdownItem = flowdown.Split(new char[] { '.' });
                if (flowdownItem.Length == 2)
                {
                    MemberFlowdownObject flowdownObj = new MemberFlowdownObject(flowdownItem[0].Trim(), flowdownItem[1].Trim());
                    flowdownFields.Add(flowdownObj);
                }
            }

            return flowdownFields;
        }

        /// <summary>
        /// Wraps the table and field names in square brackets and returns that column's value for
        /// the ID as given by the scalar helper.
        /// </summary>
        public static object GetMemberFlowdownValue(MemberFlowdownObject field, string id)
        {
            string sSQLMemberFlowdownValue = string.Format("SELECT [" + field._fieldName + "] FROM [" + field._tableName + "] WHERE ID = '{0}'", SqlEscape(id));

            return SQL.SQLScalarQuery(sSQLMemberFlowdownValue);
        }

        public static List<string> GetMemberFlowdownIds(MemberFlowdownObject flowdownField, string id)
        {
            List<string> ids = new List<string>();
            string sSqlMemberFlowdownValue = string.Format("SELECT [" + flowdownField._fieldName + "] FROM [" + flowdownField._tableName + "] WHERE ID = '{0}'", SqlEscape(id));

            try
            {
                SqlParameter[] sqlParams = null;
                // The parent's value is read as an object so its runtime type can choose the
                // parameter type below.
                object oldField = SQL.SQLScalarQueryObject(sSqlMemberFlowdownValue);

                // A null parent value cannot be compared with =, so this branch selects only
                // members whose field is also NULL, and sqlParams stays null.
                if (oldField == null)
                {
                    sSqlMemberFlowdownValue = string.Format("SELECT Name.ID FROM Name INNER JOIN [{0}] A ON Name.ID=A.ID WHERE Name.CO_ID='{1}' AND A.[{2}] IS NULL",
                                                                flowdownField._tableName, SqlEscape(id), flowdownField._fieldName);
                }
                else
                {
                    sSqlMemberFlowdownValue = string.Format("SELECT Name.ID FROM Name INNER JOIN [{0}] A ON Name.ID=A.ID WHERE Name.CO_ID='{1}' AND ISNULL(A.[{2}],@OLD_FIELD)=@OLD_FIELD",
                                                                flowdownField._tableName, SqlEscape(id), flowdownField._fieldName);

                    // Dates keep a DateTime parameter so they are compared as dates; any other
                    // value is compared as VarChar text from ToString.
                    if (oldField is DateTime) //if old field is a date
                    {
                        sqlParams = new SqlParameter[] { new SqlParameter("@OLD_FIELD", oldField) { SqlDbType = SqlDbType.DateTime } };
                    }
                    else
                    {
                        sqlParams = new SqlParameter[] { new SqlParameter("@OLD_FIELD", oldField.ToString()) { SqlDbType = SqlDbType.VarChar } };
                    }
                }

                DataTable memberIds = SQL.SQLQuery(sSqlMemberFlowdownValue, sqlParams);

                foreach (DataRow row in memberIds.Rows)
                {
                    ids.Add(row[0].ToString());
                }

                return ids;
            }
            catch (Exception ex)
            {
                // Any failure returns the list as filled so far, empty when the query itself
                // failed; only exceptions other than SqlException are logged.
                if (!(ex is SqlException))
                {
                    _nlogger.Error(ex.Message);
                }
                return ids;
            }
        }

        /// <summary>
        /// Builds update records that copy the target's mailing address onto the duplicate's linked
        /// members who still share the duplicate's address. It also builds records for open meeting
        /// orders and first badges that still carry the duplicate's company details. Each record
        /// holds a column, a WHERE condition and the new value.
        /// </summary>
        public static List<AddressOrderFlowdownObject> GetAddressOrderFlowdownObjects(string duplicateID, string mergeToID)
        {
            List<AddressOrderFlowdownObject> addressOrderFlowdownFields = new List<AddressOrderFlowdownObject>();

            // These are the only fields we need to watch the address for changes
            List<String> addressFields = new List<string> {"Name_Address.COMPANY", 
                                                            "Name_Address.ADDRESS_1", 
                                                            "Name_Address.ADDRESS_2", 
                                                            "Name_Address.CITY", 
                                                            "Name_Address.STATE_PROVINCE", 
                                                            "Name_Address.ZIP", 
                                                            "Name_Address.COUNTRY", 
                                                            "Name_Address.CRRT",
                                                            "Name_Address.DPB",
                                                            "Name_Address.BAR_CODE",
                                                            "Name_Address.COUNTRY_CODE",
                                                            "Name_Address.ADDRESS_FORMAT",
                                                            "Name_Address.FULL_ADDRESS",
                                                            "Name_Address.COUNTY",
                                                            "Name_Address.US_CONGRESS",
                                                            "Name_Address.STATE_SENATE",
                                                            "Name_Address.STATE_HOUSE",
                                                            "Name_Address.MAIL_CODE",
                                                            "Name_Address.PHONE",
                                                            "Name_Address.FAX",
                                                            "Name_Address.TOLL_FREE",
                                                            "Name_Address.COMPANY_SORT",
                                                            "Name_Address.EMAIL",
                                                            "Name_Address.LAST_UPDATED",
                                                            "Name_Address.LAST_VERIFIED",
                                                            "Name_Address.BAD_ADDRESS"};

            // Selects members whose CO_ID is the duplicate and whose first address matches the
            // duplicate's first address on six address parts; ADDRESS_NUM identifies which member
            // address row to update and PREFERRED_MAIL decides the Name-level updates.
            string sSQLGetAddresses = string.Format(@"SELECT       Child_Name.ID, Child_Name_Address.ADDRESS_NUM, Child_Name_Address.PREFERRED_MAIL 
                                                      FROM       Name Parent_Name INNER JOIN Name_Address Parent_Name_Address ON Parent_Name.ADDRESS_NUM_1 = Parent_Name_Address.ADDRESS_NUM 
                                                      INNER JOIN Name Child_Name ON Parent_Name.ID = Child_Name.CO_ID 
                                                      INNER JOIN Name_Address Child_Name_Address ON  Child_Name.ADDRESS_NUM_1 = Child_Name_Address.ADDRESS_NUM 
                                                                                                 AND Parent_Name_Address.ADDRESS_1 = Child_Name_Address.ADDRESS_1 
                                                                                                 AND Parent_Name_Address.ADDRESS_2 = Child_Name_Address.ADDRESS_2 
                                                                                                 AND Parent_Name_Address.CITY = Child_Name_Address.CITY 
                                                                                                 AND Parent_Name_Address.STATE_PROVINCE = Child_Name_Address.STATE_PROVINCE 
                                                                                                 AND Parent_Name_Address.ZIP = Child_Name_Address.ZIP 
                                                                                                 AND Parent_Name_Address.COUNTRY = Child_Name_Address.COUNTRY 
                                                      WHERE Parent_Name.ID = '{0}'", SqlEscape(duplicateID));

            if (IsAddress3Active())
            {
                addressFields.Add("Name_Address.ADDRESS_3");

                // The ADDRESS_3 condition is appended after the WHERE clause, so it joins with
                // AND, and it must be added before the query below runs.
                sSQLGetAddresses += " AND Parent_Name_Address.ADDRESS_3 = Child_Name_Address.ADDRESS_3";
            }

            DataTable memberIds = SQL.SQLQuery(sSQLGetAddresses, null);
            StringBuilder addressFieldStr = new StringBuilder();
            string stringDelimiter = "";

            // Builds a comma-separated column list; the delimiter is empty for the first field,
            // giving "Name_Address.COMPANY, Name_Address.ADDRESS_1, ...".
            foreach (string fieldName in addressFields)
            {
                addressFieldStr.Append(stringDelimiter);
                addressFieldStr.Append(fieldName);
                stringDelimiter = ", ";
            }

            // Reads the target's address through MAIL_ADDRESS_NUM; the result columns carry bare
            // names such as CITY, which is why the table prefix is added back below.
            DataTable dtAddress = SQL.SQLQuery(string.Format(@"SELECT " + addressFieldStr.ToString() + " from Name_Address INNER JOIN Name ON Name.MAIL_ADDRESS_NUM = Name_Address.ADDRESS_NUM Where Name.ID = '{0}'", SqlEscape(mergeToID)), null);
            // With no target address row no address records are built, but the meeting updates
            // further down still run.
            if (dtAddress.Rows.Count > 0)
            {
                foreach (DataRow row in memberIds.Rows)
                {
                    // Each member gets one record per address column, 26 or 27 when ADDRESS_3
                    // exists, keyed by that member's ADDRESS_NUM.
                    foreach (DataColumn column in dtAddress.Columns)
                    {
                        // The ADDRESS_NUM is quoted as text in the condition, and the new value is
                        // the target's column as a string, with DBNull becoming empty.
                        AddressOrderFlowdownObject flowdownObj = new AddressOrderFlowdownObject("Name_Address." + column.ToString(), "Name_Address.ADDRESS_NUM = '" + SqlEscape(row["ADDRESS_NUM"].ToString()) + "'", dtAddress.Rows[0][column].ToString());
                        addressOrderFlowdownFields.Add(flowdownObj);
                    }

                    // Update the Preferred Mail
                    if (Convert.ToBoolean(row["PREFERRED_MAIL"]))
                    {
                        string[] preferredMailFields = new string[] { "FULL_ADDRESS", "CITY", "STATE_PROVINCE", "ZIP", "COUNTRY", "MAIL_CODE", "CRRT", "BAR_CODE", "COUNTY", "US_CONGRESS", "STATE_SENATE", "STATE_HOUSE" };
                        foreach (string fieldName in preferredMailFields)
                        {
                            string memberID = row["ID"].ToString();
                            // Every name in this array is also in addressFields, so IndexOf finds
                            // a matching column in dtAddress.
                            int columnIndex = dtAddress.Columns.IndexOf(fieldName);
                            string fieldValue = dtAddress.Rows[0][columnIndex].ToString();
                            AddressOrderFlowdownObject flowdownObj = new AddressOrderFlowdownObject("Name." + fieldName, "Name.ID = '" + SqlEscape(memberID) + "'", fieldValue);
                            addressOrderFlowdownFields.Add(flowdownObj);
                        }
                    }
                }
            }

            // Update the Meetings unless Member_Control.UPDATEMeetingAddresses is set to Yes
            DataTable dtMeetingConfirmationSetting = SQL.SQLQuery("SELECT 1 from System_Params WHERE ParameterName = 'Member_Control.UPDATEMeetingAddresses' AND UPPER(ShortValue) = 'YES'", null);
            if (dtMeetingConfirmationSetting.Rows.Count == 0 || (int)dtMeetingConfirmationSetting.Rows[0][0] != 1)
            {
                // Template in which [TableField] becomes a Name column such as Name.COMPANY,
                // forming the Name, Parent_Name and NewParent_Name columns, and [Field] becomes
                // the Orders column. An order is picked only when its meeting status does not
                // start with C, its member belongs to the duplicate, and the member, the order and
                // the duplicate all hold the same value.
                string sSQLOrderMeetInfo = string.Format(@"SELECT Orders.ORDER_NUMBER, NewParent_[TableField] 
                                            from Orders 
                                            INNER JOIN Order_Meet ON Orders.ORDER_NUMBER = Order_Meet.ORDER_NUMBER 
                                            INNER JOIN Meet_Master ON Order_Meet.MEETING = Meet_Master.MEETING AND Meet_Master.STATUS not like 'C%' 
                                            INNER JOIN Name ON Name.ID = Orders.ST_ID 
                                            INNER JOIN Name Parent_Name ON Name.CO_ID = Parent_Name.ID AND [TableField] = Orders.[Field] AND Parent_[TableField] = [TableField] 
                                            INNER JOIN Name NewParent_Name ON NewParent_Name.ID = '{0}' WHERE Parent_Name.ID = '{1}'", SqlEscape(mergeToID), SqlEscape(duplicateID));

                // Same shape as the order template, but compares against badge number 1 of the
                // order instead of the Orders column.
                string sSQLOrderBadgeInfo = string.Format(@"SELECT Orders.ORDER_NUMBER, NewParent_[TableField] 
                                                from Orders 
                                                INNER JOIN Order_Meet ON Orders.ORDER_NUMBER = Order_Meet.ORDER_NUMBER 
                                                INNER JOIN Meet_Master ON Order_Meet.MEETING = Meet_Master.MEETING AND Meet_Master.STATUS not like 'C%' 
                                                INNER JOIN Name ON Name.ID = Orders.ST_ID 
                                                INNER JOIN Name Parent_Name ON Name.CO_ID = Parent_Name.ID 
                                                INNER JOIN Order_Badge ON Order_Badge.ORDER_NUMBER = Orders.ORDER_NUMBER AND Order_Badge.BADGE_NUMBER = 1 AND [TableField] = Order_Badge.[Field] AND Parent_[TableField] = [TableField] 
                                                INNER JOIN Name NewParent_Name ON NewParent_Name.ID = '{0}' WHERE Parent_Name.ID = '{1}'", SqlEscape(mergeToID), SqlEscape(duplicateID));

                // Add related flowdown fields that we need to watch
                Hashtable MemberToMeetingOrderBadgeFlowdownFields = new Hashtable();
                // Maps each Name column to its Orders column; the names differ only for
                // WORK_PHONE, which maps to PHONE.
                MemberToMeetingOrderBadgeFlowdownFields.Add("Name.COMPANY", "COMPANY");
                MemberToMeetingOrderBadgeFlowdownFields.Add("Name.COMPANY_SORT", "COMPANY_SORT");
                MemberToMeetingOrderBadgeFlowdownFields.Add("Name.WORK_PHONE", "PHONE");
                MemberToMeetingOrderBadgeFlowdownFields.Add("Name.FAX", "FAX");
                MemberToMeetingOrderBadgeFlowdownFields.Add("Name.EMAIL", "EMAIL");

                // Hashtable key order is not insertion order, so records for these five fields may
                // come out in any sequence. For Name.WORK_PHONE the query reads
                // NewParent_Name.WORK_PHONE and the record sets Orders.PHONE for that order
                // number.
                foreach (string tableField in MemberToMeetingOrderBadgeFlowdownFields.Keys)
                {
                    // The two placeholders do not overlap, so replacing [TableField] and then
                    // [Field] gives each its own value.
                    string sqlReplace = sSQLOrderMeetInfo.Replace("[TableField]", tableField);
                    string sql = sqlReplace.Replace("[Field]", MemberToMeetingOrderBadgeFlowdownFields[tableField].ToString());
                    memberIds = SQL.SQLQuery(sql, null);

                    foreach (DataRow row in memberIds.Rows)
                    {
                        // The result column is named by the part after the dot, so Name.WORK_PHONE
                        // is read from the WORK_PHONE column.
                        AddressOrderFlowdownObject flowdownObj = new AddressOrderFlowdownObject("Orders." + MemberToMeetingOrderBadgeFlowdownFields[tableField], "Orders.ORDER_NUMBER = " + row["ORDER_NUMBER"].ToString(), row[tableField.Split(new char[] { '.' })[1]].ToString());
                        addressOrderFlowdownFields.Add(flowdownObj);
                    }
                }

                // Special handling for the company name attendee badge - do not update if it is no longer the same as the member (they changed it themselves)
                DataTable dtCompanyNameBadges = SQL.SQLQuery(sSQLOrderBadgeInfo.Replace("[TableField]", "Name.COMPANY").Replace("[Field]", "COMPANY"), null);
                foreach (DataRow row in dtCompanyNameBadges.Rows)
                {
                    // The condition pins badge number 1, matching the badge query, so other badges
                    // on the order keep their company.
                    AddressOrderFlowdownObject flowdownObj = new AddressOrderFlowdownObject("Order_Badge.COMPANY", "Order_Badge.ORDER_NUMBER = " + row["ORDER_NUMBER"].ToString() + " AND Order_Badge.BADGE_NUMBER = 1", row["COMPANY"].ToString());
                    addressOrderFlowdownFields.Add(flowdownObj);
                }
            }

            return addressOrderFlowdownFields;
        }

        /// <summary>
        /// Lists the IDs of members whose CO_ID is the given ID; none gives an empty list.
        /// </summary>
        public static List<string> GetIDsToUpdateCOMemberType(string id)
        {
            List<string> ids = new List<string>();
            string sqlIdStmt = string.Format("SELECT ID FROM Name WHERE CO_ID = '{0}'", SqlEscape(id));
            DataTable dtIds = SQL.SQLQuery(sqlIdStmt, null);

            foreach (DataRow row in dtIds.Rows)
            {
                ids.Add(row[0].ToString());
            }

            return ids;
        }

        /// <summary>
        /// Lists order numbers whose CO_ID is the given ID; none gives an empty list.
        /// </summary>
        public static List<string> GetOrdersToUpdateCOMemberType(string id)
        {
            List<string> ordernums = new List<string>();
            string sqlOrdersStmt = string.Format("SELECT ORDER_NUMBER FROM Orders WHERE CO_ID = '{0}'", SqlEscape(id));
            DataTable dtOrders = SQL.SQLQuery(sqlOrdersStmt, null);

            foreach (DataRow row in dtOrders.Rows)
            {
                ordernums.Add(row[0].ToString());
            }

            return ordernums;
        }
        
        /// <summary>
        /// Returns TARGET_NAME for the ID as given by the scalar helper, or null when that helper
        /// returns null.
        /// </summary>
        public static string GetTargetName(string id)
        {
            string sql = String.Format("SELECT TARGET_NAME FROM Relationship WHERE (ID = '{0}')", SqlEscape(id));
            object resultObj = SQL.SQLScalarQuery(sql);
            if  (resultObj == null)
            {
                return null;
            }
            return resultObj.ToString();
        }

        /// <summary>
        /// Each call builds a new channel factory and channel over basic HTTP to the error service;
        /// closing the channel releases its factory.
        /// </summary>
        public static IErrorReporterService GetWCFChannel()
        {
            string syncAddress = System.Configuration.ConfigurationManager.AppSettings["ErrorReporterServiceUrl"];

            // A missing ErrorReporterServiceUrl setting throws here, and both reporting methods
            // below catch it.
            if (syncAddress == null)
                throw new Exception("Sync is not enabled.");
            ContractDescription syncContract = ContractDescription.GetContract(typeof(IErrorReporterService));
            EndpointAddress endpointAddress = new EndpointAddress(syncAddress);
            BasicHttpBinding basicBinding = new BasicHttpBinding();
            // Raises the receive limit to 6553600 bytes, a hundred times the 65536-byte default of
            // BasicHttpBinding.
            basicBinding.MaxReceivedMessageSize = 6553600;
            ChannelFactory<IErrorReporterService> factory = new ChannelFactory<IErrorReporterService>(new ServiceEndpoint(syncContract, basicBinding, endpointAddress));
            var channel = factory.CreateChannel();
            ((IClientChannel)channel).Closed += (sender, e) => factory.Abort();
            return channel;
        }

        /// <summary>
        /// Fills an error report from the main form's static fields and sends it on a new channel.
        /// Any failure, including a missing service URL, is swallowed and 0 is returned; otherwise
        /// the service's integer reply is returned.
        /// </summary>
        public static int ReportError(string level, string message, string stacktrace)
        {
            int result = 0;
            ProductError report = new ProductError();
            report.ProductID = 3;
            report.ProductName = iMergeForm.ZENLELIXProductName;
            report.ProductVersion = iMergeForm.ZENLELIXProductVersion;
            report.IMISVersion = iMergeForm.IMISVersion;
            report.DBVersion = iMergeForm.SqlServerVersion;
            report.OSVersion = System.Environment.OSVersion.ToString();
            report.LoginUser = iMergeForm.User;
            report.Company = iMergeForm.UserCompany;
            report.ErrorMessage = message;
            // The connection description carries only server, database and login name.
            report.ConnectionString = string.Format("Data Source={0};Initial Catalog={1};User ID={2};", iMergeForm.SqlServerName, iMergeForm.DatabaseName, iMergeForm.SqlServerLoginUser);
            report.SqlStatement = "";
            report.StackTrace = stacktrace;
            string sMessage = "";
            try
            {
                var channel = GetWCFChannel();
                // Disposing the channel closes it, and the Closed handler then aborts the factory
                // created for this call.
                using ((IClientChannel)channel)
                    result = channel.ReportError(report, ref sMessage);
            }
            catch (Exception)
            {}
            return result;
        }

        /// <summary>
        /// Same report as ReportError, but the message and stack trace come from the exception and
        /// the failing SQL text is attached.
        /// </summary>
        public static int ReportSqlError(Exception ex, string sqlStr)
        {
            int result = 0;
            ProductError report = new ProductError();
            report.ProductID = 3;
            report.ProductName = iMergeForm.ZENLELIXProductName;
            report.ProductVersion = iMergeForm.ZENLELIXProductVersion;
            report.IMISVersion = iMergeForm.IMISVersion;
            report.DBVersion = iMergeForm.SqlServerVersion;
            report.OSVersion = System.Environment.OSVersion.ToString();
            report.LoginUser = iMergeForm.User;
            report.Company = iMergeForm.UserCompany;
            report.ErrorMessage = ex.Message;
            report.ConnectionString = string.Format("Data Source={0};Initial Catalog={1};User ID={2};", iMergeForm.SqlServerName, iMergeForm.DatabaseName, iMergeForm.SqlServerLoginUser);
            report.SqlStatement = sqlStr;
            report.StackTrace = ex.StackTrace;
            string sMessage = "";
            try
            {
                var channel = GetWCFChannel();
                using ((IClientChannel)channel)
                    result = channel.ReportError(report, ref sMessage);
            }
            catch (Exception)
            {
            }
            return result;
        }

    }
}
