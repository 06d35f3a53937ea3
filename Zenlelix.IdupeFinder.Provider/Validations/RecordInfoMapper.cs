/*
 * Maps the first row of the contact lookup into a CRecordInfo, or returns null when no row came
 * back.
 */
using System.Data;
using Zenlelix.Domain.Data;
using Zenlelix.IdupeFinder.Domain.Validations;

namespace Zenlelix.IdupeFinder.Provider.Validations
{
    internal class RecordInfoMapper: IDbMapper<IRecordInfo>
    {
        public IRecordInfo Map(IDataReader reader)
        {
            IRecordInfo recordInfo = null;
            if (reader.Read())
            {
                // The direct casts need every column to be non-null; the query turns a missing
                // type description into an empty string.
                recordInfo = new CRecordInfo
                {
                    ContactId = (string)reader["ContactId"],
                    FullName = (string)reader["FullName"],
                    LastFirst = (string)reader["LastFirst"],
                    InstituteName = (string)reader["InstituteName"],
                    CustomerTypeCode = (string)reader["CustomerTypeCode"],
                    CustomerType = (string)reader["CustomerType"],
                };

                // The reader is closed once the single row has been read.
                reader.Close();
            }
            
            return recordInfo;
        }
    }
}
