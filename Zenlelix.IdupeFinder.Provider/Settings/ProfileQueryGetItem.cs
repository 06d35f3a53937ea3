/*
 * Builds the command that reassembles one profile from its key/value rows in the configuration
 * table. The rows are split into setting name and profile number, filtered to the requested
 * number, and joined back into a single row. That row's columns match what ProfileMapperGetItem
 * reads.
 */
using System.Data;
using System.Data.SqlClient;
using Zenlelix.Domain.Data;

namespace Zenlelix.IdupeFinder.Provider.Settings
{
    internal class ProfileQueryGetItem: IDbQuery
    {
        #region ProfileQueryGetItem Members

        /// <summary>
        /// Each CODE is split at its slash, which the LIKE filters guarantee: 'PROFILE/5' gives
        /// SequenceNumber 5 and CODE 'PROFILE'. The part after the slash must therefore be numeric
        /// for the int cast to succeed. Each setting is then attached by an inner self-join on the
        /// number, so a profile missing any of its six rows returns no row and the mapper gives
        /// null. The upper-case codes in the joins match what ProfileQueryAdd writes. The temporary
        /// table is dropped at the end of the batch.
        /// </summary>
        private const string _commandText = @"
 SELECT *
  INTO #Profiles
  FROM (
         SELECT SequenceNumber=CAST(SUBSTRING(CODE,CHARINDEX('/',CODE)+1,LEN(CODE)) AS int)
              , CODE=SUBSTRING(CODE,1,CHARINDEX('/',CODE)-1), [DESCRIPTION]
           FROM zenlelix_iMerge_DuplicateFinder WITH (NOLOCK)
          WHERE TABLE_NAME='CSICONFIG/IDUPEFINDER'
            AND (
                    CODE LIKE 'Profile/%'
                 OR CODE LIKE 'FindListMaximum/%'
                 OR CODE LIKE 'FindListFields/%'
                 OR CODE LIKE 'DuplicateRecordCheckFormula/%'
                 OR CODE LIKE 'DuplicateRecordFilterFormula/%'
                 OR CODE LIKE 'CheckForForeignCharacters/%'
                )
        ) t
 WHERE t.SequenceNumber = @SequenceNumber

SELECT DISTINCT p.SequenceNumber,
	   p.[DESCRIPTION] AS [Profile],
	   CAST(pListMax.[DESCRIPTION] AS INT) AS [FindListMaximum],
	   pListFields.[DESCRIPTION] AS [FindListFields],
	   pDupRecordCheckFormula.[DESCRIPTION] AS [DuplicateRecordCheckFormula],
	   pDupRecordFilterFormula.[DESCRIPTION] AS [DuplicateRecordFilterFormula],
	   pCheckForeignChar.[DESCRIPTION] AS [CheckForForeignCharacters]
FROM #Profiles p
INNER JOIN #Profiles pListMax
        ON pListMax.CODE = 'FINDLISTMAXIMUM'
       AND pListMax.SequenceNumber = p.SequenceNumber
INNER JOIN #Profiles pListFields
        ON pListFields.CODE = 'FINDLISTFIELDS'
       AND pListFields.SequenceNumber = p.SequenceNumber
INNER JOIN #Profiles pDupRecordCheckFormula
        ON pDupRecordCheckFormula.CODE = 'DUPLICATERECORDCHECKFORMULA'
       AND pDupRecordCheckFormula.SequenceNumber = p.SequenceNumber
INNER JOIN #Profiles pDupRecordFilterFormula
        ON pDupRecordFilterFormula.CODE = 'DUPLICATERECORDFILTERFORMULA'
       AND pDupRecordFilterFormula.SequenceNumber = p.SequenceNumber
INNER JOIN #Profiles pCheckForeignChar
        ON pCheckForeignChar.CODE = 'CHECKFORFOREIGNCHARACTERS'
       AND pCheckForeignChar.SequenceNumber = p.SequenceNumber
WHERE p.Code = 'PROFILE'

DROP TABLE #Profiles
";
        public int SequenceNumber { get; set; }
        public IDbCommand Command
        {
            get
            {
                var dbCommand = new SqlCommand
                {
                    CommandText = _commandText,
                };
                
                // The number is compared with the parsed suffix as an int, so 'PROFILE/05' would
                // also match 5.
                dbCommand.Parameters.Add("@SequenceNumber", SqlDbType.Int).Value = SequenceNumber;
                return dbCommand;
            }
        }
        #endregion
    }
}
