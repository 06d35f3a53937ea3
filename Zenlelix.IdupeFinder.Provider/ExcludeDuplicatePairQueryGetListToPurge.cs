/*
 * Lists ignore pairs in which a contact is missing from dbo.Name, detected by a left join giving
 * NULL. With IncludeStatusD it also lists pairs where either contact has STATUS 'D'.
 */
using System.Data;
using System.Data.SqlClient;
using Zenlelix.Domain.Data;

namespace Zenlelix.IdupeFinder.Provider
{
    internal class ExcludeDuplicatePairQueryGetListToPurge : IDbQuery
    {
        private const string _commandText = @"
 SELECT d.SUBSTITUTE AS ContactId, d.[DESCRIPTION] AS ReciprocalContactId
   FROM zenlelix_iMerge_DuplicateFinder d
   LEFT JOIN dbo.Name n1 ON n1.ID=d.SUBSTITUTE
   LEFT JOIN dbo.Name n2 ON n2.ID=d.[DESCRIPTION]
  WHERE d.TABLE_NAME='CSICONFIG/IDUPEFINDER/IGNLST'
";

        public bool IncludeStatusD { get; set; }

        public IDbCommand Command
        {
            get
            {
                // The chosen condition follows the base WHERE, so it has to begin with AND.
                var commandText = string.Format(@"{0}{1}", _commandText,
                    IncludeStatusD
                        ? @"
    AND (n1.ID IS NULL OR n2.ID IS NULL OR n1.STATUS='D' OR n2.STATUS='D')
"
                        : @"
    AND (n1.ID IS NULL OR n2.ID IS NULL)
");
                return new SqlCommand { CommandText = commandText };
            }
        }
    }
}
