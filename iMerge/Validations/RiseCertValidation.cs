using iMerge.Enums;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;

namespace iMerge.Validations
{
    /// <summary>
    /// Checks run before a merge that concern certification program registrations, plus the version
    /// gate that decides whether those checks apply.
    /// </summary>
    public static class RiseCertValidation
    {
        /// <summary>
        /// Check if duplicate and parent are members of same cert program
        /// </summary>
        /// <param name="duplicateId"></param>
        /// <param name="mergeToId"></param>
        /// <returns></returns>
        public static RiseCertMergeState AreMembersRegisteredToSameCert(string duplicateId, string mergeToId)
        {
            //Get Contact Key
            string tempQuery = string.Format("SELECT ContactKey FROM ContactMain WHERE SyncContactID = '{0}'", Escape(duplicateId));
            // A missing contact makes this key null, and the later new Guid(...) call then throws
            // instead of returning a state.
            string dupeContactKey = SQL.SQLScalarQuery(tempQuery);

            tempQuery = string.Format("SELECT ContactKey FROM ContactMain WHERE SyncContactID = '{0}'", Escape(mergeToId));
            string mergeToContactKey = SQL.SQLScalarQuery(tempQuery);
            // A record with no contact row holds no registrations, so nothing can be shared.
            if (string.IsNullOrEmpty(dupeContactKey) || string.IsNullOrEmpty(mergeToContactKey))
                return RiseCertMergeState.ValidMerge;

            //Check if there are any registered cert programs
            string query = "SELECT ContactKey, CertificationProgramKey FROM CertificationProgramRegistration WHERE ContactKey = @DuplicateIDContactKey OR ContactKey = @MergeToIDContactKey";
            var parameters = new[]
            {
                new SqlParameter("@DuplicateIDContactKey", dupeContactKey) { SqlDbType = SqlDbType.VarChar },
                new SqlParameter("@MergeToIDContactKey", mergeToContactKey) { SqlDbType = SqlDbType.VarChar }
            };

            // One query fetches the registrations of both contacts; the rows are split by
            // ContactKey below.
            var table = SQL.SQLQuery(query, parameters);

            //List all of the cerificate program keys for each duplicate and parent record
            var dupeCertificateKeys = table.AsEnumerable().Where(t => t.Field<Guid>("ContactKey") == new Guid(dupeContactKey))
                .Select(t => t.Field<Guid>("CertificationProgramKey")).ToList();

            // When both IDs resolve to the same contact, every key appears in both lists, so the
            // result is always DuplicatedCerts.
            var mergeToCertificateKeys = table.AsEnumerable().Where(t => t.Field<Guid>("ContactKey") == new Guid(mergeToContactKey))
                .Select(t => t.Field<Guid>("CertificationProgramKey")).ToList();

            // Any shared program key blocks the merge. With no registrations on either side, both
            // lists are empty and the merge is valid.
            foreach (var dupeCert in dupeCertificateKeys)
            {
                foreach (var mergeToCert in mergeToCertificateKeys)
                {
                    if (dupeCert == mergeToCert)
                        //Return that there is a duplicate certification from both records
                        return RiseCertMergeState.DuplicatedCerts;
                }
            }

            return RiseCertMergeState.ValidMerge;
        }

        /// <summary>
        /// Check to see if imis version is at least v20.1
        /// </summary>
        /// <returns></returns>
        public static bool GetImisVersionForRiseCertMerge()
        {
            // Compares the version's numbers, so "20.1.15" counts as 20.1 in any culture; a version
            // that is not numbers and dots counts as older.
            Version version;
            if (!Version.TryParse(iMergeInitialize.GetIMISVersion(true), out version) || version < new Version(20, 1))
                return false;

            return true;
        }

        private static string Escape(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
