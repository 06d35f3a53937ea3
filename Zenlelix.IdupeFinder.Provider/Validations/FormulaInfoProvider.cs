/*
 * Validates the three user-entered profile fields before they are saved: the find list fields, the
 * duplicate check formula and the optional duplicate filter formula. Table.Column references are
 * pulled out of the text and looked up through the field info provider, which also decides whether
 * each table qualifies. The formulas are then parsed as one T-SQL expression or condition and
 * finally run against the database in a probe query. A failed check returns false and usually
 * writes its reason to message; empty text returns before any check without touching message.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.SqlServer.TransactSql.ScriptDom;
using Zenlelix.Domain.Data;
using Zenlelix.IdupeFinder.Domain;
using Zenlelix.IdupeFinder.Domain.Validations;

namespace Zenlelix.IdupeFinder.Provider.Validations
{
    public class FormulaInfoProvider: IFormulaInfoProvider
    {
        #region FormulaInfoProvider Members

        private readonly IDbProvider _dbProvider;
        private readonly IFieldInfoProvider _fieldInfoProvider;

        public FormulaInfoProvider(IDbProvider dbProvider, IFieldInfoProvider fieldInfoProvider)
        {
            _dbProvider = dbProvider;
            _fieldInfoProvider = fieldInfoProvider;
        }

        /// <summary>
        /// Runs three stages, each only if the previous one passed. A regex scan checks every
        /// Table.Column reference, a strict comma split requires each item to be exactly
        /// Table.Column and checks those, and finally at most one table may supply an ID column.
        /// </summary>
        public bool IsValidFindListFields(string text, ref string message)
        {
            if (string.IsNullOrEmpty(text))
                return false;

            var fields = ParseListFields(text);
            var result = ValidateListFields(fields, ref message);
                
            if (result)
            {
                // The strict split rejects items the regex scan lets through, such as a bare
                // 'LAST_NAME' or 'Name.Sub.ID'; ParseListFieldsBasic then sets the message and
                // returns null.
                fields = ParseListFieldsBasic(text, ref message);
                if (fields == null || !fields.Any())
                    return false;

                result = ValidateListFields(fields, ref message);
            }

            if (result)
            {
                // Runs only after the strict split succeeded on this same text, so the repeat of
                // that split inside ValidateListFieldsUniqueColumn returns a list, not null.
                result = ValidateListFieldsUniqueColumn(text, ref message);
            }
            
            return result;
        }
       
        public bool IsValidDuplicateRecordCheckFormula(string text, ref string message)
        {
            if (string.IsNullOrEmpty(text))
                return false;

            var fields = ParseListFields(text);
            if (!ValidateListFields(fields, ref message))
                return false;

            // The text is parsed as a general expression, not a condition, because the probe query
            // both selects it and groups by it.
            if (!IsSingleExpression(text, false))
            {
                message = "The Duplicate Record Check Formula must be a single expression.";
                return false;
            }

            try
            {
                var query = new FormulaInfoQueryDuplicateRecordCheckFormula
                {
                    DuplicateRecordCheckFormula = text
                };
                // Any server error raised by the probe query, such as an unknown column, is caught
                // below and its text becomes the message.
                _dbProvider.ExecuteNonQuery(query);
                return true;
            }
            catch(Exception exception)
            {
                message = string.Format("Could not validate Duplicate Record Check Formula.\n{0}", exception.Message);
                return false;
            }
        }

        public bool IsValidDuplicateRecordFilterFormula(string text, ref string message)
        {
            // The filter is optional, so empty text passes.
            if (string.IsNullOrEmpty(text))
                return true;

            var fields = ParseListFields(text);
            if (!ValidateListFields(fields, ref message))
                return false;

            // A leading 'AND ' is allowed because the probe query adds one itself when it is
            // absent. The prefix is stripped here so the rest parses as one boolean condition:
            // 'AND Name.STATUS = 1' is parsed as 'Name.STATUS = 1'.
            if (!IsSingleExpression(text.StartsWith("AND ", StringComparison.CurrentCultureIgnoreCase) ? text.Substring(4) : text, true))
            {
                message = "The Duplicate Record Filter Formula must be a single condition.";
                return false;
            }
            
            try
            {
                var query = new FormulaInfoQueryDuplicateRecordFilterFormula
                {
                    DuplicateRecordFilterFormula = text,
                };

                _dbProvider.ExecuteNonQuery(query);
                return true;
            }
            catch(Exception exception)
            {
                message = string.Format("Could not validate Duplicate Record Filter Formula.\n{0}", exception.Message);
                return false;
            }
        }

        #endregion

        #region Helpers

        /// <summary>
        /// A formula is pasted into the duplicate queries, so it must be one expression (or one
        /// condition) and nothing after it.
        /// </summary>
        private static bool IsSingleExpression(string text, bool condition)
        {
            IList<ParseError> errors;
            var parser = new TSql150Parser(true);
            using (var reader = new StringReader(text))
            {
                if (condition)
                    parser.ParseBooleanExpression(reader, out errors);
                else
                    parser.ParseExpression(reader, out errors);
            }
            // Only the error count matters; the parsed fragment is discarded.
            return errors.Count == 0;
        }

        /// <summary>
        /// Finds word.word tokens anywhere in the text, so it works on formulas as well as comma
        /// lists. 'dbo' prefixes are skipped, and repeats are dropped ignoring case:
        /// 'Name.LAST_NAME + name.last_name + Name.FIRST_NAME' gives two fields.
        /// </summary>
        private static List<IField> ParseListFields(string text)
        {
            var fields = new List<IField>();
            var regex = new Regex(@"([a-z_0-9])+(\.)([a-z_0-9])+", RegexOptions.IgnoreCase);
            for (var match = regex.Match(string.Format(",{0},", text)); match.Success; match = match.NextMatch())
            {
                var parts = match.Value.Split('.');
                var table = parts[0];
                var field = parts[1];

                if (table.Equals("dbo", StringComparison.CurrentCultureIgnoreCase))
                    continue;

                if (fields.FirstOrDefault(f => f.Table.Equals(table, StringComparison.CurrentCultureIgnoreCase) && f.Column.Equals(field, StringComparison.CurrentCultureIgnoreCase)) != null)
                    continue;

                fields.Add(new CField
                {
                    Table = table,
                    Column = field,
                });
            }

            return fields;
        }

        /// <summary>
        /// Splits strictly on commas and requires every trimmed item to contain exactly one dot.
        /// 'Name.ID, Name.LAST_NAME' gives two fields, while 'Name.ID, LAST_NAME' sets the message
        /// and returns null. Unlike ParseListFields, this keeps duplicates as written.
        /// </summary>
        private static List<IField> ParseListFieldsBasic(string text, ref string message)
        {
            var fields = new List<IField>();

            foreach (var item in text.Split(',').Select(s => s.Trim()).ToList())
            {
                var parts = item.Split('.').Select(s => s.Trim()).ToList();

                if (parts.Count != 2)
                {
                    message = string.Format("Invalid table name or column name for: {0}", item);
                    return null;
                }

                var field = new CField
                {
                    Table = parts[0],
                    Column = parts[1],
                };

                fields.Add(field);
            }

            return fields;
        }
        
        private bool ValidateListFields(List<IField> fields, ref string message)
        {
            if (!fields.Any())
            {
                message = "No field found in the list.";
                return false;
            }

            // Every field must be known to the field info provider. The first unknown field stops
            // the check and is named in the message.
            foreach (var field in fields)
            {
                var fi = _fieldInfoProvider.GetItem(field);
                if (fi == null)
                {
                    message = string.Format("The field \"{0}.{1}\" is not valid.", field.Table, field.Column);
                    return false;
                }
            }

            var missingIds  = new List<string>();
            // Tables are upper-cased and trimmed, so 'Name' and 'NAME ' are checked once. A table
            // passes only if it has an ID column and no SEQN column; a table lacking ID, or having
            // both, is collected.
            foreach (var table in fields.Select(f => f.Table.ToUpper().Trim()).Distinct().ToList())
            {
                var field = new CField { Table = table, Column = "ID" };
                var fi = _fieldInfoProvider.GetItem(field);
                if (fi != null)
                {
                    field = new CField { Table = table, Column = "SEQN" };
                    fi = _fieldInfoProvider.GetItem(field);
                    if (fi == null)
                        continue;
                }
                    
                missingIds.Add(table);
            }
            
            if (missingIds.Any())
            {
                // The collected tables are listed alphabetically, and the wording switches between
                // singular and plural by count: with NAME and ACTIVITY collected, the message
                // names 'tables (ACTIVITY, NAME)'.
                var tables = string.Join(", ", missingIds.OrderBy(s => s));
                message = string.Format("The Find List Fields or your Duplicate Record Check Formula contain {0} missing a field called ID or one of your tables is not a single instance table (one to one relationship with Name).{1}", missingIds.Count == 1 ? "a table that is" : "some tables that are", Environment.NewLine);
                message += string.Format("The {0} does not meet this criteria.{1}{1}", missingIds.Count == 1 ? string.Format("table ({0})", tables) : string.Format("tables ({0})", tables), Environment.NewLine);
                message += "Please see the iMerge User Guide for more information.";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Collects every table that supplies an ID column, from both parsers, and fails if more
        /// than one distinct upper-cased, trimmed table remains. 'Name.ID, Activity.ID' fails,
        /// listing ACTIVITY and NAME, while 'Name.ID, name.ID' passes. The method requires text
        /// that ParseListFieldsBasic accepts.
        /// </summary>
        private bool ValidateListFieldsUniqueColumn(string text, ref string message)
        {
            var fieldsListName = new List<string>();
            var fields = ParseListFields(text);
            fields = fields.Where(f => f.Column.Equals("ID", StringComparison.CurrentCultureIgnoreCase)).ToList();
            fieldsListName.AddRange(fields.Select(f => f.Table).Distinct());

            fields = ParseListFieldsBasic(text, ref message);
            fields = fields.Where(f => f.Column.Equals("ID", StringComparison.CurrentCultureIgnoreCase)).ToList();
            fieldsListName.AddRange(fields.Select(f => f.Table).Distinct());

            if (fieldsListName.Select(s => s.ToUpper().Trim()).Distinct().Count() <= 1)
                return true;

            var fieldsString = string.Join(", ", fieldsListName.Select(s => s.ToUpper().Trim()).Distinct().OrderBy(s => s));
            message = string.Format("The ID field appears in more than one field: {0}{1}", fieldsString, Environment.NewLine);
            message += "There should only be one ID field selected (preferrably Name.ID).";
            return false;
        }

        #endregion
    }
}
