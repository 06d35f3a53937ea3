/*
 * Loads all rows the reader returns into one new table of a new DataSet, whatever their columns
 * are.
 */
using System.Data;
using Zenlelix.Domain.Data;

namespace Zenlelix.IdupeFinder.Provider
{
    internal class DuplicateMapper : IDbMapper<DataSet>
    {
        public DataSet Map(IDataReader reader)
        {
            DataSet dataSet = new DataSet();
            dataSet.Tables.Add().Load(reader);
            return dataSet;
        }
    }
}
