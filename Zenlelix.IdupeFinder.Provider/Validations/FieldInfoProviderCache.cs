/*
 * Wraps another IFieldInfoProvider and keeps each answer under a Table.Column key in a
 * case-insensitive Hashtable shared by all instances.
 */
using System.Collections;
using Zenlelix.IdupeFinder.Domain;
using Zenlelix.IdupeFinder.Domain.Validations;

namespace Zenlelix.IdupeFinder.Provider.Validations
{
    public class FieldInfoProviderCache : IFieldInfoProvider
    {
        private static readonly Hashtable _cache = new Hashtable(System.StringComparer.CurrentCultureIgnoreCase);

        private readonly IFieldInfoProvider _fieldInfoProvider;

        public FieldInfoProviderCache(IFieldInfoProvider fieldInfoProvider)
        {
            _fieldInfoProvider = fieldInfoProvider;
        }

        public IFieldInfo GetItem(IField field)
        {
            // Name.ID and name.id hit the same entry. A null result is stored as well, so an
            // unknown column goes to the inner provider only once.
            var key = string.Format("{0}.{1}", field.Table, field.Column);
            if (_cache.ContainsKey(key))
            {
                return _cache[key] as IFieldInfo;
            }

            var item = _fieldInfoProvider.GetItem(field);
            _cache.Add(key, item);
            return _cache[key] as IFieldInfo;
        }
    }
}
