/*
 * Classifies a proposed merge using the company flag of each record and the number of records
 * rostered under duplicateId. It reads Member_Types.COMPANY_RECORD for both IDs and counts Name
 * rows whose CO_ID is duplicateId. The rules are then tested in a fixed priority order.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace iMerge.Validations
{
    public static class CompanyMergeValidation
    {
        public static Enums.CompanyMergeState CompanyMergeState(string duplicateId, string mergeToId)
        {
            var sql =
                "SELECT n.ID, CONVERT(INT,mt.COMPANY_RECORD) AS COMPANY FROM Name n JOIN Member_Types mt ON n.MEMBER_TYPE = mt.MEMBER_TYPE WHERE n.ID = @DuplicateID OR ID = @MergeToID";

            var parameters = new[]
            {
                new SqlParameter("@DuplicateID", duplicateId) {SqlDbType = System.Data.SqlDbType.VarChar, Size = 10},
                new SqlParameter("@MergeToID", mergeToId) {SqlDbType = System.Data.SqlDbType.VarChar, Size = 10}
            };

            var result = SQL.SQLQuery(sql, parameters);

            // FirstOrDefault yields 0 when an ID has no row, so a missing record is treated as
            // non-company.
            var duplicateCompanyState = result.AsEnumerable().Where(t => t.Field<string>("ID") == duplicateId).Select(t => t.Field<int>("COMPANY")).FirstOrDefault();
            var mergeToCompany = result.AsEnumerable().Where(t => t.Field<string>("ID") == mergeToId).Select(t => t.Field<int>("COMPANY")).FirstOrDefault();

            var rosteredParameters = new[]
            {
                new SqlParameter("@DuplicateID", duplicateId ?? string.Empty) {SqlDbType = System.Data.SqlDbType.VarChar, Size = 10}
            };
            var rostered = SQL.SQLQuery("SELECT COUNT(CO_ID) FROM Name WHERE CO_ID = @DuplicateID", rosteredParameters);
            // COUNT normally returns a single row; the guard falls back to 0 when no result comes
            // back.
            var rosteredCount = rostered != null && rostered.Rows.Count > 0 ? Convert.ToInt32(rostered.Rows[0][0]) : 0;

            // This rule is tested before CoToNonCo. A company with, say, 3 rostered members
            // merging into a non-company returns RosteredCoToNonCo.
            if (rosteredCount > 0 && mergeToCompany == 0)
                return Enums.CompanyMergeState.RosteredCoToNonCo;

            if (duplicateCompanyState == 1 && mergeToCompany == 0)
                return Enums.CompanyMergeState.CoToNonCo;

            if (duplicateCompanyState == 0 && mergeToCompany == 1)
                return Enums.CompanyMergeState.NonCoToCo;

            // Reached when both flags are equal and no roster conflict applies, for example two
            // company records merging.
            return Enums.CompanyMergeState.ValidMerge;
        }
    }
}
