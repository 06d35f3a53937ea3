/*
 * Reads the first column of the first row as a string; no row gives null, and a DBNull value fails
 * the cast.
 */
using Zenlelix.Domain.Data;
using System.Data;

namespace Zenlelix.IdupeFinder.Provider.MemberControl
{
    internal class FindListFieldsMapper : IDbMapper<string>
    {
        public string Map(IDataReader reader)
        {
            string result = null;

            if (reader.Read())
            {
                result = (string)reader[0];
                reader.Close();
            }

            return result;
        }
    }
}
