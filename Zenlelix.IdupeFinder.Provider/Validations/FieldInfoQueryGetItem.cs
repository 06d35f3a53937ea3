/*
 * Reads one column's definition from INFORMATION_SCHEMA.COLUMNS by table and column name, with the
 * aliases FieldInfoMapper expects.
 */
using System.Data;
using System.Data.SqlClient;
using Zenlelix.Domain.Data;
using Zenlelix.IdupeFinder.Domain;

namespace Zenlelix.IdupeFinder.Provider.Validations
{
    internal class FieldInfoQueryGetItem : IDbQuery
    {
        private const string _commandText = @"
 SELECT DATA_TYPE AS DataType
      , IS_NULLABLE AS IsNullable
      , CHARACTER_MAXIMUM_LENGTH AS CharacterMaximumLength
      , NUMERIC_PRECISION AS NumericPrecision
      , NUMERIC_PRECISION_RADIX AS NumericPrecisionRadix
      , NUMERIC_SCALE AS NumericScale
   FROM INFORMATION_SCHEMA.COLUMNS
  WHERE TABLE_NAME=@TABLE_NAME
    AND COLUMN_NAME=@COLUMN_NAME
";

        public IField Field { get; set; }

        public IDbCommand Command
        {
            get
            {
                var command = new SqlCommand { CommandText = _commandText };
                // Names go as nvarchar(128), the length of SQL Server identifiers. No schema is
                // given, so tables of the same name in two schemas both match, and the mapper
                // keeps the first row.
                command.Parameters.Add("@TABLE_NAME", SqlDbType.NVarChar, 128).Value = Field.Table;
                command.Parameters.Add("@COLUMN_NAME", SqlDbType.NVarChar, 128).Value = Field.Column;
                return command;
            }
        }
    }
}
