/*
 * Builds the SQL script that finds groups of Name records sharing a computed match key. The text
 * is formatted twice: reading _commandText fills the fixed column names, then Command fills the
 * remaining slots from the settings (row limit, output fields, key formula, joins, filter, order
 * and the foreign-character flag). The script stores key and ID in a temporary table and keeps
 * only keys with more than one ID. It then drops pairs on the ignore list and returns the
 * remaining records ordered by key and rank.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text.RegularExpressions;
using Zenlelix.Domain.Data;
using Zenlelix.IdupeFinder.Domain;
using Zenlelix.IdupeFinder.Domain.Extensions;

namespace Zenlelix.IdupeFinder.Provider
{
    internal class DuplicateQuery : IDbQuery
    {
        /// <summary>
        /// DupMatchKey, DupMatchRank, DupPriorityDate and DupPriorityDateField must be set before
        /// this is read, because they are substituted here; doubled braces survive as the slots
        /// Command fills. After ignore-list pairs leave #ID, keys with one ID left and then keys
        /// with none are deleted, so every returned key still has two or more records.
        /// </summary>
        private string _commandText
        {
            get
            {
                // A key's rank is the largest ROW_NUMBER among its records under the chosen order,
                // so a TOP limit keeps the keys with the smallest such rank. The conversion branch
                // runs only when the flag is 'Y' and that dbo function exists.
                return string.Format
                (@"
-- Find duplicate match key and name record(s)
    CREATE TABLE #ID (
        {0} varchar(255) COLLATE SQL_Latin1_General_CP1_CI_AS, 
        ID varchar(10) COLLATE SQL_Latin1_General_CP1_CI_AS, 
        {1} bigint)

    IF {{7}} = 'Y' AND EXISTS (
      SELECT *
      FROM   sys.objects
      WHERE  object_id = OBJECT_ID(N'[dbo].[fn_asi_convert_foreign_string]')
         AND type IN ( N'FN', N'IF', N'TF', N'FS', N'FT' ))
     BEGIN
          INSERT INTO #ID
          SELECT {0}=[dbo].[fn_asi_convert_foreign_string]({{2}}),Name.ID,{1}=ROW_NUMBER()OVER(ORDER BY {{6}})
            FROM Name{{4}}
           WHERE [dbo].[fn_asi_convert_foreign_string]({{2}})>' '{{5}}
           GROUP BY [dbo].[fn_asi_convert_foreign_string]({{2}}),Name.ID
     END
   ELSE
     BEGIN
         INSERT INTO #ID
         SELECT {0}={{2}},Name.ID,{1}=ROW_NUMBER()OVER(ORDER BY {{6}})
           FROM Name{{4}}
          WHERE {{2}}>' '{{5}}
          GROUP BY {{2}},Name.ID
    END

-- Filter duplicate match key
 SELECT {0},{1}=MAX({1})
   INTO #DUP_MATCH_KEY
   FROM #ID
  GROUP BY {0}
 HAVING COUNT(*)>1

-- Filter name record(s)
 DELETE i
   FROM #ID i
   LEFT JOIN #DUP_MATCH_KEY d ON d.{0}=i.{0}
  WHERE d.{0} IS NULL

-- Find known non-duplicate(s)
 SELECT n1.{0} AS {0}_1
      , n1.ID AS ID_1
      , n2.{0} AS {0}_2
      , n2.ID AS ID_2
   INTO #DUP_MATCH_KEY_INVALID
   FROM #ID n1
   JOIN zenlelix_iMerge_DuplicateFinder gt ON gt.TABLE_NAME='CSICONFIG/IDUPEFINDER/IGNLST'
    AND gt.SUBSTITUTE=n1.ID
   JOIN #ID n2 ON n2.{0}=n1.{0}
    AND n2.ID=gt.[DESCRIPTION]

-- Remove known non-duplicate(s) - 1st part
 DELETE d
   FROM #ID d
   JOIN #DUP_MATCH_KEY_INVALID i ON i.{0}_1=d.{0}
    AND i.ID_1=d.ID

-- Remove known non-duplicate(s) - 2nd part
 DELETE d
   FROM #ID d
   JOIN #DUP_MATCH_KEY_INVALID i ON i.{0}_2=d.{0}
    AND i.ID_2=d.ID

-- Remove singleton duplicate(s)
 DELETE #DUP_MATCH_KEY
  WHERE {0} IN (
         SELECT {0}
           FROM #ID
          GROUP BY {0}
         HAVING COUNT(*)=1
        )

-- Remove invalid duplicate(s)
 DELETE d
   FROM #DUP_MATCH_KEY d
   LEFT JOIN #ID i ON i.{0}=d.{0}
  WHERE i.ID IS NULL

-- Find duplicate(s)
 SELECT t.{0},{2}={3},{{1}}
   FROM #ID t
   JOIN Name ON Name.ID=t.ID{{3}}
  WHERE t.{0} IN (
         SELECT {{0}}{0}
           FROM #DUP_MATCH_KEY
          ORDER BY {1}
        )
  ORDER BY t.{0},t.{1}

-- Clean up
DROP TABLE #DUP_MATCH_KEY_INVALID
DROP TABLE #DUP_MATCH_KEY
DROP TABLE #ID
", DupMatchKey, DupMatchRank, DupPriorityDate, DupPriorityDateField);
            }
        }

        public ISettings Parameters { get; set; }

        public string DupMatchKey { get; set; }

        public string DupMatchRank { get; set; }

        public string DupPriorityDate { get; set; }

        public string DupPriorityDateField { get; set; }

        public IDbCommand Command
        {
            get
            {
                // A FindListMaximum of 10 gives 'TOP 10 '; zero or less means no limit.
                var topExpression = Parameters.FindListMaximum > 0 ? string.Format("TOP {0} ", Parameters.FindListMaximum) : string.Empty;
                var findListFields = Parameters.FindListFields.Trim();
                // These two are trimmed with no null fallback, so FindListFields and
                // DuplicateRecordCheckFormula must be set.
                var duplicateRecordCheckFormula = Parameters.DuplicateRecordCheckFormula.Trim();
                var duplicateRecordFilterFormula = (Parameters.DuplicateRecordFilterFormula ?? string.Empty).Trim();
                var duplicateRecordOrderbyFormula = (Parameters.DuplicateRecordOrderbyFormula ?? string.Empty).Trim();
                var checkForForeignCharacters = Parameters.CheckForForeignCharacters;
                var regex = new Regex(@"([^a-z]Name.ID[^a-z])", RegexOptions.IgnoreCase);
                // Commas are added around the list so Name.ID also matches at its start or end;
                // 'Name.FULL_NAME' gains ',Name.ID', so the ID is always an output column.
                if (!regex.Match(string.Format(@",{0},", findListFields)).Success)
                {
                    findListFields += ",Name.ID";
                }
                // Tables in the output list are joined in the final select; tables in the check,
                // filter and order formulas are joined where #ID is filled.
                var findListJoinListTables = GetJoinListTables(findListFields);
                var duplicateRecordListJoinListTables = GetJoinListTables(duplicateRecordCheckFormula + ";" + duplicateRecordFilterFormula + ";" + duplicateRecordOrderbyFormula);
                if (!string.IsNullOrEmpty(duplicateRecordFilterFormula))
                {
                    // A filter such as Name.STATUS='A' is added to the WHERE as a new AND line,
                    // while one already starting with 'AND ' only gets a leading space.
                    duplicateRecordFilterFormula = duplicateRecordFilterFormula.StartsWith("AND ", StringComparison.CurrentCultureIgnoreCase) ? " " + duplicateRecordFilterFormula : string.Format(@"
            AND {0}", duplicateRecordFilterFormula);
                }

                if (string.IsNullOrEmpty(duplicateRecordOrderbyFormula))
                {
                    // The default pads the ID so text IDs sort numerically: '42' becomes
                    // '0000000042'.
                    duplicateRecordOrderbyFormula = "RIGHT('000000000' + Name.ID,10)";
                }

                findListFields = GetFindListFields(findListFields);

                // Slot 7 receives the parameter name, not its value, so the flag reaches the IF as
                // a SQL parameter.
                var commandText = string.Format(_commandText, topExpression, findListFields, duplicateRecordCheckFormula,
                    findListJoinListTables, duplicateRecordListJoinListTables, duplicateRecordFilterFormula,
                    duplicateRecordOrderbyFormula, "@CheckForForeignCharacters");
                if (string.IsNullOrEmpty(topExpression))
                {
                    // Without TOP, SQL Server rejects ORDER BY inside the IN subquery, so that
                    // line is cut; this search text must match the script's spacing and line break
                    // exactly.
                    commandText = commandText.Replace(string.Format(@"
          ORDER BY {0}", DupMatchRank), string.Empty);
                }

                var command = new SqlCommand { CommandText = commandText };
                // A null flag is sent as an empty string, which is not 'Y' and so takes the
                // plain-key branch.
                command.Parameters.AddWithValue("@CheckForForeignCharacters", checkForForeignCharacters ?? string.Empty);
                return command;
            }
        }

        /// <summary>
        /// Collects each distinct table prefix of a Table.Column token, skipping Name and dbo
        /// case-insensitively, and returns one JOIN on ID per table. For example,
        /// 'Name.LAST_NAME;Activity.UF_1;activity.UF_2' gives a single JOIN Activity ON
        /// Activity.ID=Name.ID, and text naming no other table gives an empty string.
        /// </summary>
        internal static string GetJoinListTables(string text)
        {
            var list = new List<string>();
            var regex = new Regex(@"([a-z_0-9])+(\.)([a-z_0-9])+", RegexOptions.IgnoreCase);
            for (var match = regex.Match(string.Format(@",{0},", text)); match.Success; match = match.NextMatch())
            {
                var s = match.Value.Split(new[] { '.' })[0];
                if (!s.Equals("Name", StringComparison.CurrentCultureIgnoreCase) &&
                    !s.Equals("dbo", StringComparison.CurrentCultureIgnoreCase) &&
                    !list.Contains(s, StringComparer.CurrentCultureIgnoreCase))
                {
                    list.Add(s);
                }
            }

            return list.Aggregate(string.Empty, (current, table) => current + string.Format("\r\n   JOIN {0} ON {0}.ID=Name.ID", table));
        }

        /// <summary>
        /// Rewrites the list as comma-joined 'Table.Column AS [Caption]' entries. Captions are
        /// title-cased except ID and the match-key column. A column name used twice gets its table
        /// appended: LAST_NAME in Name and Name_Address gives captions ending '(Name)' and
        /// '(Name_Address)'.
        /// </summary>
        private string GetFindListFields(string findListFields)
        {
            var fieldList = new List<CField>();

            foreach (var item in findListFields.Split(new[] { ',' }).Select(s => s.Trim()).ToList())
            {
                var list = item.Split(new[] { '.' }).Select(s => s.Trim()).ToList();
                if (list.Count != 2)
                {
                    // An entry without exactly one dot aborts the whole command.
                    throw new Exception(string.Format("Invalid table name or column name for: {0}", item));
                }

                var field = new CField { Table = list[0], Column = list[1] };
                fieldList.Add(field);
            }

            var result = string.Empty;
            foreach (var item in fieldList)
            {
                if (!string.IsNullOrEmpty(result))
                {
                    result += string.Format(",{0}.{1}", item.Table, item.Column);
                }
                else
                {
                    result = string.Format("{0}.{1}", item.Table, item.Column);
                }

                var columnCaption = item.Column;
                if (!columnCaption.Equals("ID", StringComparison.CurrentCultureIgnoreCase) &&
                    !columnCaption.Equals(DupMatchKey, StringComparison.CurrentCultureIgnoreCase))
                {
                    columnCaption = columnCaption.ToTitleCase(true);
                }

                if (fieldList.Count(p => p.Column.Equals(item.Column, StringComparison.CurrentCultureIgnoreCase)) > 1)
                {
                    columnCaption = string.Format("{0} ({1})", columnCaption, item.Table);
                }

                result += string.Format(" AS [{0}]", columnCaption);
            }

            return result;
        }
    }
}
