/*
 * Keeps the last result of a registered query so that each rerun can report what changed.
 * CreateQueryData picks a subclass from the query's registerable return-data kind. RefreshQuery
 * builds and executes the query command, checks validity, then has the subclass compare the new
 * return value with its cache and replace the cache. List variants report added, removed and
 * updated entities keyed by QueryableId. The single variant returns the new object itself.
 * SearchData is a list variant whose validity comes from the search result.
 */
using System;
using System.Collections.Generic;
using VdcCommon.VdcQueries;
using System.Linq;
using VdcDAL;
using VdcUtils;


namespace VdcBLL
{
    internal abstract class QueryData
    {
        internal Guid QueryId { get; set; }
        internal VdcQueryType QueryType { get; set; }
        internal VdcQueryParametersBase QueryParams { get; set; }
        internal bool RefreshQuery(out IRegisterQueryUpdatedData queryUpdatableData, out bool changed)
        {
            QueriesCommandBase queryCommand = CommandsFactory.CreateQueryCommand(QueryType, QueryParams);
            queryCommand.Execute();
            // Validity is computed first, but the comparison and cache update below still run for
            // an invalid result.
            bool queryValid = IsQueryValid(queryCommand.QueryReturnValue);
            queryUpdatableData = GetQueryUpdatedDataFromQueryReturnValue(queryCommand.QueryReturnValue, out changed);
            return queryValid;
        }

        internal abstract IRegisterQueryUpdatedData GetQueryUpdatedDataFromQueryReturnValue(VdcQueryReturnValue QueryReturnValue, out bool changed);

        internal virtual bool IsQueryValid(VdcQueryReturnValue queryRetValue)
        {
            return true;
        }

        public static QueryData CreateQueryData(Guid queryId, VdcQueryType queryType, VdcQueryParametersBase queryParams)
        {
            RegisterableQueryReturnDataType returnedDataType = RegisterableQueryTypes.GetReturnedDataTypeByQueryType(queryType, queryParams);
            switch (returnedDataType)
            {
                case RegisterableQueryReturnDataType.LIST_IQUERYABLE:
                    return new ListIQueryableQueryData() { QueryId = queryId, QueryType = queryType, QueryParams = queryParams };
                case RegisterableQueryReturnDataType.SEARCH:
                    return new SearchData() { QueryId = queryId, QueryType = queryType, QueryParams = queryParams };    
                case RegisterableQueryReturnDataType.IQUERYABLE:
                    return new SingleIQueryableQueryData() { QueryId = queryId, QueryType = queryType, QueryParams = queryParams };
                default:
                    // A return-data kind with no matching subclass throws ArgumentException naming
                    // the queryType parameter.
                    throw new ArgumentException(string.Format("QueryData::CreateQueryData: Failed to create query data for queryType '{0}' - problem with its registerable query definition!", queryType), "queryType");
            }
        }

    }

    internal class ListIQueryableQueryData : QueryData
    {
        protected Dictionary<object, IVdcQueryable> _cache;
        public ListIQueryableQueryData()
        {
            _cache = new Dictionary<object, IVdcQueryable>();
        }
        internal override IRegisterQueryUpdatedData GetQueryUpdatedDataFromQueryReturnValue(VdcQueryReturnValue QueryReturnValue, out bool changed)
        {
            // ToDictionary throws if two returned entities share a QueryableId.
            var newEntitiesDictionary = (QueryReturnValue.ReturnValue as System.Collections.IList).Cast<IVdcQueryable>().ToDictionary(a => a.QueryableId);
            // Removed entities are the cached keys missing from the new result. For example, with
            // cache {1,2} and new result {2,3}, where 2 changed, this gives removed [1], added {3}
            // and updated {2}, so changed is true.
            List<object> removedEntities = ((IEnumerable<object>)_cache.Keys).Except(newEntitiesDictionary.Keys).ToList();
            Dictionary<object, IVdcQueryable> addedEntities = new Dictionary<object, IVdcQueryable>(), updatedEntities = new Dictionary<object, IVdcQueryable>();
            foreach (IVdcQueryable entity in newEntitiesDictionary.Values)
            {
                if (_cache.ContainsKey(entity.QueryableId) == true)
                {
                    if (SingleIQueryableQueryData.AreIVdcQueryablesEqual(_cache[entity.QueryableId], entity) == false)
                        updatedEntities.Add(entity.QueryableId, entity);
                }
                else
                    addedEntities.Add(entity.QueryableId, entity);
            }

            ListIVdcQueryableUpdatedData queryDataChanged = new ListIVdcQueryableUpdatedData(addedEntities, removedEntities, updatedEntities);
            changed = (removedEntities.Count > 0 || addedEntities.Count > 0 || updatedEntities.Count > 0);
            // The new dictionary becomes the cache, so the next refresh is compared against this
            // result.
            _cache = newEntitiesDictionary;

            return queryDataChanged; 
        }
    }

    internal class SearchData : ListIQueryableQueryData
    {
        internal override bool IsQueryValid(VdcQueryReturnValue queryRetValue)
        {
            return (queryRetValue as SearchReturnValue).IsSearchValid;
        }
    }

    internal class SingleIQueryableQueryData : QueryData
    {
        private IVdcQueryable _cache;
        internal override IRegisterQueryUpdatedData GetQueryUpdatedDataFromQueryReturnValue(VdcQueryReturnValue QueryReturnValue, out bool changed)
        {
            IVdcQueryable newObject = (QueryReturnValue.ReturnValue as IVdcQueryable);
            // On the first refresh the cache is null, so changed is true unless the new object is
            // also null.
            changed = !AreIVdcQueryablesEqual(_cache, newObject);
            _cache = newObject;
            return newObject;
        }
        internal static bool AreIVdcQueryablesEqual(IVdcQueryable first, IVdcQueryable second)
        {
            if ((first == null) && (second == null))
                return true;
            if ((first == null && second != null) || (first != null && second == null))
                return false;
            // Both null counts as equal and exactly one null as different. Otherwise only the
            // properties named in the second object's ChangeablePropertiesList are compared.
            return ObjectCompareUtils.IsObjectsEqual(first, second, second.ChangeablePropertiesList);
        }
    }
}
