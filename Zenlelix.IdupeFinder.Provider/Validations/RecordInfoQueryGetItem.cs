/*
 * Builds the parameterized command that fetches one contact's names, company and member type code,
 * along with that type's description.
 */
using System.Data;
using System.Data.SqlClient;
using Zenlelix.Domain.Data;

namespace Zenlelix.IdupeFinder.Provider.Validations
{
    internal class RecordInfoQueryGetItem: IDbQuery
    {
        #region RecordInfoQueryGetItemMembers

        /// <summary>
        /// The LEFT JOIN keeps contacts whose member type has no entry in Member_Types; for them,
        /// CustomerType comes back as an empty string.
        /// </summary>
        private const string _commandText = @"
 SELECT n.ID AS ContactId
      , n.FULL_NAME AS FullName
      , n.LAST_FIRST AS LastFirst
      , n.COMPANY AS InstituteName
      , n.MEMBER_TYPE AS CustomerTypeCode
      , ISNULL(t.DESCRIPTION,'') AS CustomerType
   FROM dbo.Name n
   LEFT JOIN  dbo.Member_Types t ON t.MEMBER_TYPE=n.MEMBER_TYPE
  WHERE n.ID=@ID
";
        public string ContactId { get; set; }
    
    
        public IDbCommand Command
        {
            get
            {
                var dbCommand = new SqlCommand
                {
                    CommandText = _commandText,
                };

                // The ID is sent as varchar of length 10.
                dbCommand.Parameters.Add("@ID", SqlDbType.VarChar, 10).Value = ContactId;
                return dbCommand;
            }
        }
        
        #endregion
    }
}
