/*
 * Maps the first row of a user query to a user object, or returns null when the reader has no
 * rows.
 */
using Zenlelix.Domain.Data;
using Zenlelix.IdupeFinder.Domain.Application;
using System.Data;

namespace Zenlelix.IdupeFinder.Provider.Application
{
    internal class UserMapper : IDbMapper<IUser>
    {
        public IUser Map(IDataReader reader)
        {
            IUser result = null;
            // Only the first row is used. A DBNull in UserId or WebLogin makes its cast throw.
            if (reader.Read())
            {
                result = new CUser()
                {
                    UserId = (string)reader["UserId"],
                    WebLogin = (string)reader["WebLogin"]
                };

                reader.Close();
            }

            return result;
        }
    }
}
