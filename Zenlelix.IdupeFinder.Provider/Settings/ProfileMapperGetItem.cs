/*
 * Turns rows of a profile result set into CProfile objects with nested CSettings. One mapper takes
 * only the first row, for a single-profile lookup, and the other collects every row. Both read the
 * same seven named columns and cast them directly, so every column must be non-null or the cast
 * throws.
 */
using System.Collections.Generic;
using System.Data;
using Zenlelix.Domain.Data;
using Zenlelix.IdupeFinder.Domain;
using Zenlelix.IdupeFinder.Domain.Settings;

namespace Zenlelix.IdupeFinder.Provider.Settings
{
    internal class ProfileMapperGetItem: IDbMapper<IProfile>
    {
        public IProfile Map(IDataReader reader)
        {
            // Only the first row is read and any later rows are ignored. An empty result gives
            // null, which is also what a profile with an incomplete set of setting rows produces
            // through ProfileQueryGetItem.
            if (reader.Read())
            {
                // FindListMaximum is cast to int, so the query must return it as an integer
                // column; ProfileQueryGetItem casts the stored text back to int for this reason.
                return new CProfile
                {
                    SequenceNumber = (int)reader["SequenceNumber"],
                    Name = (string)reader["Profile"],
                    Settings = new CSettings
                    {
                        FindListMaximum = (int)reader["FindListMaximum"],
                        FindListFields = (string)reader["FindListFields"],
                        DuplicateRecordCheckFormula = (string)reader["DuplicateRecordCheckFormula"],
                        DuplicateRecordFilterFormula = (string)reader["DuplicateRecordFilterFormula"],
                        CheckForForeignCharacters = (string)reader["CheckForForeignCharacters"]
                    }
                };
            }

            return null;
        }
    }

    internal class ProfileMapperGetList : IDbMapper<List<IProfile>>
    {
        public List<IProfile> Map(IDataReader reader)
        {
            var profileList = new List<IProfile>();

            // Each row becomes one profile, in reader order. An empty result gives an empty list
            // rather than null.
            while (reader.Read())
            {
                var profile = new CProfile
                {
                    SequenceNumber = (int)reader["SequenceNumber"],
                    Name = (string)reader["Profile"],
                    Settings = new CSettings
                    {
                        FindListMaximum = (int)reader["FindListMaximum"],
                        FindListFields = (string)reader["FindListFields"],
                        DuplicateRecordCheckFormula = (string)reader["DuplicateRecordCheckFormula"],
                        DuplicateRecordFilterFormula = (string)reader["DuplicateRecordFilterFormula"],
                        CheckForForeignCharacters = (string)reader["CheckForForeignCharacters"]
                    }
                };

                profileList.Add(profile);
            }
            
            return profileList;
        }
    }
}
