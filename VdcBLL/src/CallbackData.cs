/*
 * Holds one frontend callback together with its registered queries, keyed by query id, and pushes
 * changed query results to that callback. Queries are added and removed one at a time.
 * RefreshQueries reruns every query, notifies the callback of each changed result, and then drops
 * the queries that came back invalid. Every change to the query dictionary locks on the dictionary
 * itself. refreshLock and DuringRefresh are exposed for callers, but this class does not read
 * them.
 */
using System;
using System.Collections.Generic;
using VdcCommon.VdcQueries;
using VdcCommon.Interfaces;
using VdcUtils;


namespace VdcBLL
{
    internal class CallBackData
    {
        internal object refreshLock = new object();
        private readonly IBackendCallBack _callback;
        private readonly Dictionary<Guid, QueryData> _queries = new Dictionary<Guid, QueryData>();

        internal string SessionId { get; set; }

        internal bool DuringRefresh { get; set; }

        internal CallBackData(IBackendCallBack callBack)
        {
            _callback = callBack;
        }

        internal void RegisterQuery(QueryData queryData)
        {
            lock (_queries)
            {
                // Dictionary.Add throws ArgumentException if a query with the same id is already
                // registered.
                _queries.Add(queryData.QueryId, queryData);
            }
        }
        internal void UnregisterQuery(Guid queryID)
        {
            lock (_queries)
            {
                if (_queries.ContainsKey(queryID))
                {                    
                    // The config flag is read on every call, so debug logging can be switched on
                    // without re-registering queries.
                    if (Config.GetValue<bool>(ConfigValues.DebugVdcQueriesEnabled))
                    {
                        QLogger.Instance.DebugFormat("Frontend {0} will unregister from query. Query Id: {1}, query type: {2}", SessionId, queryID, _queries[queryID].QueryType);
                    }
                    _queries.Remove(queryID);
                }
                else
                {
                    QLogger.Instance.ErrorFormat("Frontend {0} tried to unregister from query which was not registered. Query Id: {1}", SessionId, queryID);
                }
            }
        }

        internal void RefreshQueries()
        {
            IRegisterQueryUpdatedData queryData;
            bool changed;
            lock (_queries)
            {             
                List<QueryData> unregisteredQueryies = new List<QueryData>();
                foreach (var queryWithCache in _queries.Values)
                {
                    // A query that reports itself invalid still goes through the change check
                    // below, so the callback can get its final data before the query is dropped.
                    if (queryWithCache.RefreshQuery(out queryData, out changed) == false)
                    {
                        unregisteredQueryies.Add(queryWithCache);
                    }
                    if (changed)
                    {
                        Callback.QueryDataChanged(queryWithCache.QueryId, queryData);
                        if (Config.GetValue<bool>(ConfigValues.DebugVdcQueriesEnabled))
                        {
                            QLogger.Instance.DebugFormat("Session {0}: Query {1} Results Updated.", SessionId, queryWithCache.QueryId);
                        }
                    }
                }
                // Invalid queries are removed only after the loop, because removing entries from a
                // Dictionary during foreach makes the enumerator throw InvalidOperationException.
                foreach (QueryData queryData1 in unregisteredQueryies)
                {
                    _queries.Remove(queryData1.QueryId);
                    QLogger.Instance.InfoFormat("Frontend unregistered forcibly from query due illegal query. Query Id: {0}, Query Type: {1}", queryData1.QueryId, queryData1.QueryType);
                }
            }
        }

        /// <summary>
        /// Count is read here without taking the lock on the dictionary.
        /// </summary>
        internal int QueriesCount { get { return _queries.Count; } }
        internal IBackendCallBack Callback { get { return _callback; } }
    }
}
