/*
 * Lists audit log events in one of two ways: a blocking query loads a single page, or a registered
 * backend search supplies a result collection that keeps growing. Entries added to that collection
 * are copied into the bound Items list, skipping alerts, keeping at most 100 rows and putting the
 * newest first. LastEvent then exposes the top row. Stopping the live search detaches the handler,
 * so later additions no longer reach Items.
 */
using Unity;
using System.ComponentModel;
using VdcCommon.Interfaces;
using VdcCommon.VdcQueries;
using VdcFrontend;
using VdcDAL;
using System.Collections.Specialized;
using System.Linq;
using System.Collections;
using UI.Common;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace UI.Common
{
    public class EventListModel : SearchableListModel
    {
        /// <summary>
        /// Result collection handed back by Frontend.RegisterSearch; it is kept so the handler can
        /// be removed when the search stops.
        /// </summary>
        private ObservableCollection<IVdcQueryable> items;

        private IVdcQueryable lastEvent;
        public IVdcQueryable LastEvent
        {
            get { return lastEvent; }
            private set
            {
                if (lastEvent != value)
                {
                    lastEvent = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("LastEvent"));
                }
            }
        }

        public EventListModel(IUnityContainer container)
            : base(container)
        {
            Title = "Events";
            DefaultSearchString = "Events:";
            SearchString = DefaultSearchString;
            SearchNextPageCommand.IsAvailable = true;
            SearchPreviousPageCommand.IsAvailable = true;
        }

        public override bool IsSearchStringMatch(string searchString)
        {
            // The prefix test ignores case and surrounding whitespace, so " Events:
            // severity=alert" matches.
            return searchString.Trim().ToLower().StartsWith("event");
        }

        protected override void SyncSearch()
        {
            base.SyncSearch();
            VdcQueryReturnValue returnValue = Frontend.RunQuery(VdcQueryType.Search, new SearchParameters(SearchString, SearchType.AuditLog) { MaxCount = SearchPageSize });

            if (returnValue != null && returnValue.Succeeded)
            {
                // On success the results become a list of AuditLog; a failed or null result leaves
                // an empty list rather than stale rows.
                Items = ((List<IVdcQueryable>)returnValue.ReturnValue).Cast<AuditLog>().ToList();
            }
            else
            {
                Items = new List<AuditLog>();
            }
        }

        protected override void AsyncSearch()
        {
            base.AsyncSearch();
            // Items is a fresh collection, separate from the registered one; the handler below
            // copies entries across.
            Items = new ObservableCollection<IVdcQueryable>();
            AsyncSearchId = Frontend.RegisterSearch(SearchString, SearchType.AuditLog, SearchPageSize, out items);
            items.CollectionChanged += items_CollectionChanged;   
        }

        internal override void EnsureAsyncSearchStopped()
        {
            base.EnsureAsyncSearchStopped();
            if (AsyncSearchId != Guid.Empty)
            {
                items.CollectionChanged -= items_CollectionChanged;
            }
        }

        void items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add && Items != null)
            {
                IList bindingItems = (IList)Items;

                foreach (AuditLog item in e.NewItems)
                {
                    if (item.severity != AuditLogSeverity.Alert)
                    {
                        // Dropping the last row before inserting keeps the list at no more than
                        // 100 rows.
                        if (bindingItems.Count == 100)
                        {
                            bindingItems.RemoveAt(bindingItems.Count - 1);
                        }
                        AuditLog lastItem = bindingItems.Count > 0 ? bindingItems[bindingItems.Count - 1] as AuditLog : null;
                        // The last row is taken as the oldest, so a higher id goes on top: with
                        // ids 10, 9, 8, id 11 is inserted first and id 5 is appended.
                        if (lastItem != null && lastItem.audit_log_id < item.audit_log_id)
                        {
                            bindingItems.Insert(0, item);
                        }
                        else
                        {
                            bindingItems.Add(item);
                        }
                    }
                }
                LastEvent = (Items as IEnumerable<IVdcQueryable>).FirstOrDefault();
            }
        }
    }
}
