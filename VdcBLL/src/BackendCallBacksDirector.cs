/*
 * Keeps one CallBackData per WCF session in a static map and pushes query results back through
 * each session's callback channel. RegisterQuery and UnregisterQuery run inside a service call and
 * use OperationContext.Current.SessionId as the key, and RegisterQuery ends by triggering a
 * refresh. The refresh timer and RefreshQueries queue one pool work item per session.
 * RefreshCallBackQuery then checks the DuringRefresh flag of each CallBackData, so a session that
 * is already refreshing is skipped. _lockObject guards the map, and a session is removed when its
 * channel is not open, when its refresh throws, or when its channel faults.
 */
using System.ServiceModel;
using System.Collections.Generic;
using VdcCommon.Interfaces;
using VdcCommon.VdcQueries;
using System;
using System.Threading;
using VdcUtils;

namespace VdcBLL
{
    /// <summary>
    /// Handles BackendCallBack - registers queries and sends query results to frontends.
    /// The refreshing of the queries is done on seperate threads in two ways: 
    /// 1. By timer - each BackendCallBacksDirectory._queriesRefreshTimer
    /// 2. User change query parameters, and asks for manual refresh.
    /// Every query of one callback is runiing on sepearate thread, which starts by the BackendCallBacksDirectory.
    /// If a query thread is running trigger of timer / user wont cuase a new thread to be created but simly wait fot the active
    /// thread to finish. 
    /// When client is aborted and communication ends it sends CommunicationAborted service. In such Backend code callback
    /// will be removed from list
    /// </summary>
    internal sealed class BackendCallBacksDirector
    {
        private static readonly BackendCallBacksDirector _instance = new BackendCallBacksDirector();
        /// <summary>
        /// Keyed by WCF session id; read and changed only inside lock(_lockObject), both from
        /// service calls and from pool threads and the Faulted handler.
        /// </summary>
        private static readonly Dictionary<string, CallBackData> _callBacks = new Dictionary<string, CallBackData>();

        /// <summary>
        /// The interval setting is in seconds and is converted to milliseconds, so a value of 5
        /// gives 5000 ms. The timer is not started here; the first RefreshQueries call enables it.
        /// </summary>
        private readonly System.Timers.Timer _queriesRefreshTimer =
            new System.Timers.Timer(Config.GetValue<int>(ConfigValues.BackendQueriesRefreshRate) * 1000);

        /// <summary>
        /// Guards _callBacks and the disable and enable of the refresh timer in RefreshQueries.
        /// </summary>
        private readonly object _lockObject = new object();

        internal BackendCallBacksDirector()
        {
            // The singleton is built once by the static initializer, so the handler is subscribed
            // exactly once.
            _queriesRefreshTimer.Elapsed += QueriesRefreshTimer_Elapsed;
        }

        public static BackendCallBacksDirector Instance
        {
            get { return _instance; }
        }

        private void QueriesRefreshTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            RefreshQueries();
        }

        /// <summary>
        /// Takes object to match the WaitCallback signature used by ThreadPool.QueueUserWorkItem;
        /// any other argument type is ignored.
        /// </summary>
        private void RefreshCallBackQuery(object callBack)
        {
            var data = callBack as CallBackData;
            if (data != null)
            {
                bool wasDuringRefresh;
                // Test-and-set under the per-session refreshLock: only the caller that finds
                // DuringRefresh false does the refresh, and concurrent callers return at once.
                lock (data.refreshLock)
                {
                    wasDuringRefresh = data.DuringRefresh;
                    data.DuringRefresh = true;
                }
                bool frontEndDisconnected = false;
                if (wasDuringRefresh == false)
                {
                    try
                    {
                        var channel = (data.Callback as IContextChannel);
                        // Queries are refreshed only over an open channel; any other state, or a
                        // callback that is not an IContextChannel, counts as a disconnected
                        // frontend.
                        if (channel != null && channel.State == CommunicationState.Opened)
                        {
                            data.RefreshQueries();
                        }
                        else
                        {
                            QLogger.Instance.InfoFormat(
                                "Communication with client has aborted sessionId = {0}. Callback will be removed.",
                                data.SessionId);
                            frontEndDisconnected = true;
                        }
                    }
                    catch(Exception ex)
                    {
                        // Any exception from the refresh is treated as a lost client, and the
                        // exception itself is logged only when debug logging is on.
                        QLogger.Instance.InfoFormat(
                            "Communication with client has aborted sessionId = {0}. Callback will be removed.",
                            data.SessionId);
                        if (Config.GetValue<bool>(ConfigValues.DebugLogEnabled))         
                        {
                            QLogger.Instance.DebugFormat("Excepton : {0}", ex);  
                        }
                        frontEndDisconnected = true;
                    }
                    
                    // On disconnect DuringRefresh stays true, so work items already queued for
                    // this removed entry do nothing.
                    if (frontEndDisconnected)
                    {
                        lock (_lockObject)
                        {
                            _callBacks.Remove(data.SessionId);
                        }
                    }
                    else
                    {
                        lock (data.refreshLock)
                        {
                            // Cleared only after a successful pass, which lets the next timer tick
                            // or registration refresh this session again.
                            data.DuringRefresh = false;
                        }
                    }
                }
            }
        }

        private void RefreshQueries()
        {
            lock (_lockObject)
            {
                // The timer is disabled while work items are queued and then enabled again.
                // Enabling it restarts its interval count, and on the first call it also starts
                // the periodic refresh.
                _queriesRefreshTimer.Enabled = false;
                foreach (CallBackData callBack in _callBacks.Values)
                {
                    // Each session refreshes on its own pool thread, so a slow client neither
                    // holds up the others nor keeps _lockObject held.
                    ThreadPool.QueueUserWorkItem(new WaitCallback(RefreshCallBackQuery), callBack);
                }
                _queriesRefreshTimer.Enabled = true;
            }
        }

        /// <summary>
        /// register new query for frontend parsed by the query's GUID
        /// </summary>
        /// <param name="parameters">cotain frontend query's GUID</param>
        public void RegisterQuery(RegisterQueryParameters parameters)
        {
            // Outside a WCF call there is no session id or callback channel, so the request is
            // ignored.
            if (OperationContext.Current != null)
            {
                lock (_lockObject)
                {
                    CallBackData callBack = null;
                    if (_callBacks.ContainsKey(OperationContext.Current.SessionId))
                    {
                        callBack = _callBacks[OperationContext.Current.SessionId];
                    }
                    else
                    {
                        // For a new session, the callback channel is captured once and stored for
                        // all later pushes to this frontend.
                        IBackendCallBack backEndChannel = OperationContext.Current.GetCallbackChannel<IBackendCallBack>();
                        if (backEndChannel != null)
                        {
                            callBack = new CallBackData(backEndChannel);
                            callBack.SessionId = OperationContext.Current.SessionId;
                            _callBacks.Add(callBack.SessionId, callBack);

                            if (backEndChannel is IContextChannel)
                            {
                                IContextChannel channel = backEndChannel as IContextChannel;
                                // Runs when the channel faults, takes _lockObject itself, and
                                // drops the session so it gets no further refresh work items.
                                channel.Faulted += delegate
                                    {
                                        lock (_lockObject)
                                        {
                                            QLogger.Instance.InfoFormat(
                                               "Communication with frontend {0} end. This frontend will be drop from query list",
                                                     callBack.SessionId);
                                            _callBacks.Remove(callBack.SessionId);
                                        }
                                    };
                            }

                            if (Config.GetValue<bool>(ConfigValues.DebugLogEnabled))
                            { QLogger.Instance.DebugFormat("Frontend {0} has registered for queries", callBack.SessionId); }
                        }
                    }

                    if (callBack != null)
                    {
                        // The query is built from the frontend's id, type and parameters and added
                        // to this session's list.
                        QueryData query = QueryData.CreateQueryData(parameters.QueryID, parameters.QueryType, parameters.QueryParams);
                        callBack.RegisterQuery(query);
                        if (Config.GetValue<bool>(ConfigValues.DebugLogEnabled))         
                        {
                            QLogger.Instance.DebugFormat("Frontend {0} has registered to query. Query Id: {1}, Query type: {2}.", callBack.SessionId, query.QueryId, query.QueryType);
                        }
                    }
                }

                // Called after the lock is released. It refreshes every registered session, not
                // only this one, so the new query gets results without waiting for the timer.
                RefreshQueries();
            }
        }

        public void UnregisterQuery(Guid queryID)
        {
            if (OperationContext.Current != null)
            {
                lock (_lockObject)
                {
                    CallBackData callBack = null;
                    if (_callBacks.ContainsKey(OperationContext.Current.SessionId))
                        callBack = _callBacks[OperationContext.Current.SessionId];
                    if (callBack != null)
                    {
                        callBack.UnregisterQuery(queryID);

                        if (Config.GetValue<bool>(ConfigValues.DebugLogEnabled))         
                        {
                            QLogger.Instance.DebugFormat("Frontend {0} has unregistered from query. Query Id: {1}.", callBack.SessionId, queryID);
                        }
                        // A session left with no queries is dropped; a later RegisterQuery creates
                        // a new entry and captures the channel again.
                        if (callBack.QueriesCount == 0)
                        {
                            if (Config.GetValue<bool>(ConfigValues.DebugLogEnabled))         
                            {
                                QLogger.Instance.DebugFormat("Frontend {0} unregistered from all queries - removing callback.", callBack.SessionId);
                            }
                            _callBacks.Remove(OperationContext.Current.SessionId);
                        }
                    }
                }
            }
        }
    }
}
