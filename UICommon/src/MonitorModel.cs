/*
 * Drives a monitoring dashboard with three inner list models, one each for VMs, hosts and storage
 * domains, each with a fixed search and page size and with backend search set to non-async. After
 * AsyncSearch starts it, a System.Timers.Timer first fires after 200 ms and then every 10 seconds.
 * Each tick fetches system statistics once, reruns the three searches and turns their results into
 * chart series and counters. Those are pushed to the context captured at construction through
 * SynchronizationContext.Send. Paging commands stay disabled while a refresh runs and are then
 * copied back from the inner models' own paging commands; the paging handlers pause the timer
 * around their work.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using Unity;
using VdcDAL;
using VdcFrontend;

namespace UI.Common
{
    /// <summary>
    /// Represents Monitor view interaction logic
    /// </summary>
    public class MonitorModel : SearchableListModel
    {
        #region Constants

        /// <summary>
        /// Refresh period in seconds; timer_Elapsed multiplies it by 1000, so every tick after the
        /// first is 10000 ms apart.
        /// </summary>
        private const int UPDATE_INTERVAL = 10; // Interval in seconds

        // With 1024x768 resolution 50 items fits best in this design window
        private readonly int VmSearchPageSize = 50;
        /// <summary>
        /// Sorting by CPU usage descending puts the busiest hosts on the first page of the host
        /// chart.
        /// </summary>
        private readonly string HostDefaultSearchString = "Host: sortby cpu_usage desc";
        /// <summary>
        /// Hosts per page; UpdateHostChartData reads it back through HostListModel.SearchPageSize
        /// to compute the shown range.
        /// </summary>
        private readonly int HostSearchPageSize = 30;

        /// <summary>
        /// Storage search with no condition after the prefix.
        /// </summary>
        private readonly string StorageDefaultSearchString = "Storage:";
        /// <summary>
        /// Storage domains per page; it feeds the StorageDomainsShowStart calculation.
        /// </summary>
        private readonly int StorageSearchPageSize = 80;

        #endregion

        #region Fields

        /// <summary>
        /// Built once by InitVmDefaultSearchString in the constructor, which must run before
        /// InitListModels copies it into VmListModel.
        /// </summary>
        private string VmDefaultSearchString;


        #endregion

        #region Dashboard Properties

        /// <summary>
        /// Command to display next page of results according to <see cref="VmListModel.SearchPageSize"/><br/>
        /// After information is obtained from backend, <see cref="ListModel.SearchResponseReceived"/> event will be raised.
        /// </summary>
        public UICommand ServerNextPageCommand
        {
            // Assigned once in InitCommands and created disabled; availability is later copied
            // from VmListModel by RestorePagingCommands.
            get;
            private set;
        }

        /// <summary>
        /// Command to display previous page of results according to <see cref="VmListModel.SearchPageSize"/><br/>
        /// After information is obtained from backend, <see cref="ListModel.SearchResponseReceived"/> event will be raised.
        /// </summary>
        public UICommand ServerPreviousPageCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Command to display next page of results according to <see cref="HostListModel.SearchPageSize"/><br/>
        /// After information is obtained from backend, <see cref="ListModel.SearchResponseReceived"/> event will be raised.
        /// </summary>
        public UICommand HostNextPageCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Command to display previous page of results according to <see cref="HostListModel.SearchPageSize"/><br/>
        /// After information is obtained from backend, <see cref="ListModel.SearchResponseReceived"/> event will be raised.
        /// </summary>
        public UICommand HostPreviousPageCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Command to display next page of results according to <see cref="StorageListModel.SearchPageSize"/><br/>
        /// After information is obtained from backend, <see cref="ListModel.SearchResponseReceived"/> event will be raised.
        /// </summary>
        public UICommand StorageNextPageCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Command to display previous page of results according to <see cref="StorageListModel.SearchPageSize"/><br/>
        /// After information is obtained from backend, <see cref="ListModel.SearchResponseReceived"/> event will be raised.
        /// </summary>
        public UICommand StoragePreviousPageCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Resolved from the container in InitListModels; its SearchPageNumber, SearchPageSize and
        /// Items are read by the host refresh and paging code.
        /// </summary>
        private HostListModel HostListModel { get; set; }

        /// <summary>
        /// Resolved in InitListModels; supplies the VM items and paging state behind the Server*
        /// properties.
        /// </summary>
        private VmListModel VmListModel { get; set; }

        /// <summary>
        /// Resolved in InitListModels; supplies the storage_domains items and paging state behind
        /// the StorageDomain* properties.
        /// </summary>
        private StorageListModel StorageListModel { get; set; }

        /// <summary>
        /// The chart setters compare references, so each fresh ChartSeries built by a refresh
        /// raises PropertyChanged even if its contents match the old one.
        /// </summary>
        private ChartSeries hostCpuSeries;
        public ChartSeries HostCpuSeries
        {
            get
            {
                return hostCpuSeries;
            }
            private set
            {
                // Assigning null again, as EnsureAsyncSearchStopped does, raises no second
                // notification once the field is already null.
                if (hostCpuSeries != value)
                {
                    hostCpuSeries = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("HostCpuSeries"));
                }
            }
        }

        private ChartSeries hostMemSeries;
        public ChartSeries HostMemSeries
        {
            get
            {
                return hostMemSeries;
            }
            private set
            {
                if (hostMemSeries != value)
                {
                    hostMemSeries = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("HostMemSeries"));
                }
            }
        }

        private ChartSeries hostNetSeries;
        public ChartSeries HostNetSeries
        {
            get
            {
                return hostNetSeries;
            }
            private set
            {
                if (hostNetSeries != value)
                {
                    hostNetSeries = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("HostNetSeries"));
                }
            }
        }


        /// <summary>
        /// Host counters are filled from the statistics dictionary; a missing key yields 0.
        /// </summary>
        private int hostsTotal;
        public int HostsTotal
        {
            get
            {
                return hostsTotal;
            }
            private set
            {
                if (hostsTotal != value)
                {
                    hostsTotal = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("HostsTotal"));
                }
            }
        }

        private int hostsActive;
        public int HostsActive
        {
            get
            {
                return hostsActive;
            }
            private set
            {
                if (hostsActive != value)
                {
                    hostsActive = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("HostsActive"));
                }
            }
        }

        private int hostsDown;
        public int HostsDown
        {
            get
            {
                return hostsDown;
            }
            private set
            {
                if (hostsDown != value)
                {
                    hostsDown = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("HostsDown"));
                }
            }
        }

        private int hostsMaintenance;
        public int HostsMaintenance
        {
            get
            {
                return hostsMaintenance;
            }
            private set
            {
                if (hostsMaintenance != value)
                {
                    hostsMaintenance = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("HostsMaintenance"));
                }
            }
        }

        /// <summary>
        /// First and last 1-based positions of the hosts on the current page, derived from page
        /// number, page size and item count in UpdateHostChartData.
        /// </summary>
        private int hostsShowStart;
        public int HostsShowStart
        {
            get
            {
                return hostsShowStart;
            }
            private set
            {
                if (hostsShowStart != value)
                {
                    hostsShowStart = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("HostsShowStart"));
                }
            }
        }

        private int hostsShowEnd;
        public int HostsShowEnd
        {
            get
            {
                return hostsShowEnd;
            }
            private set
            {
                if (hostsShowEnd != value)
                {
                    hostsShowEnd = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("HostsShowEnd"));
                }
            }
        }


        /// <summary>
        /// VM ("server") charts are built in UpdateServerChartData from VmListModel items, one
        /// point per VM.
        /// </summary>
        private ChartSeries serverCpuSeries;
        public ChartSeries ServerCpuSeries
        {
            get
            {
                return serverCpuSeries;
            }
            private set
            {
                if (serverCpuSeries != value)
                {
                    serverCpuSeries = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("ServerCpuSeries"));
                }
            }
        }

        private ChartSeries serverMemSeries;
        public ChartSeries ServerMemSeries
        {
            get
            {
                return serverMemSeries;
            }
            private set
            {
                if (serverMemSeries != value)
                {
                    serverMemSeries = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("ServerMemSeries"));
                }
            }
        }

        private ChartSeries serverNetSeries;
        public ChartSeries ServerNetSeries
        {
            get
            {
                return serverNetSeries;
            }
            private set
            {
                if (serverNetSeries != value)
                {
                    serverNetSeries = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("ServerNetSeries"));
                }
            }
        }

        /// <summary>
        /// VM counters come from the "total_vms", "down_vms" and "active_vms" statistics keys, with
        /// 0 when absent.
        /// </summary>
        private int serversTotal;
        public int ServersTotal
        {
            get
            {
                return serversTotal;
            }
            private set
            {
                if (serversTotal != value)
                {
                    serversTotal = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("ServersTotal"));
                }
            }
        }

        private int serversDown;
        public int ServersDown
        {
            get
            {
                return serversDown;
            }
            private set
            {
                if (serversDown != value)
                {
                    serversDown = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("ServersDown"));
                }
            }
        }

        private int serversActive;
        public int ServersActive
        {
            get
            {
                return serversActive;
            }
            private set
            {
                if (serversActive != value)
                {
                    serversActive = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("ServersActive"));
                }
            }
        }

        /// <summary>
        /// 1-based range of VMs shown on the current VmListModel page, computed the same way as the
        /// host range.
        /// </summary>
        private int serversActiveShowStart;
        public int ServersActiveShowStart
        {
            get
            {
                return serversActiveShowStart;
            }
            private set
            {
                if (serversActiveShowStart != value)
                {
                    serversActiveShowStart = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("ServersActiveShowStart"));
                }
            }
        }

        private int serversActiveShowEnd;
        public int ServersActiveShowEnd
        {
            get
            {
                return serversActiveShowEnd;
            }
            private set
            {
                if (serversActiveShowEnd != value)
                {
                    serversActiveShowEnd = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("ServersActiveShowEnd"));
                }
            }
        }


        /// <summary>
        /// Single storage chart whose points are percent-used values, sorted with SortByY before
        /// assignment.
        /// </summary>
        private ChartSeries storageDomainSeries;
        public ChartSeries StorageDomainSeries
        {
            get
            {
                return storageDomainSeries;
            }
            private set
            {
                if (storageDomainSeries != value)
                {
                    storageDomainSeries = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("StorageDomainSeries"));
                }
            }
        }

        /// <summary>
        /// Storage counters come from the "total_storage_domains" and "active_storage_domains"
        /// keys, with 0 when absent.
        /// </summary>
        private int storageDomainsTotal;
        public int StorageDomainsTotal
        {
            get
            {
                return storageDomainsTotal;
            }
            private set
            {
                if (storageDomainsTotal != value)
                {
                    storageDomainsTotal = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("StorageDomainsTotal"));
                }
            }
        }

        private int storageDomainsActive;
        public int StorageDomainsActive
        {
            get
            {
                return storageDomainsActive;
            }
            private set
            {
                if (storageDomainsActive != value)
                {
                    storageDomainsActive = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("StorageDomainsActive"));
                }
            }
        }

        /// <summary>
        /// 1-based range of storage domains on the current page; the end is one less than the start
        /// when the page is empty.
        /// </summary>
        private int storageDomainsShowStart;
        public int StorageDomainsShowStart
        {
            get
            {
                return storageDomainsShowStart;
            }
            private set
            {
                if (storageDomainsShowStart != value)
                {
                    storageDomainsShowStart = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("StorageDomainsShowStart"));
                }
            }
        }

        private int storageDomainsShowEnd;
        public int StorageDomainsShowEnd
        {
            get
            {
                return storageDomainsShowEnd;
            }
            private set
            {
                if (storageDomainsShowEnd != value)
                {
                    storageDomainsShowEnd = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("StorageDomainsShowEnd"));
                }
            }
        }


        /// <summary>
        /// Collection returned by Frontend.RegisterSearch for error events in AsyncSearch; cleared
        /// in EnsureAsyncSearchStopped.
        /// </summary>
        private IEnumerable alerts;
        public IEnumerable Alerts
        {
            get
            {
                return alerts;
            }
            private set
            {
                if (alerts != value)
                {
                    alerts = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Alerts"));
                }
            }
        }

        #endregion

        /// <summary>
        /// Refresh timer, also used as the lock object shared by timer_Elapsed and the paging
        /// handlers.
        /// </summary>
        private readonly System.Timers.Timer timer = null;
        /// <summary>
        /// Context of the thread that constructed the model; every chart and counter update is
        /// marshalled onto it with Send.
        /// </summary>
        private readonly SynchronizationContext syncContext = null;
        /// <summary>
        /// Timer state remembered by SaveTimerStatusAndDisable so RestoreTimerStatus does not start
        /// a timer that was off before paging.
        /// </summary>
        private bool timerWasEnabled;
        /// <summary>
        /// Volatile because EnsureAsyncSearchStopped sets it on one thread while timer_Elapsed
        /// reads it on a timer thread to decide whether to re-enable.
        /// </summary>
        private volatile bool refreshStopped;

        /// <summary>
        /// Order matters here: the VM search string must exist before the list models are
        /// configured, and the commands must exist before DisablePagingCommands touches them.
        /// </summary>
        public MonitorModel(IUnityContainer container)
            : base(container)
        {
            Title = "Monitor";
            DefaultSearchString = "DataCenter:";
            SearchString = DefaultSearchString;

            InitVmDefaultSearchString();
            InitListModels();
            InitCommands();

            // Captured here so updates raised on timer threads reach the thread that created the
            // model.
            syncContext = SynchronizationContext.Current;

            // timer settins
            timer = new System.Timers.Timer(200/*need to start asap*/);
            // The timer is only wired here; AsyncSearch sets its interval and starts it.
            timer.Elapsed += new System.Timers.ElapsedEventHandler(timer_Elapsed);
        }

        /// <summary>
        /// Joins one "status=&lt;name&gt;" clause per listed state with " or ", giving e.g. "Vms:
        /// status=Up or status=PreparingForHibernate or … sortby cpu_usage desc".
        /// </summary>
        private void InitVmDefaultSearchString()
        {
            var vmActiveStatuses = new List<VMStatus>
            {
                VMStatus.Up, VMStatus.PreparingForHibernate, VMStatus.WaitForLaunch, VMStatus.SavingState, VMStatus. PoweringDown, VMStatus.Suspended, VMStatus.NotResponding, VMStatus.PoweringUp, VMStatus.RebootInProgress
            };
            string[] statuses = vmActiveStatuses.Select(a => string.Format("status={0}", a)).ToArray();
            string statusCondition = string.Join(" or ", statuses);
            VmDefaultSearchString = string.Format("Vms: {0} sortby cpu_usage desc", statusCondition);
        }

        /// <summary>
        /// Each inner model gets a default search, starts on it, and gets a page size; the refresh
        /// code reads Items right after executing a search command, within the same call.
        /// </summary>
        private void InitListModels()
        {
            // Init vm SearchableListModel()
            VmListModel = Container.Resolve<VmListModel>();
            VmListModel.DefaultSearchString = VmDefaultSearchString;
            VmListModel.SearchString = VmListModel.DefaultSearchString;
            VmListModel.SearchPageSize = VmSearchPageSize;
            VmListModel.IsAsync = false; // turning off async backend search

            // Init host SearchableListModel()
            HostListModel = Container.Resolve<HostListModel>();
            HostListModel.DefaultSearchString = HostDefaultSearchString;
            HostListModel.SearchString = HostListModel.DefaultSearchString;
            HostListModel.SearchPageSize = HostSearchPageSize;
            HostListModel.IsAsync = false; // turning off async backend search

            // Init storage SearchableListModel()
            StorageListModel = Container.Resolve<StorageListModel>();
            StorageListModel.DefaultSearchString = StorageDefaultSearchString;
            StorageListModel.SearchString = StorageListModel.DefaultSearchString;
            StorageListModel.SearchPageSize = StorageSearchPageSize;
            StorageListModel.IsAsync = false; // turning off async backend search
        }

        /// <summary>
        /// Each dashboard paging command wraps a local handler that also refreshes the matching
        /// chart; all start disabled until a refresh has run.
        /// </summary>
        private void InitCommands()
        {
            ServerNextPageCommand = new UICommand(new Action(SearchServerNextPage));
            ServerPreviousPageCommand = new UICommand(new Action(SearchServerPreviousPage));
            HostNextPageCommand = new UICommand(new Action(SearchHostNextPage));
            HostPreviousPageCommand = new UICommand(new Action(SearchHostPreviousPage));
            StorageNextPageCommand = new UICommand(new Action(SearchStorageNextPage));
            StoragePreviousPageCommand = new UICommand(new Action(SearchStoragePreviousPage));

            DisablePagingCommands();
        }

        /// <summary>
        /// Blocks user paging while a refresh or page change is in progress, so two searches on the
        /// same list model do not interleave.
        /// </summary>
        private void DisablePagingCommands()
        {
            ServerNextPageCommand.IsExecutionAllowed = false;
            ServerPreviousPageCommand.IsExecutionAllowed = false;
            HostNextPageCommand.IsExecutionAllowed = false;
            HostPreviousPageCommand.IsExecutionAllowed = false;
            StorageNextPageCommand.IsExecutionAllowed = false;
            StoragePreviousPageCommand.IsExecutionAllowed = false;
        }

        /// <summary>
        /// Copies each inner model's next/previous availability, so paging buttons follow the inner
        /// model's paging state after its latest search.
        /// </summary>
        private void RestorePagingCommands()
        {
            ServerNextPageCommand.IsExecutionAllowed = VmListModel.SearchNextPageCommand.IsExecutionAllowed;
            ServerPreviousPageCommand.IsExecutionAllowed = VmListModel.SearchPreviousPageCommand.IsExecutionAllowed;
            HostNextPageCommand.IsExecutionAllowed = HostListModel.SearchNextPageCommand.IsExecutionAllowed;
            HostPreviousPageCommand.IsExecutionAllowed = HostListModel.SearchPreviousPageCommand.IsExecutionAllowed;
            StorageNextPageCommand.IsExecutionAllowed = StorageListModel.SearchNextPageCommand.IsExecutionAllowed;
            StoragePreviousPageCommand.IsExecutionAllowed = StorageListModel.SearchPreviousPageCommand.IsExecutionAllowed;
        }

        /// <summary>
        /// Records the current state before turning the timer off, so a page change made while
        /// refreshing is stopped leaves it stopped.
        /// </summary>
        private void SaveTimerStatusAndDisable()
        {
            timerWasEnabled = timer.Enabled;
            if (timer.Enabled)
            {
                timer.Enabled = false;
            }
        }

        /// <summary>
        /// Sets the timer back to whatever SaveTimerStatusAndDisable recorded.
        /// </summary>
        private void RestoreTimerStatus()
        {
            timer.Enabled = timerWasEnabled;
        }

        /// <summary>
        /// Used server paging commands
        /// </summary>

        private void SearchServerNextPage()
        {
            // Taking the timer lock waits for any running timer_Elapsed to finish before the timer
            // is paused; the page search itself runs outside the lock.
            lock (timer)
            {
                SaveTimerStatusAndDisable();
            }
            DisablePagingCommands();
            VmListModel.SearchNextPageCommand.Execute();
            // A null Items is replaced by an empty list, so the update draws empty series and the
            // shown range ends one before its start.
            IEnumerable items = VmListModel.Items == null ? new List<IVdcQueryable>() : VmListModel.Items;
            // Statistics are fetched again so counters shown next to the new page are current.
            Dictionary<string, int> statistics = DataProvider.GetSystemStatistics();
            // Send blocks until UpdateServerChartData has run on the captured context; the update
            // reads items at index 0 and statistics at index 1.
            syncContext.Send(UpdateServerChartData, new ArrayList { items, statistics });
            // Paging is re-enabled only after the new page is drawn, using the inner model's state
            // after its page move.
            RestorePagingCommands();
            RestoreTimerStatus();
        }

        /// <summary>
        /// Same sequence as SearchServerNextPage, moving VmListModel one page back.
        /// </summary>
        private void SearchServerPreviousPage()
        {
            lock (timer)
            {
                SaveTimerStatusAndDisable();
            }
            DisablePagingCommands();
            VmListModel.SearchPreviousPageCommand.Execute();
            IEnumerable items = VmListModel.Items == null ? new List<IVdcQueryable>() : VmListModel.Items;
            Dictionary<string, int> statistics = DataProvider.GetSystemStatistics();
            syncContext.Send(UpdateServerChartData, new ArrayList { items, statistics });
            RestorePagingCommands();
            RestoreTimerStatus();
        }

        /// <summary>
        /// Used host paging commands. Couldn't merge whith server paging commands because it's different
        /// type list models and it's easier to process returned array list.
        /// </summary>

        private void SearchHostNextPage()
        {
            lock (timer)
            {
                SaveTimerStatusAndDisable();
            }
            DisablePagingCommands();
            HostListModel.SearchNextPageCommand.Execute();
            IEnumerable items = HostListModel.Items == null ? new List<IVdcQueryable>() : HostListModel.Items;
            Dictionary<string, int> statistics = DataProvider.GetSystemStatistics();
            syncContext.Send(UpdateHostChartData, new ArrayList { items, statistics });
            RestorePagingCommands();
            RestoreTimerStatus();
        }

        /// <summary>
        /// Same as SearchHostNextPage, moving HostListModel one page back.
        /// </summary>
        private void SearchHostPreviousPage()
        {
            lock (timer)
            {
                SaveTimerStatusAndDisable();
            }
            DisablePagingCommands();
            HostListModel.SearchPreviousPageCommand.Execute();
            IEnumerable items = HostListModel.Items == null ? new List<IVdcQueryable>() : HostListModel.Items;
            Dictionary<string, int> statistics = DataProvider.GetSystemStatistics();
            syncContext.Send(UpdateHostChartData, new ArrayList { items, statistics });
            RestorePagingCommands();
            RestoreTimerStatus();
        }

        /// <summary>
        /// Storage version of the paging sequence; the redraw re-sorts the storage series.
        /// </summary>
        private void SearchStorageNextPage()
        {
            lock (timer)
            {
                SaveTimerStatusAndDisable();
            }
            DisablePagingCommands();
            StorageListModel.SearchNextPageCommand.Execute();
            IEnumerable items = StorageListModel.Items == null ? new List<IVdcQueryable>() : StorageListModel.Items;
            Dictionary<string, int> statistics = DataProvider.GetSystemStatistics();
            syncContext.Send(UpdateStorageChartData, new ArrayList { items, statistics });
            RestorePagingCommands();
            RestoreTimerStatus();
        }

        /// <summary>
        /// Same as SearchStorageNextPage, moving StorageListModel one page back.
        /// </summary>
        private void SearchStoragePreviousPage()
        {
            lock (timer)
            {
                SaveTimerStatusAndDisable();
            }
            DisablePagingCommands();
            StorageListModel.SearchPreviousPageCommand.Execute();
            IEnumerable items = StorageListModel.Items == null ? new List<IVdcQueryable>() : StorageListModel.Items;
            Dictionary<string, int> statistics = DataProvider.GetSystemStatistics();
            syncContext.Send(UpdateStorageChartData, new ArrayList { items, statistics });
            RestorePagingCommands();
            RestoreTimerStatus();
        }

        /// <summary>
        /// Trims and lowercases before the prefix test, so "  DataCenter: x" matches and "Hosts:"
        /// does not.
        /// </summary>
        public override bool IsSearchStringMatch(string searchString)
        {
            return searchString.Trim().ToLower().StartsWith("datacenter");
        }

        /// <summary>
        /// The interval is reset to 200 ms because timer_Elapsed switches it to 10 s, so a
        /// restarted dashboard refreshes almost at once. refreshStopped is cleared before Start so
        /// the first tick re-enables the timer.
        /// </summary>
        protected override void AsyncSearch()
        {
            base.AsyncSearch();
            timer.Interval = 200/*need to start asap*/;
            refreshStopped = false;
            timer.Start();

            ObservableCollection<IVdcQueryable> result;
            // The error-event audit-log search result is exposed as Alerts; its id is kept in
            // AsyncSearchId.
            AsyncSearchId = Frontend.RegisterSearch("Events: severity=error", VdcCommon.Interfaces.SearchType.AuditLog, -1, out result);
            Alerts = result;
        }

        /// <summary>
        /// refreshStopped is set before Stop, so a tick already inside timer_Elapsed leaves the
        /// timer off when it ends. Only the host series and alerts are cleared; the VM and storage
        /// series and all counters keep their last values.
        /// </summary>
        internal override void EnsureAsyncSearchStopped()
        {
            base.EnsureAsyncSearchStopped();
            refreshStopped = true;
            timer.Stop();
            HostCpuSeries = null;
            HostMemSeries = null;
            HostNetSeries = null;
            Alerts = null;
        }

        /// <summary>
        /// Load a list of hosts from the server. To be used after user commands have been executed.
        /// </summary>
        private void BuildHostSeries()
        {
            Dictionary<string, int> statistics = DataProvider.GetSystemStatistics();
            BuildHostSeries(statistics);
        }

        /// <summary>
        /// Load a list of hosts from the server. To be used after user commands have been executed.
        /// </summary>
        private void BuildHostSeries(Dictionary<string, int> statistics)
        {
            // Runs the host search and then reads Items in the same call; refresh code elsewhere
            // depends on that same-call read.
            HostListModel.SearchCommand.Execute();
            IEnumerable items = HostListModel.Items == null ? new List<IVdcQueryable>() : HostListModel.Items;
            // Hands items and statistics to the captured context and waits for the charts to
            // update.
            syncContext.Send(UpdateHostChartData, new ArrayList { items, statistics });
        }

        /// <summary>
        /// Runs on the captured context with [items, statistics]. Every item must be a VDS, since
        /// foreach casts each element. Each host adds one point to each of the three series, and a
        /// null usage becomes 0. For example, a host at 42% CPU yields label "name\nCPU: 42%" and Y
        /// 42.
        /// </summary>
        private void UpdateHostChartData(object obj)
        {
            var list = obj as ArrayList;
            var statistics = list[1] as Dictionary<string, int>;
            HostsTotal = statistics.ContainsKey("total_vds") ? statistics["total_vds"] : 0;
            HostsActive = statistics.ContainsKey("active_vds") ? statistics["active_vds"] : 0;
            HostsDown = statistics.ContainsKey("down_vds") ? statistics["down_vds"] : 0;
            HostsMaintenance = statistics.ContainsKey("maintenance_vds") ? statistics["maintenance_vds"] : 0;

            var items = list[0] as IEnumerable;
            var cpuSeries = new ChartSeries();
            var memSeries = new ChartSeries();
            var netSeries = new ChartSeries();
            foreach (VDS item in items)
            {
                cpuSeries.Items.Add(new ChartSeriesItem
                {
                    X = string.Format("{0}\nCPU: {1}%", item.vds_name, item.usage_cpu_percent ?? 0),
                    Y = item.usage_cpu_percent ?? 0,
                    Status = item.status
                });
                memSeries.Items.Add(new ChartSeriesItem
                {
                    X = string.Format("{0}\nMemory: {1}%", item.vds_name, item.usage_mem_percent ?? 0),
                    Y = item.usage_mem_percent ?? 0,
                    Status = item.status
                });
                netSeries.Items.Add(new ChartSeriesItem
                {
                    X = string.Format("{0}\nNetwork: {1}%", item.vds_name, item.usage_network_percent ?? 0),
                    Y = item.usage_network_percent ?? 0,
                    Status = item.status
                });
            }

            HostCpuSeries = cpuSeries;
            HostMemSeries = memSeries;
            HostNetSeries = netSeries;
            // Example: page 2 with page size 30 gives start 31; with 12 hosts returned the end is
            // 42, and with none the end is 30.
            HostsShowStart = (HostListModel.SearchPageNumber - 1) * HostListModel.SearchPageSize + 1;
            HostsShowEnd = HostsShowStart - 1 + cpuSeries.Items.Count;
        }

        /// <summary>
        /// Load a list of servers from the server. To be used after user commands have been executed.
        /// </summary>
        private void BuildServerSeries()
        {
            Dictionary<string, int> statistics = DataProvider.GetSystemStatistics();
            BuildServerSeries(statistics);
        }

        /// <summary>
        /// Load a list of servers from the server. To be used after user commands have been executed.
        /// </summary>
        private void BuildServerSeries(Dictionary<string, int> statistics)
        {
            // Runs the VM search and reads Items immediately, as with the host charts.
            VmListModel.SearchCommand.Execute();
            IEnumerable items = VmListModel.Items == null ? new List<IVdcQueryable>() : VmListModel.Items;
            syncContext.Send(UpdateServerChartData, new ArrayList { items, statistics });
        }

        /// <summary>
        /// VM counterpart of UpdateHostChartData: items must be VM instances, null usage values
        /// chart as 0, and there is no maintenance counter.
        /// </summary>
        private void UpdateServerChartData(object obj)
        {
            var list = obj as ArrayList;
            var statistics = list[1] as Dictionary<string, int>;
            ServersTotal = statistics.ContainsKey("total_vms") ? statistics["total_vms"] : 0;
            ServersActive = statistics.ContainsKey("active_vms") ? statistics["active_vms"] : 0;
            ServersDown = statistics.ContainsKey("down_vms") ? statistics["down_vms"] : 0;

            var items = list[0] as IEnumerable;
            var cpuSeries = new ChartSeries();
            var memSeries = new ChartSeries();
            var netSeries = new ChartSeries();
            foreach (VM item in items)
            {
                cpuSeries.Items.Add(new ChartSeriesItem
                {
                    X = string.Format("{0}\nCPU: {1}%", item.vm_name, item.usage_cpu_percent ?? 0),
                    Y = item.usage_cpu_percent ?? 0,
                    Status = item.status
                });
                memSeries.Items.Add(new ChartSeriesItem
                {
                    X = string.Format("{0}\nMemory: {1}%", item.vm_name, item.usage_mem_percent ?? 0),
                    Y = item.usage_mem_percent ?? 0,
                    Status = item.status
                });
                netSeries.Items.Add(new ChartSeriesItem
                {
                    X = string.Format("{0}\nNetwork: {1}%", item.vm_name, item.usage_network_percent ?? 0),
                    Y = item.usage_network_percent ?? 0,
                    Status = item.status
                });
            }

            ServerCpuSeries = cpuSeries;
            ServerMemSeries = memSeries;
            ServerNetSeries = netSeries;
            // Example: page 1 with page size 50 and 50 VMs gives the range 1 to 50; page 3 gives a
            // start of 101.
            ServersActiveShowStart = (VmListModel.SearchPageNumber - 1) * VmListModel.SearchPageSize + 1;
            ServersActiveShowEnd = ServersActiveShowStart - 1 + cpuSeries.Items.Count;
        }

        /// <summary>
        /// Load a list of storages from the server. To be used after user commands have been executed.
        /// </summary>
        private void BuildStorageSeries()
        {
            Dictionary<string, int> statistics = DataProvider.GetSystemStatistics();
            BuildStorageSeries(statistics);
        }

        /// <summary>
        /// Load a list of storages from the server. To be used after user commands have been executed.
        /// </summary>
        private void BuildStorageSeries(Dictionary<string, int> statistics)
        {
            StorageListModel.SearchCommand.Execute();
            IEnumerable items = StorageListModel.Items == null ? new List<IVdcQueryable>() : StorageListModel.Items;
            syncContext.Send(UpdateStorageChartData, new ArrayList { items, statistics });
        }

        /// <summary>
        /// Runs on the captured context with [items, statistics]; each storage domain becomes one
        /// point labelled with available, used and total size.
        /// </summary>
        private void UpdateStorageChartData(object obj)
        {
            var list = obj as ArrayList;
            var statistics = list[1] as Dictionary<string, int>;
            StorageDomainsTotal = statistics.ContainsKey("total_storage_domains") ? statistics["total_storage_domains"] : 0;
            StorageDomainsActive = statistics.ContainsKey("active_storage_domains") ? statistics["active_storage_domains"] : 0;

            var items = list[0] as IEnumerable;
            var series = new ChartSeries();
            foreach (storage_domains item in items)
            {
                // Missing sizes count as 0, so a domain with no size data charts as 0% used.
                var available = item.available_disk_size ?? 0;
                var used = item.used_disk_size ?? 0;
                var total = available + used;
                series.Items.Add(new ChartSeriesItem
                {
                    X = string.Format("{0}\nAvail.: {1} GB\nUsed: {2} GB\nTotal: {3} GB", item.storage_name, available, used, total),
                    Y = total > 0 ? 100 * used / total : 0,
                    Status = item.storage_domain_shared_status
                });
            }

            // Sorted before assignment, so the view only ever receives the sorted series.
            series.SortByY();
            StorageDomainSeries = series;
            StorageDomainsShowStart = (StorageListModel.SearchPageNumber - 1) * StorageListModel.SearchPageSize + 1;
            StorageDomainsShowEnd = StorageDomainsShowStart - 1 + series.Items.Count;
        }

        /// <summary>
        /// Runs on a timer thread under the timer lock, so it never overlaps a paging handler's
        /// pause step. The interval switches to 10 s after the fast first tick. The Enabled check
        /// skips a tick already queued when the timer was turned off.
        /// </summary>
        void timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            lock (timer)
            {
                timer.Interval = UPDATE_INTERVAL * 1000/*To miliseconds*/;
                if (timer.Enabled)
                {
                    // disabling timer, executing updating logic, enabling timer
                    timer.Enabled = false;
                    DisablePagingCommands();

                    // One statistics snapshot is shared by all three builds, so the host, VM and
                    // storage counters come from the same fetch.
                    Dictionary<string, int> statistics = DataProvider.GetSystemStatistics();
                    // host statistics
                    BuildHostSeries(statistics);
                    // server statistics
                    BuildServerSeries(statistics);
                    // storage statistics
                    BuildStorageSeries(statistics);

                    // Paging availability is restored from the inner models, whose state the three
                    // searches just updated.
                    RestorePagingCommands();
                    // If EnsureAsyncSearchStopped ran during this refresh, refreshStopped is true
                    // and the timer stays off.
                    timer.Enabled = !refreshStopped;
                }
            }
        }
    }
}
