/*
 * Turns the first row of a column-definition query into a CFieldInfo, or returns null when the
 * query finds no column.
 */
using System;
using System.Data;
using Zenlelix.Domain.Data;
using Zenlelix.IdupeFinder.Domain;
using Zenlelix.IdupeFinder.Domain.Validations;

namespace Zenlelix.IdupeFinder.Provider.Validations
{
    internal class FieldInfoMapper : IDbMapper<IFieldInfo>
    {
        public IFieldInfo Map(IDataReader reader)
        {
            IFieldInfo result = null;
            if (reader.Read())
            {
                // Nullable columns map DBNull to null. The casts unbox, so the database types must
                // be exactly int for length and scale, byte for precision and short for radix.
                result = new CFieldInfo
                {
                    DataType = (string) reader["DataType"],
                    IsNullable = (string) reader["IsNullable"],
                    CharacterMaximumLength = (int?) (reader["CharacterMaximumLength"] == DBNull.Value ? null : reader["CharacterMaximumLength"]),
                    NumericPrecision = (byte?) (reader["NumericPrecision"] == DBNull.Value ? null : reader["NumericPrecision"]),
                    NumericPrecisionRadix = (short?) (reader["NumericPrecisionRadix"] == DBNull.Value ? null : reader["NumericPrecisionRadix"]),
                    NumericScale = (int?) (reader["NumericScale"] == DBNull.Value ? null : reader["NumericScale"])
                };

                // Only the first row is read; closing the reader skips any further matches.
                reader.Close();
            }

            return result;
        }
    }
}
