/*
 * Deletes ignore pairs whose contact no longer exists in dbo.Name and, with IncludeStatusD, also
 * those where either contact has STATUS 'D'.
 */
using System.Data;
using System.Data.SqlClient;
using Zenlelix.Domain.Data;
using Zenlelix.IdupeFinder.Domain;

namespace Zenlelix.IdupeFinder.Provider
{
    internal class ExcludeDuplicatePairQueryPurge : IDbQuery
    {
        private const string _commandText = @"
 DELETE d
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
                // These conditions match GetListToPurge's, which keeps its preview equal to what
                // is deleted.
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
