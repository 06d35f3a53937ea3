/*
 * Checks whether duplicateId is an ancestor of mergeToId in the CO_ID chain of dbo.Name. The SQL
 * walks upward from mergeToId for at most 10 steps and returns a row only when some parent equals
 * duplicateId.
 */
using System.Data.SqlClient;

namespace iMerge.Validations
{
    public abstract class CompanyMerge
    {
        /// <summary>
        /// This will check if @DuplicateID is the parent
        /// </summary>
        /// <param name="duplicateId"></param>
        /// <param name="mergeToId"></param>
        /// <returns>True if merge is valid</returns>
        public static bool ValidateParentChildMerging(string duplicateId, string mergeToId)
        {
            var parameters = new[]
            {
                new SqlParameter("@DuplicateID", duplicateId) {SqlDbType = System.Data.SqlDbType.VarChar, Size = 10},
                new SqlParameter("@MergeToID", mergeToId) {SqlDbType = System.Data.SqlDbType.VarChar, Size = 10}
            };

            // This will check if @DuplicateID is the parent
            var sql = SQL.SQLQuery(
               "DECLARE @ParentID varchar(10), @MAX_RECURSION int\r\n SELECT @ParentID=@MergeToID, @MAX_RECURSION=10\r\n\r\nWHILE ISNULL(@ParentID,'')<>'' AND @MAX_RECURSION>0\r\nBEGIN\r\nSELECT @MAX_RECURSION=@MAX_RECURSION-1\r\nSELECT @ParentID=CO_ID FROM dbo.Name WHERE ID=@ParentID\r\n\r\n-- Return 1 if the @MergeToID has a parent (CO_ID) that matches @DuplicateID because:\r\n-- The Duplicate ID is the Company Record for the Merge To ID therefore this merge can not be completed.\r\nIF ISNULL(@ParentID,'')=@DuplicateID\r\nBEGIN\r\n SELECT 1\r\n RETURN\r\nEND\r\n\r\nEND\r\n",
               parameters
           );

            // An empty result means no match within 10 steps. Note that when an ID has no Name
            // row, the SELECT assignment leaves @ParentID unchanged, so the loop simply runs until
            // the step limit.
            if (sql == null || sql.Rows == null || sql.Rows.Count == 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
