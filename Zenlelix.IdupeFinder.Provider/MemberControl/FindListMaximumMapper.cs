/*
 * Turns the stored find list maximum text into an int.
 */
using Zenlelix.Domain.Data;
using System;
using System.Data;

namespace Zenlelix.IdupeFinder.Provider.MemberControl
{
    internal class FindListMaximumMapper : IDbMapper<int>
    {
        public int Map(IDataReader reader)
        {
            var result = 0;

            if (reader.Read())
            {
                // A missing row, or NULL, empty or non-numeric text, yields 0, because TryParse
                // sets result to 0 on failure. For example, "250" gives 250 and "abc" gives 0.
                var strResult = reader[0] as string;
                if (!String.IsNullOrEmpty(strResult))
                {
                    int.TryParse(strResult, out result);
                }
                reader.Close();
            }

            return result;
        }
    }
}
