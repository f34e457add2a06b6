/*
 * Receives backend callbacks for registered queries and keeps client-side holders up to date. Each
 * RegisterQuery overload checks which registerable return kind the query type has, wraps the
 * caller's data in a holder, stores it under a new Guid, and asks the backend asynchronously
 * through Frontend.RunAsyncQuery to start sending updates. QueryDataChanged later looks that Guid
 * up and hands the update to its holder, posting it to the GUI synchronization context when one is
 * set. UnregisterQuery sends the matching async request and drops the holder, after which updates
 * for that id are ignored.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ServiceModel;
using System.Threading;
using VdcCommon.Errors;
using VdcCommon.Interfaces;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcDAL;

namespace VdcFrontend
{
	/// <summary>
	/// WCF does not marshal these callbacks onto a synchronization context, so they may arrive on
	/// any thread, and QueryDataChanged does its own posting to the GUI thread.
	/// </summary>
	[CallbackBehavior(UseSynchronizationContext = false)]
	internal class BackendCallback : IBackendCallBack
	{
		/// <summary>
		/// Maps each query id to its holder; locked on itself, since register, unregister and
		/// callbacks may overlap.
		/// </summary>
		private Dictionary<Guid, IQueryUpdatableData> _queries =
			new Dictionary<Guid, IQueryUpdatableData>();

		/*
		 * Register a query. This registration just create an async call to
		 * RegisterQueryUpdate at backend side
		 */
		#region IBackendCallBack Members

		public Guid RegisterQuery(VdcQueryType queryType,
		                          VdcQueryParametersBase queryParams,
		                          ref IVdcQueryable queryData)
		{
			var queryId = Guid.NewGuid();

			RegisterableQueryReturnDataType returnDataType;
			CheckTypeAndThrowIfNeeded(queryType, queryParams, out returnDataType);

			// Verify that query data types match
			if (returnDataType != RegisterableQueryReturnDataType.IQUERYABLE)
			{
				// Only a single-object registerable type fits an IVdcQueryable reference, so list
				// or search types must use the collection overload.
				throw new ArgumentException(string.Format(
					              "BackendCallback::RegisterQuery: Failed to register queryType '{0}' - registerable query type ({1}) don't match queryData type (IVdcQueryable)!",
					              queryType, returnDataType),
				                            "queryType");
			}

			var updatableData = new QuerySingleIVdcQueryableUpdatableData(ref queryData);
			return RegisterQuery_private(queryType, queryParams, queryId, updatableData);
		}

		public Guid RegisterQuery(VdcQueryType queryType,
		                          VdcQueryParametersBase queryParams,
		                          out ObservableCollection<IVdcQueryable> queryData)
		{
			var queryId = Guid.NewGuid();

			RegisterableQueryReturnDataType returnDataType;
			CheckTypeAndThrowIfNeeded(queryType, queryParams, out returnDataType);

			// Verify that query data types match
			if (returnDataType != RegisterableQueryReturnDataType.LIST_IQUERYABLE
			    && returnDataType != RegisterableQueryReturnDataType.SEARCH)
			{
				throw new ArgumentException(string.Format(
					              "BackendCallback::RegisterQuery: Failed to register queryType '{0}' - registerable query type ({1}) don't match queryData type (ObservableCollection<IVdcQueryable>)!",
					              queryType, returnDataType),
				                            "queryType");
			}

			// The new collection is both the caller's output and the holder that receives updates,
			// so changes appear directly in the object the caller holds.
			queryData = new QueryListIVdcQueryableUpdatableData();
			var updatableData = queryData as QueryListIVdcQueryableUpdatableData;
			return RegisterQuery_private(queryType, queryParams, queryId, updatableData);
		}

		private void CheckTypeAndThrowIfNeeded(VdcQueryType queryType,
		                                       VdcQueryParametersBase queryParams,
		                                       out RegisterableQueryReturnDataType type)
		{
			// UNDEFINED means the type cannot be registered at all, and both overloads rely on
			// this throw before they check for the specific kind.
			type = RegisterableQueryTypes.GetReturnedDataTypeByQueryType(queryType, queryParams);
			if (type == RegisterableQueryReturnDataType.UNDEFINED)
			{
				throw new ArgumentException(
					string.Format(
						"BackendCallback::CheckTypeAndThrowIfNeeded: Failed to register queryType '{0}' - it is not a registerable query type!",
						queryType), "queryType");
			}
		}

		private Guid RegisterQuery_private(VdcQueryType queryType, VdcQueryParametersBase queryParams, Guid queryId,
		                                   IQueryUpdatableData queryUpdatableData)
		{
			// The holder is stored before the async registration is sent, so an update that
			// arrives right after registration can already be found.
			lock (_queries)
			{
				_queries.Add(queryId, queryUpdatableData);
			}

			var queryParameters = new RegisterQueryParameters(queryId, queryType, queryParams);
			Frontend.RunAsyncQuery(VdcQueryType.RegisterQuery, queryParameters);

			return queryId;
		}

		public void UnregisterQuery(Guid queryId)
		{
			Frontend.RunAsyncQuery(VdcQueryType.UnregisterQuery, new UnregisterQueryParameters(queryId));
			lock (_queries)
			{
				_queries.Remove(queryId);
			}
		}

		public void QueryDataChanged(Guid queryId, IRegisterQueryUpdatedData updatedData)
		{
			IQueryUpdatableData data = null;
			// The lookup is the only step done under the lock, and the holder is called outside
			// it, so a slow update does not block registration on other threads.
			lock (_queries)
			{
				if (_queries.ContainsKey(queryId))
					data = _queries[queryId];
			}
			if (data != null)
			{
				if (Frontend.EventsHandler != null && Frontend.EventsHandler.GuiSynchronizationContext != null)
				{
					// The lambda captures the holder, so a posted update still runs even if the
					// query is unregistered before the GUI thread gets to it.
					SendOrPostCallback callback = state =>
						{
							data.QueryDataChanged(updatedData);
						};
					Frontend.EventsHandler.GuiSynchronizationContext.Post(callback, null);
				}
				else
				{
					data.QueryDataChanged(updatedData);
				}
			}
		}

		public void QueryFailed(Guid queryId)
		{
		}

		public void BackendException(VdcActionType actionType, VdcFault fault)
		{
			Frontend.RunActionExecutionFailed(actionType, fault);
		}

		#endregion
	}
}
