/*
 * Looks up both IDs in the DESCRIPTION and SUBSTITUTE columns of zenlelix_iMerge_DuplicateFinder.
 * An ID counts as flagged if it appears in either column of any row, even without the other ID in
 * the same row.
 */
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace iMerge.Validations
{
    public static class KnownNonDuplicateValidation
    {
        /// <returns>Returns which of the two IDs is recorded as a known non-duplicate, or ValidDuplicates if neither is.</returns>
        public static Enums.IdDuplicateState AreKnownNonDuplicates(string duplicateId, string mergeToId)
        {
            var sql = "SELECT DESCRIPTION, SUBSTITUTE FROM zenlelix_iMerge_DuplicateFinder WHERE (DESCRIPTION = @DuplicateID OR DESCRIPTION = @MergeToID) OR (SUBSTITUTE = @DuplicateID OR SUBSTITUTE = @MergeToID)";

            var parameters = new[]
            {
                new SqlParameter("@DuplicateID", duplicateId) {SqlDbType = System.Data.SqlDbType.VarChar, Size = 10},
                new SqlParameter("@MergeToID", mergeToId) {SqlDbType = System.Data.SqlDbType.VarChar, Size = 10}
            };

            var result = SQL.SQLQuery(sql, parameters);

            // Each of the four lookups yields the matching ID, or null when no row has it in that
            // column.
            var isDuplicateFontId = result.AsEnumerable().Where(t => t.Field<string>("DESCRIPTION") == duplicateId)
                .Select(t => t.Field<string>("DESCRIPTION")).FirstOrDefault();

            var isSubDuplicateFontId = result.AsEnumerable().Where(t => t.Field<string>("SUBSTITUTE") == duplicateId)
                .Select(t => t.Field<string>("SUBSTITUTE")).FirstOrDefault();

            var isDuplicateBackId = result.AsEnumerable().Where(t => t.Field<string>("DESCRIPTION") == mergeToId)
                .Select(t => t.Field<string>("DESCRIPTION")).FirstOrDefault();

            var isSubDuplicateBackId = result.AsEnumerable().Where(t => t.Field<string>("SUBSTITUTE") == mergeToId)
                .Select(t => t.Field<string>("SUBSTITUTE")).FirstOrDefault();

            // duplicateId is tested first, so when both IDs are flagged the result is
            // DuplicateIdNonDupe. Example: a row with only mergeToId in DESCRIPTION gives
            // MergeIdNonDupe.
            if (!string.IsNullOrEmpty(isDuplicateFontId) || !string.IsNullOrEmpty(isSubDuplicateFontId))
                return Enums.IdDuplicateState.DuplicateIdNonDupe;

            if (!string.IsNullOrEmpty(isDuplicateBackId) || !string.IsNullOrEmpty(isSubDuplicateBackId))
                return Enums.IdDuplicateState.MergeIdNonDupe;

            return Enums.IdDuplicateState.ValidDuplicates;
        }
    }
}
