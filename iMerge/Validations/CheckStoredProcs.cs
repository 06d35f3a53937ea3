/*
 * Reports whether the three iMerge stored procedures exist and whether their recorded versions in
 * System_Params match the exact versions DbScriptsQueries installs. CheckSp runs both checks every
 * time and returns true only when both pass. Each check loads its rows through the SQL helper and
 * picks each procedure's value out of the result by name.
 */
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace iMerge.Validations
{
    public class CheckStoredProcs
    {
        public bool CheckSp(string connectionString, string username, string versionMajor)
        {
            var result = CheckSpExists(connectionString, username, versionMajor);
            var checkVersions = CheckSpVersions(connectionString, username, versionMajor);
            if (result && checkVersions)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        private bool CheckSpExists(string connectionString, string username, string versionMajor)
        {
            // A procedure missing from sys.procedures yields null from FirstOrDefault, which the
            // check below treats as missing.
            var sp = SQL.SQLQuery(
                           "SELECT name FROM sys.procedures WHERE name in ('zenlelix_sp_iMerge_UpdateTrans','zenlelix_sp_MergeWebAccount','zenlelix_sp_iMerge_UpdateCommunications')",
                           null
                       ).AsEnumerable();
            var updateTrans = sp.Where(t => t.Field<string>("name") == "zenlelix_sp_iMerge_UpdateTrans").Select(t => t.Field<string>("name")).FirstOrDefault();
            var mergeWebAccount = sp.Where(t => t.Field<string>("name") == "zenlelix_sp_MergeWebAccount").Select(t => t.Field<string>("name")).FirstOrDefault();
            var updateCommunications = sp.Where(t => t.Field<string>("name") == "zenlelix_sp_iMerge_UpdateCommunications").Select(t => t.Field<string>("name")).FirstOrDefault();


            //Return false if any of these.
            if (string.IsNullOrEmpty(updateTrans)
            || string.IsNullOrEmpty(mergeWebAccount)
            || string.IsNullOrEmpty(updateCommunications))
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// In effect this returns true only when all three versions are present and equal to the
        /// literals below. These literals must stay in step with the SPVERSION constants in
        /// DbScriptsQueries, or every check fails.
        /// </summary>
        private bool CheckSpVersions(string connectionString, string username, string versionMajor)
        {
            var spVersions = SQL.SQLQuery(
                "SELECT ParameterName, ShortValue FROM System_Params WHERE ParameterName = 'ZENLELIX.iMerge.zenlelix_sp_iMerge_UpdateTrans' OR ParameterName = 'ZENLELIX.iMerge.zenlelix_sp_MergeWebAccount' OR ParameterName = 'ZENLELIX.iMerge.zenlelix_sp_iMerge_UpdateCommunications'",
                null
            ).AsEnumerable();

            // The parameter name is accepted with either the upper-case or the lower-case prefix.
            var updateTrans = spVersions.Where(t => t.Field<string>("ParameterName") == "ZENLELIX.iMerge.zenlelix_sp_iMerge_UpdateTrans" || t.Field<string>("ParameterName") == "zenlelix.iMerge.zenlelix_sp_iMerge_UpdateTrans").Select(t => t.Field<string>("ShortValue")).FirstOrDefault();
            var mergeWebAccount = spVersions.Where(t => t.Field<string>("ParameterName") == "ZENLELIX.iMerge.zenlelix_sp_MergeWebAccount" || t.Field<string>("ParameterName") == "zenlelix.iMerge.zenlelix_sp_MergeWebAccount").Select(t => t.Field<string>("ShortValue")).FirstOrDefault();
            var updateCommunications = spVersions.Where(t => t.Field<string>("ParameterName") == "ZENLELIX.iMerge.zenlelix_sp_iMerge_UpdateCommunications" || t.Field<string>("ParameterName") == "zenlelix.iMerge.zenlelix_sp_iMerge_UpdateCommunications").Select(t => t.Field<string>("ShortValue")).FirstOrDefault();

            //Return false if the versions are not the same as specified.
            if (!string.IsNullOrEmpty(updateTrans)
                || !string.IsNullOrEmpty(mergeWebAccount)
                || !string.IsNullOrEmpty(updateCommunications))
            {
                if (updateTrans != "4.2.1.0"
                || mergeWebAccount != "4.1.23"
                || updateCommunications != "4.4.3.0")
                {
                    return false;
                }
            }

            //Return false if any of these.
            else if (string.IsNullOrEmpty(updateTrans)
                || string.IsNullOrEmpty(mergeWebAccount)
                || string.IsNullOrEmpty(updateCommunications))
            {
                return false;
            }
            return true;
        }
    }
}
