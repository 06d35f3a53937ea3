/*
 * Turns each reader row into a pair built from its ContactId and ReciprocalContactId strings; an
 * empty result gives an empty list.
 */
using System.Collections.Generic;
using System.Data;
using Zenlelix.Domain.Data;
using Zenlelix.IdupeFinder.Domain;

namespace Zenlelix.IdupeFinder.Provider
{
    internal class ExcludeDuplicatePairMapper : IDbMapper<List<IDuplicatePair>>
    {
        public List<IDuplicatePair> Map(IDataReader reader)
        {
            var result = new List<IDuplicatePair>();
            while (reader.Read())
            {
                // A database NULL in either column makes the string cast throw.
                var item = new CDuplicatePair { ContactId = (string)reader["ContactId"], ReciprocalContactId = (string)reader["ReciprocalContactId"] };
                result.Add(item);
            }
            return result;
        }
    }
}
