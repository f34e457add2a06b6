/*
 * Keeps a capped, newest-first list of alert audit-log events fed by a registered asynchronous
 * search. AsyncSearch swaps in an empty Items collection and registers the search, which hands
 * back a live collection stored in the items field. items_CollectionChanged mirrors that
 * collection's changes into Items, and EnsureAsyncSearchStopped unhooks the handler. After each
 * change the title and HasAlerts are recomputed from Items, and NewAlert fires when an event newer
 * than the list's last entry arrives.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using VdcDAL;
using Unity;
using VdcFrontend;
using System.Collections;
using System.Collections.ObjectModel;
using VdcCommon.Interfaces;
using System.Collections.Specialized;

namespace UI.Common
{
    public class AlertListModel : SearchableListModel
    {
        /// <summary>
        /// Starts with an empty delegate so it can be raised without a null check.
        /// </summary>
        public event EventHandler NewAlert = delegate { };

        /// <summary>
        /// Live collection filled by the registered search; the handler copies its changes into the
        /// separate Items collection.
        /// </summary>
        private ObservableCollection<IVdcQueryable> items;

        public new IList Items
        {
            get { return base.Items as IList; }
            set { base.Items = value; }
        }

        bool hasAlerts;
        public bool HasAlerts
        {
            get { return hasAlerts; }
            private set
            {
                if (hasAlerts != value)
                {
                    hasAlerts = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("HasAlerts"));
                }
            }
        }
            
        public AlertListModel(IUnityContainer container) : base(container)
        {
            DefaultSearchString = "Events: severity=alert";
            SearchString = DefaultSearchString;
            SearchNextPageCommand.IsAvailable = true;
            SearchPreviousPageCommand.IsAvailable = true;
            // Items may still be null here, which UpdateTitle reports as "No Alerts".
            UpdateTitle();
        }

        protected override void AsyncSearch()
        {
            base.AsyncSearch();
            Items = new ObservableCollection<IVdcQueryable>();
            AsyncSearchId = Frontend.RegisterSearch(SearchString, SearchType.AuditLog, SearchPageSize, out items);
            items.CollectionChanged += new NotifyCollectionChangedEventHandler(items_CollectionChanged);
        }

        internal override void EnsureAsyncSearchStopped()
        {
            base.EnsureAsyncSearchStopped();
            if (AsyncSearchId != Guid.Empty)
            {
                items.CollectionChanged -= new NotifyCollectionChangedEventHandler(items_CollectionChanged);
            }
        }

        void items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            base.ItemsCollectionChanged(sender, e);
            if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                IEnumerable<AuditLog> localCollection = Items.Cast<AuditLog>();
                // Old items are matched by audit_log_id rather than by reference, so the shown
                // entry with that id is the one removed.
                IList<AuditLog> ToBeRemoved = e.OldItems.Cast<AuditLog>().Select(a => localCollection.FirstOrDefault(b => b.audit_log_id == a.audit_log_id)).ToList();
                ToBeRemoved.Each(a =>Items.Remove(a));
            }
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (AuditLog log in e.NewItems)
                {
                    // Caps the list at 100 by dropping the last entry before another is added.
                    if (Items.Count == 100)
                    {
                        Items.RemoveAt(Items.Count-1);
                    }
                    AuditLog prev = (Items.Count>0)? Items[Items.Count-1] as AuditLog:null;
                    // The incoming log is compared with the last entry. With ids [9, 7, 5], id 12
                    // goes to the front and raises NewAlert, while id 3 is appended. An empty list
                    // appends without raising it.
                    if (prev != null && prev.audit_log_id<log.audit_log_id)
                    {
                        Items.Insert(0, log);
                        NewAlert(this, EventArgs.Empty);
                    }
                    else
                    {
                        Items.Add(log);
                    }
                }
            }

            UpdateTitle();
        }

        private void UpdateTitle()
        {
            // Three items give "3 Alerts"; null or empty gives "No Alerts".
            Title = string.Format("{0} Alerts", (Items == null || Items.Count == 0) ? "No" : Items.Count.ToString());
            HasAlerts = Items != null && Items.Count > 0;
        }
    }
}
