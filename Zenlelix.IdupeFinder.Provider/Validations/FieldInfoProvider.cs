/*
 * Looks up one column's type, nullability, length and numeric details by running
 * FieldInfoQueryGetItem and mapping with FieldInfoMapper, giving null for an unknown column.
 */
using Zenlelix.Domain.Data;
using Zenlelix.IdupeFinder.Domain;
using Zenlelix.IdupeFinder.Domain.Validations;

namespace Zenlelix.IdupeFinder.Provider.Validations
{
    public class FieldInfoProvider : IFieldInfoProvider
    {
        private readonly IDbProvider _dbProvider;

        public FieldInfoProvider(IDbProvider dbProvider)
        {
            _dbProvider = dbProvider;
        }

        public IFieldInfo GetItem(IField field)
        {
            var query = new FieldInfoQueryGetItem { Field = field };
            var mapper = new FieldInfoMapper();
            return _dbProvider.ExecuteReader(query, mapper);
        }
    }
}
