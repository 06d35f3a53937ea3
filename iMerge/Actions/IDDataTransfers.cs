/*
 * Moves references from a duplicate record's ID to the surviving ID across related tables, as one
 * step of a merge. Run calls TransferData first, which runs a fixed list of UPDATE statements and
 * then a few follow-up fixes in order. It then calls UpdateNewFields, which does the same ID swap
 * on optional tables only where they exist. Each statement is built by pasting the quote-escaped
 * IDs into the SQL text as quoted literals. The first statement that throws shows its SQL in a
 * message box and is rethrown, so later statements do not run, and Run returns false.
 */
#region

using System;
using System.Windows.Forms;
using iMerge.Enums;
using NLog;

#endregion

namespace iMerge.Actions
{
    internal class IDDataTransfers : IAction
    {
        private static Logger _nlogger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// The ID being merged away and the surviving ID, kept as given; each method doubles their
        /// quotes itself before putting them into SQL.
        /// </summary>
        private readonly string duplicateID;
        private readonly string mergeToID;
        private readonly MergeProperties properties;

        public IDDataTransfers(string duplicateID, string mergeToID, MergeProperties properties)
        {
            this.properties = properties;
            this.duplicateID = duplicateID;
            this.mergeToID = mergeToID;
        }
        /// <summary>
        /// Accepts any batch, because this step has nothing to check before Run.
        /// </summary>
        public bool Validate(Batch batch)
        {
            return true;
        }

        /// <summary>
        /// Returns true only when both steps finish. Errors rethrown from the inner methods have
        /// already shown their SQL. This handler shows the message again, writes the stack trace to
        /// Log, and sends non-SQL errors to NLog as well.
        /// </summary>
        public bool Run()
        {
            try
            {
                // If TransferData throws, UpdateNewFields is skipped entirely.
                TransferData();
                UpdateNewFields();
                return true;
            }
            catch (Exception error)
            {
                MessageBoxEx.Show(error.Message, "iMerge", MessageBoxButtons.OK, MessageBoxIcon.Error, properties, duplicateID, mergeToID, CompanyMergeState.None);
                Log.AddError(error.StackTrace);
                // A SqlException goes only to the message box and Log; any other exception type is
                // also written to NLog.
                if (!(error is System.Data.SqlClient.SqlException))
                {
                    _nlogger.Error(error.Message);
                }
                return false;
            }
        }

        public string getName()
        {
            return ("Transfer ID Data");
        }

        #region Methods

        /// <summary>
        /// Swaps the duplicate ID for the survivor in the ID column of a few optional tables. The
        /// T-SQL checks INFORMATION_SCHEMA first and only builds and EXECs the UPDATE when the
        /// table has that column. A database without one of these tables therefore skips it rather
        /// than failing.
        /// </summary>
        private void UpdateNewFields()
        {
            // The DECLAREs cap the values: table and column names at 25 characters and both IDs at
            // 10. A longer ID is cut to its first 10 characters when it is assigned.
            string query = @"Declare @tblName varchar(25)
                                Declare @colName varchar(25)
                                Declare @mergeToID varchar(10)
                                Declare @dupID varchar(10)
                                Declare @sql varchar(1000)
                                SET @tblName = '{TBL}' 
                                SET @colName = '{COL}' 
                                SET @mergeToID = '{MERGE}' 
                                SET @dupID = '{DUP}' 
                                IF EXISTS(SELECT 1 FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = @tblName 
                                AND COLUMN_NAME = @colName) 
                                BEGIN 
                                SET @sql = 'UPDATE '+@tblName+' SET '+@colName+'='''+REPLACE(@mergeToID,'''','''''')+''' WHERE '+@colName+' = '''+REPLACE(@dupID,'''','''''')+'''' 
                                EXEC(@sql) 
                                End ";

            // Quotes are doubled once here for the outer literal, and REPLACE doubles them again
            // for the literal inside EXEC, so an ID like O'B stays one quoted value.
            query = query.Replace("{MERGE}", mergeToID.Replace("'", "''"));
            query = query.Replace("{DUP}", duplicateID.Replace("'", "''"));

            // fields and fieldIDs are paired by index, so both arrays must keep the same length
            // and order; every table listed here uses its ID column.
            string[] fields = {"Name_Annuity", "Name_Estates", "Name_PlannedGiving", "Name_Volunteer"};
            string[] fieldIDs = {"ID", "ID", "ID", "ID"};

            for (int i = 0; i < fields.Length; i++)
            {
                // Work on a copy so that {TBL} and {COL} are still present in query for the next
                // table.
                string q = query;
                q = q.Replace("{TBL}", fields[i]);
                q = q.Replace("{COL}", fieldIDs[i]);
                try
                {
                    SQL.SQLNonQuery(q);
                }
                catch (Exception error)
                {
                    if (!(error is System.Data.SqlClient.SqlException))
                    {
                        _nlogger.Error(error.Message);
                    }
                    MessageBoxEx.Show(error.Message + "\n\n" + q, "iMerge-UpdateNewFields",
                        MessageBoxButtons.OK, MessageBoxIcon.Error, properties, duplicateID, mergeToID, CompanyMergeState.None);
                    // Rethrowing ends the loop, so tables after the failing one are not updated.
                    // Tables already done stay changed, since nothing here undoes them.
                    throw (error);
                }
            }
        }

        /// <summary>
        /// Runs the main ID transfer in a fixed order. The later single statements depend on the
        /// list having run first. The Activity fixes look for rows whose ID is already the
        /// survivor, and the Name CO_ID clean-up relies on the CO_ID update in the list.
        /// </summary>
        private void TransferData()
        {
            /*
             * RELATED TABLES FOR 'NAME' 
             * Cert_Register.STUDENT_ID
             * Comment_Log.ID
             * Cmty_Discussion_Posts.ID -- ONLY ON UPFRONT REGISTRANT, ADMIN, OR NON-ATTENDEE - RELATED TO COMPLETED DISCUSSION POSTS
             * Cmty_News.ID -- ONLY FOR UPFRONT RESOURCES, NO ONE ELSE LINKED IN COMMUNITY, ADMIN
             * Cmty_Shared_Files.ID
             * Exhb_Booth_Hist.EXHB_ID
             * Exhb_Booth.EXHB_ID
             * Exhb_Booth.EXHB_COMP_ID
             * Exhb_Form.EXHB_ID
             * Exhb_Meet_Contact.EXHB_ID
             * Exhb_Meet_Contact.CONT_ID
             * Exhb_Meet.EXHB_ID
             * Exhb_Meet.EXHB_COMP_ID
             * Exhb_Prod.EXHB_ID
             * Exhb_Prod.EXHB_COMP_ID
             * Exhb_Reg.EXHB_ID
             * Exhb_Reg.REG_ID
             * Exhb_Reg.NAME_ID
             * Exhb_Srvc_Comp.EXHB_ID
             * Exhb_Srvc_Comp.CONT_ID
             * Exhb_Srvc_Contr.NAME_ID
             * Exhb_Wait_List.EXHB_ID
             * Exhb_Wait_List.EXHB_COMP_ID
             * Invoice_Lines.ST_ID
             * Invoice.BT_ID
             * Invoice.ST_ID
             * Meet_Hotel.ID
             * Meet_Master.CONTACT_ID
             * Name_Notify.ID
             * Name_Notify.NOTIFY_ID
             * Orders.BT_ID
             * Orders.CO_ID
             * Orders.ST_ID
             * Product_Price.CUSTOMER_ID
             * Receipt.Name_ID
             * Relationship.ID
             * Relationship.TARGET_ID
             * Subscriptions.BT_ID
             * Subscriptions.ID
             * Trans_Notify.NOTIFY_ID
             * Trans_SoftCredit.SOFT_CREDIT_ID
             * Trans_Tribute.MEM_TRIB_ID
             * Trans.ADDRESS_ID *** Not merged due to ADDRESS_NUMs being different
             * Trans.ADDRESS_ID_BILLING *** Not merged due to ADDRESS_NUMs being different
             * Trans.MEM_TRIB_ID
             * Trans.SOLICITOR_ID
             * Name.BT_ID special case
             * Name.CO_ID special case     
            */

            string sql;
            // A null ID becomes an empty string here. Quotes are doubled so each ID fits inside a
            // single-quoted literal; O'B, for example, ends up as 'O''B' in the statement.
            string safeMergeToID = (mergeToID ?? string.Empty).Replace("'", "''");
            string safeDuplicateID = (duplicateID ?? string.Empty).Replace("'", "''");

            // Each entry runs as its own call, in this order, and the Name CO_ID update here must
            // come before the blanking at the end. The AutoPayInstruction entry checks OBJECT_ID,
            // so it does nothing where that table is absent. The EXECUTE entry hands part of the
            // Trans work to a stored procedure, with the survivor as its first argument and the
            // duplicate as its second.
            string[] queries =
            {
                "UPDATE Activity SET ID = @mergeToID WHERE (ID = @duplicateID)",
                "UPDATE Activity SET CO_ID= @mergeToID WHERE CO_ID= @duplicateID",
                "UPDATE Cert_Register Set STUDENT_ID= @mergeToID where STUDENT_ID= @duplicateID",
                "UPDATE Cert_Register Set BT_ID= @mergeToID where BT_ID = @duplicateID",
                "UPDATE Comment_Log set ID= @mergeToID where ID= @duplicateID",
                "UPDATE Exhb_Booth_Hist Set EXHB_ID= @mergeToID where EXHB_ID= @duplicateID",
                "UPDATE Exhb_Booth Set EXHB_ID= @mergeToID Where EXHB_ID= @duplicateID",
                "UPDATE Exhb_Booth Set EXHB_COMP_ID= @mergeToID where EXHB_COMP_ID= @duplicateID",
                "UPDATE Exhb_Form Set EXHB_ID = @mergeToID where EXHB_ID= @duplicateID",
                "UPDATE Exhb_Meet_Contact Set EXHB_ID = @mergeToID where EXHB_ID = @duplicateID",
                "UPDATE Exhb_Meet_Contact Set CONT_ID= @mergeToID where CONT_ID = @duplicateID",
                "UPDATE Exhb_Meet Set EXHB_ID= @mergeToID where EXHB_ID= @duplicateID",
                "UPDATE Exhb_Meet set EXHB_COMP_ID = @mergeToID where EXHB_COMP_ID = @duplicateID",
                "UPDATE Exhb_Prod Set EXHB_ID = @mergeToID where EXHB_ID = @duplicateID",
                "UPDATE Exhb_Prod set EXHB_COMP_ID = @mergeToID where EXHB_COMP_ID = @duplicateID",
                "UPDATE Exhb_Reg Set EXHB_ID = @mergeToID where EXHB_ID = @duplicateID",
                "UPDATE Exhb_Reg Set REG_ID= @mergeToID where REG_ID= @duplicateID",
                "UPDATE Exhb_Reg Set NAME_ID = @mergeToID  where NAME_ID = @duplicateID",
                "UPDATE Exhb_Srvc_Comp SET EXHB_ID= @mergeToID  WHERE EXHB_ID=@duplicateID",
                "UPDATE Exhb_Srvc_Comp Set CONT_ID = @mergeToID where CONT_ID =@duplicateID",
                "UPDATE Exhb_Srvc_Contr Set NAME_ID= @mergeToID Where NAME_ID=@duplicateID",
                "UPDATE Exhb_Wait_List Set EXHB_ID = @mergeToID where EXHB_ID = @duplicateID",
                "UPDATE Exhb_Wait_List Set EXHB_COMP_ID = @mergeToID where EXHB_COMP_ID = @duplicateID",
                "UPDATE Invoice_Lines SET ST_ID= @mergeToID WHERE ST_ID=@duplicateID",
                "UPDATE Invoice set BT_ID = @mergeToID  where BT_ID = @duplicateID",
                "UPDATE Invoice Set ST_ID = @mergeToID  where ST_ID = @duplicateID",
                "UPDATE Mail_Subscribers Set ID = @mergeToID  where ID = @duplicateID",
                "UPDATE Meet_Hotel set ID=  @mergeToID  where ID=@duplicateID",
                "UPDATE Meet_Master set CONTACT_ID =  @mergeToID  where CONTACT_ID=@duplicateID",
                "UPDATE Name_Notify Set ID =  @mergeToID  where ID = @duplicateID",
                "UPDATE Name_Notify set NOTIFY_ID =  @mergeToID  where NOTIFY_ID = @duplicateID",
                "UPDATE Orders Set BT_ID = @mergeToID where BT_ID=@duplicateID",
                "UPDATE Orders Set CO_ID= @mergeToID where CO_ID=@duplicateID",
                "UPDATE Orders Set ST_ID = @mergeToID where ST_ID = @duplicateID",
                "UPDATE Product_Price Set CUSTOMER_ID = @mergeToID Where CUSTOMER_ID = @duplicateID",
                "UPDATE Receipt SET Name_ID = @mergeToID WHERE Name_ID = @duplicateID",
                "UPDATE Relationship Set ID = @mergeToID where ID = @duplicateID",
                "UPDATE Relationship Set TARGET_ID=@mergeToID where TARGET_ID= @duplicateID",
                "UPDATE Subscriptions Set ID = @mergeToID where ID =@duplicateID",
                "UPDATE Subscriptions Set BT_ID = @mergeToID where BT_ID = @duplicateID",
                "UPDATE Trans_Notify Set NOTIFY_ID = @mergeToID where NOTIFY_ID  = @duplicateID",
                "EXECUTE dbo.zenlelix_sp_iMerge_UpdateTrans @mergeToID, @duplicateID",
                "UPDATE Trans Set MEM_TRIB_ID = @mergeToID where MEM_TRIB_ID = @duplicateID",
                "UPDATE Name SET CO_ID = @mergeToID, LAST_UPDATED=GETDATE() WHERE (CO_ID = @duplicateID)",
                "UPDATE Name SET BT_ID = @mergeToID, LAST_UPDATED=GETDATE() WHERE (BT_ID = @duplicateID)",
                "UPDATE dbo.Trans_SoftCredit SET SOFT_CREDIT_ID=@mergeToID WHERE (SOFT_CREDIT_ID=@duplicateID)",
                "IF OBJECT_ID('AutoPayInstruction','U') IS NOT NULL UPDATE dbo.AutoPayInstruction SET CustomerId=@mergeToID WHERE CustomerId=@duplicateID"
            };

            foreach (string query in queries)
            {
                // The placeholders are text replacements, not SqlParameters. With mergeToID A1 and
                // duplicateID B2, the first entry becomes UPDATE Activity SET ID = 'A1' WHERE (ID
                // = 'B2').
                sql = query.Replace("@mergeToID", "'" + safeMergeToID + "'").Replace("@duplicateID", "'" + safeDuplicateID + "'");
                try
                {
                    // Only this loop passes 1200 as a second argument; the single statements below
                    // call SQLNonQuery without it.
                    SQL.SQLNonQuery(sql, 1200);
                }
                catch (Exception error)
                {
                    if (!(error is System.Data.SqlClient.SqlException))
                    {
                        _nlogger.Error(error.Message);
                    }
                    MessageBoxEx.Show(error.Message + "\n\n" + sql, "iMerge-TransferData",
                        MessageBoxButtons.OK, MessageBoxIcon.Error, properties, duplicateID, mergeToID, CompanyMergeState.None);
                    // The first failing entry ends TransferData. Entries before it stay applied,
                    // and the rest of the list and the follow-ups below do not run.
                    throw (error);
                }
            }

            // The SOLICITOR_ID update runs only when some transactions come from 'FR'.
            if (Convert.ToInt32(SQL.SQLQuery("SELECT COUNT(*) AS Counter FROM Trans WHERE (SOURCE_SYSTEM = 'FR')", null).Rows[0][0]) > 0)
            {
                // The FR count covers the whole Trans table, not just the duplicate's rows, and
                // COUNT(*) always returns one row for Rows[0][0]. That count query sits outside
                // any try, so its errors go straight to Run's handler without the SQL message box.
                sql = string.Format("UPDATE Trans Set SOLICITOR_ID= '{0}' where SOLICITOR_ID = '{1}'", safeMergeToID,
                    safeDuplicateID);
                try
                {
                    SQL.SQLNonQuery(sql);
                }
                catch (Exception error)
                {
                    if (!(error is System.Data.SqlClient.SqlException))
                    {
                        _nlogger.Error(error.Message);
                    }
                    MessageBoxEx.Show(error.Message + "\n\n" + sql, "iMerge-TransferData",
                        MessageBoxButtons.OK, MessageBoxIcon.Error, properties, duplicateID, mergeToID, CompanyMergeState.None);
                    throw (error);
                }
            }

            // Activity rows now owned by the survivor that still name the duplicate in OTHER_ID
            // get their own ID there, which is the survivor. This must follow the Activity ID
            // update in the list so that moved rows are included.
            sql = string.Format("UPDATE Activity set OTHER_ID = ID where ID = '{0}' and OTHER_ID = '{1}'", safeMergeToID, safeDuplicateID);
            try
            {
                SQL.SQLNonQuery(sql);
            }
            catch (Exception error)
            {
                if (!(error is System.Data.SqlClient.SqlException))
                {
                    _nlogger.Error(error.Message);
                }
                MessageBoxEx.Show(error.Message + "\n\n" + sql, "iMerge-TransferData",
                    MessageBoxButtons.OK, MessageBoxIcon.Error, properties, duplicateID, mergeToID, CompanyMergeState.None);
                throw (error);
            }

            // Same fix for SOLICITOR_ID on the survivor's Activity rows, again relying on the
            // earlier Activity ID update.
            sql = string.Format("UPDATE Activity set SOLICITOR_ID = ID where ID = '{0}' and SOLICITOR_ID = '{1}'", safeMergeToID, safeDuplicateID);
            try
            {
                SQL.SQLNonQuery(sql);
            }
            catch (Exception error)
            {
                if (!(error is System.Data.SqlClient.SqlException))
                {
                    _nlogger.Error(error.Message);
                }
                MessageBoxEx.Show(error.Message + "\n\n" + sql, "iMerge-TransferData",
                    MessageBoxButtons.OK, MessageBoxIcon.Error, properties, duplicateID, mergeToID, CompanyMergeState.None);
                throw (error);
            }
            // The CO_ID transfer above has already turned a survivor's CO_ID that named the
            // duplicate into the survivor's own ID. This statement blanks it with a single space.
            sql = string.Format("UPDATE Name Set CO_ID = ' ' WHERE ID = '{0}' and CO_ID IN ('{0}', '{1}')", safeMergeToID, safeDuplicateID);
            try
            {
                SQL.SQLNonQuery(sql);
            }
            catch (Exception error)
            {
                if (!(error is System.Data.SqlClient.SqlException))
                {
                    _nlogger.Error(error.Message);
                }
                MessageBoxEx.Show(error.Message + "\n\n" + sql, "iMerge-TransferData",
                    MessageBoxButtons.OK, MessageBoxIcon.Error, properties, duplicateID, mergeToID, CompanyMergeState.None);
                throw (error);
            }
        }
        #endregion
    }
}
