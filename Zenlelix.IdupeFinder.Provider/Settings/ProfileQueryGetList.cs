/*
 * Supplies the SQL that lists the saved profiles. Each setting is stored as a separate row whose
 * code is a setting name, a slash and a sequence number. The query splits each code, then joins
 * the rows that share a sequence number. Each profile thus comes back as one row holding all its
 * settings.
 */
using Zenlelix.Domain.Data;
using System.Data;
using System.Data.SqlClient;

namespace Zenlelix.IdupeFinder.Provider.Settings
{
    internal class ProfileQueryGetList : IDbQuery
    {
        public IDbCommand Command => new SqlCommand
        {
            CommandText = _commandText
        };

        #region Constants & Fields

        /// <summary>
        /// Codes are split at the first slash; for example, 'Profile/3' gives CODE 'Profile' and
        /// SequenceNumber 3. The inner joins drop any profile that lacks one of its five setting
        /// rows. A suffix that is not an integer, or a FindListMaximum text that is not numeric,
        /// makes the whole query fail with a conversion error.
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

        #endregion Constants & Fields
    }
}
