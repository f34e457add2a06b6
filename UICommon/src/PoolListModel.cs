/*
 * Drives the pool list. It searches pools synchronously through RunQuery or asynchronously through
 * RegisterSearch, and each Search rebuilds the custom actions for the pools tab. New, Edit, Remove
 * and each custom action open a dialog, store it in Window, and attach OK and Cancel commands. The
 * OK handlers (OnSave, OnRemove, OnExecuteAction) read Window and the current selection, send
 * backend actions through Frontend, and then call Cancel, which closes the dialog and clears
 * Window. Selection changes recompute whether Edit and Remove may run.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using VdcCommon;
using VdcFrontend;
using Unity;
using VdcCommon.Interfaces;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcDAL;

namespace UI.Common
{
    /// <summary>
    /// Model that responsible to provide data needed for MainView when displays pool lists
    /// </summary>
    public class PoolListModel : SearchableListModel
    {
        public UICommand NewCommand { get; private set; }
        public UICommand EditCommand { get; private set; }
        public UICommand RemoveCommand { get; private set; }
        /// <summary>
        /// Holds the one dialog currently open. OK handlers cast it back to its model type, and
        /// Cancel closes and clears it.
        /// </summary>
        public Model Window { get; private set; }

        List<CustomActionModel> customActions;
        public List<CustomActionModel> CustomActions
        {
            get { return customActions; }
            set { if (customActions != value) { customActions = value; OnPropertyChanged(new PropertyChangedEventArgs("CustomActions")); } }
        }

        /// <summary>
        /// Projects the selection to pool ids boxed as object. With no selection it gives an empty
        /// array, so a custom action is then sent with zero keys.
        /// </summary>
        protected object[] SelectedKeys
        {
            get
            {
                if (SelectedItems != null)
                {
                    return SelectedItems.Cast<vm_pools>().Select(a => a.vm_pool_id).Cast<object>().ToArray();
                }
                else
                {
                    return new object[] { };
                }
            }
        }

        public PoolListModel(IUnityContainer container)
            : base(container)
        {
            Title = "Pools";
            DefaultSearchString = "Pools:";
            SearchString = DefaultSearchString;

            NewCommand = new UICommand(New);
            EditCommand = new UICommand(Edit);
            RemoveCommand = new UICommand(Remove);

            // The list is created once and Search then clears and refills it in place. In-place
            // changes do not raise PropertyChanged for CustomActions; only the setter does.
            CustomActions = new List<CustomActionModel>();

            // Update Action Availability
            UpdateActionAvailability();

            // Enable search pagination
            SearchNextPageCommand.IsAvailable = true;
            SearchPreviousPageCommand.IsAvailable = true;
        }

        /// <summary>
        /// Carries the action chosen in executeAction until OnExecuteAction sends it. Opening
        /// another custom action dialog first overwrites it.
        /// </summary>
        private int _actionId;
        private void executeAction(object sender, EventArgs e)
        {
            ConfirmationModel confirmationWindow = Container.Resolve<ConfirmationModel>();
            Window = confirmationWindow;

            // The handler is subscribed only to CustomActionModel.Executed in Search, so sender is
            // expected to be a CustomActionModel.
            _actionId = (sender as CustomActionModel).ActionId;
            confirmationWindow.Title = "Run Custom Action";
            if (SelectedItems != null)
            {
                confirmationWindow.Message = String.Format("Are you sure you want to run the Custom Action '{0}' on following Pool(s)?", (sender as CustomActionModel).Name.Value);
                confirmationWindow.Items = SelectedItems.Cast<vm_pools>().Select(a=>a.vm_pool_name);
            } else {
                  confirmationWindow.Message = String.Format("Are you sure you want to run the Custom Action '{0}'?", (sender as CustomActionModel).Name.Value);
            }

            WindowDecorator.SetIsOpen(confirmationWindow, true);
            WindowDecorator.SetCommands(confirmationWindow,
                new UICommand(OnExecuteAction) { Title = "OK", IsDefault = true },
                new UICommand(Cancel) { Title = "Cancel", IsCancel = true });
        }

        private void OnExecuteAction()
        {
            // The keys are read when OK is pressed, not when the dialog opened. A selection
            // changed in between is what gets sent.
            RunCustomActionParameters runCustomActionParameters = new RunCustomActionParameters(_actionId, SelectedKeys);
            Frontend.RunAction(VdcActionType.RunCustomAction, runCustomActionParameters);

            Cancel();
        }

        protected override void InitDetailModels()
        {
            base.InitDetailModels();

            // Replaces whatever the base created, leaving three detail tabs: general, VMs and
            // users.
            DetailModels = new ObservableCollection<EntityModel> { 
                Container.Resolve<PoolGeneralModel>(), 
                Container.Resolve<PoolVmListModel>(),
                Container.Resolve<PoolUserListModel>() };
        }

        public override bool IsSearchStringMatch(string searchString)
        {
            // Case-insensitive prefix check after trimming. For example " Pools: name=x" matches,
            // and so does any text starting with "pool".
            return searchString.Trim().ToLower().StartsWith("pool");
        }

        protected override void SyncSearch()
        {
            base.SyncSearch();

            // Results are capped at SearchPageSize. A null or failed result empties the list
            // instead of keeping the previous items.
            VdcQueryReturnValue returnValue = Frontend.RunQuery(VdcQueryType.Search, new SearchParameters(SearchString, SearchType.VmPools) { MaxCount = SearchPageSize });

            if (returnValue != null && returnValue.Succeeded)
            {
                Items = ((List<IVdcQueryable>)returnValue.ReturnValue).Cast<vm_pools>().ToList();
            }
            else
            {
                Items = new List<vm_pools>();
            }
        }

        protected override void AsyncSearch()
        {
            base.AsyncSearch();

            ObservableCollection<IVdcQueryable> asyncResult;
            // Items is bound to the collection handed back through the out parameter, and the
            // returned id is kept in AsyncSearchId.
            AsyncSearchId = Frontend.RegisterSearch(SearchString, SearchType.VmPools, SearchPageSize, out asyncResult);
            Items = asyncResult;
        }

        protected override void Search()
        {
            base.Search();

            // Clearing first keeps repeated searches from piling up duplicate entries. Each search
            // builds new CustomActionModel objects and subscribes to them.
            CustomActions.Clear();
            
            IEnumerable<custom_actions> actions = DataProvider.GetCustomActionList(TabType.Pools);
            foreach (custom_actions action in actions)
            {
                CustomActionModel customAction = new CustomActionModel();
                customAction.Name.Value = action.action_name;
                customAction.Description.Value = action.description;
                customAction.Path.Value = action.path;
                customAction.ActionId = action.action_id;

                // Running the custom action opens the confirmation dialog in executeAction rather
                // than running immediately.
                customAction.Executed += executeAction;

                CustomActions.Add(customAction);
            }
        }

        /// <summary>
        /// The dialog starts as a new desktop pool. OnSave later reads IsNew to choose
        /// AddVmPoolWithVms.
        /// </summary>
        void New()
        {
            PoolModel pool = Container.Resolve<PoolModel>();
            Window = pool;
            pool.Title = "New Pool";
            pool.IsNew = true;
           
            // For the beginning assume user wants to create desktop pool
            pool.VmType = VmType.Desktop;

            // Set the default datacenter to be first on the list
            pool.DataCenter.Value = pool.DataCenter.Options.Cast<storage_pool>().FirstOrDefault();
            
            // Open window
            WindowDecorator.SetIsOpen(pool, true);
            WindowDecorator.SetCommands(pool,
                new UICommand(OnSave) { Title = "OK", IsDefault = true },
                new UICommand(Cancel) { Title = "Cancel", IsCancel = true });
        }

        /// <summary>
        /// Edit runs only with exactly one selected item (see UpdateActionAvailability). The first
        /// VM returned for the pool's name supplies the VM-level settings shown in the dialog.
        /// </summary>
        void Edit()
        {
            vm_pools pool = (vm_pools)SelectedItem;
            VM vm = DataProvider.GetVmList(pool.vm_pool_name).FirstOrDefault();
            
            PoolModel poolModel = Container.Resolve<PoolModel>();
            Window = poolModel;
            poolModel.Title = "Edit Pool";
            poolModel.VmType = VmType.Desktop;
            poolModel.Name.Value = pool.vm_pool_name;
            poolModel.Description.Value = pool.vm_pool_description;
            poolModel.AssignedVms = pool.vm_assigned_count;
            
            // Picks the option whose Entity equals the pool's type; it stays null when none
            // matches.
            poolModel.PoolType.Value = poolModel.PoolType.Options.Cast<EntityModel>().FirstOrDefault(a => (VmPoolType)a.Entity == pool.vm_pool_type);
            
            if(pool.vm_pool_type == VmPoolType.TimeLease)
            {
                poolModel.LeaseTimePeriod.Value = pool.DefaultTimeInDays;
                // Adding the TimeSpan to DateTime.MinValue turns a time of day into text in the
                // current culture's short time format. OnSave parses it back with the "t" pattern,
                // so both sides must use the same culture. For example 08:30 may show as "8:30
                // AM".
                poolModel.LeaseStartTime.Value = (DateTime.MinValue + (TimeSpan)pool.DefaultStartTime).ToShortTimeString();
                poolModel.LeaseEndTime.Value = (DateTime.MinValue + (TimeSpan)pool.DefaultEndTime).ToShortTimeString();
            }

            // A pool with a VM is bound to that VM's data center and template, so both are locked.
            if (vm != null)
            {
                // Set specific DataCenter, disable the DataCenter selection and the template selection
                poolModel.DataCenter.Value = poolModel.DataCenter.Options.Cast<storage_pool>().FirstOrDefault(a=>a.id == vm.storage_pool_id);
                poolModel.DataCenter.IsChangeAllowed = false;
                poolModel.Template.IsChangeAllowed = false;

                // The datacenter was not selected, Which means it was deleted or something else
                if (poolModel.DataCenter.Value == null)
                {
                    // Falls back to a one-item list holding the VM's data center looked up by id.
                    var datacenter = new List<storage_pool> { DataProvider.GetDataCenterById(vm.storage_pool_id) };
                    poolModel.DataCenter.Options = datacenter;
                    poolModel.DataCenter.Value = datacenter[0]; 
                }
                

                // Add template details and disable changing it
                List<VmTemplate> templates = new List<VmTemplate>();
                VmTemplate template = DataProvider.GetTemplateByID(vm.vmt_guid);
                if (template != null)
                {
                    templates.Add(template);
                }
                poolModel.Template.Options = templates;
                poolModel.Template.Value = template;


                //Setup the default host
                poolModel.DefaultHost.Value = poolModel.DefaultHost.Options.Cast<VDS>().FirstOrDefault(a => a.vds_id == (vm.dedicated_vm_for_vds ?? -1));
                
                // Setup VM info
                poolModel.MemSize.Value = vm.vm_mem_size_mb;
                poolModel.OSType.Value = vm.vm_os;
                poolModel.Domain.Value = vm.vm_domain;
                if (!String.IsNullOrEmpty(vm.time_zone))
                    poolModel.TimeZone.Value = vm.time_zone;
                poolModel.DisplayProtocol.Value = poolModel.DisplayProtocol.Options.Cast<EntityModel>().FirstOrDefault(a => (DisplayType)a.Entity == vm.default_display_type);
                poolModel.UsbPolicy.Value = vm.usb_policy;

                // Number of monitors
                poolModel.NumOfMonitors.Value = vm.num_of_monitors;

                // Number of Sockets and  CPU cores
                poolModel.NumOfSockets.Value = (double)vm.num_of_sockets;
                poolModel.TotalCPUCores.Value = (double)vm.num_of_cpus;

                // Boot sequence
                poolModel.BootSequence = vm.default_boot_sequence;

                // Ad Image
                bool useCd = !String.IsNullOrEmpty(vm.iso_path);
                // CdImage.IsChangeAllowed doubles as the "attach ISO" flag. OnSave writes iso_path
                // only when it is true, otherwise an empty string.
                poolModel.CdImage.IsChangeAllowed = useCd;
                if(useCd)
                    poolModel.CdImage.Value = vm.iso_path;

                // Setup Storage access Input (will be determined by the one of the storage domains available for the VM
                var disks = DataProvider.GetVmDiskList(vm.vm_guid);
                // Only the first disk's storage id is used. If there are no disks or it has no id,
                // the storage domain options are left as they were.
                if(disks.Count > 0 && disks[0].storage_id.HasValue)
                {
                    var domain = DataProvider.GetStorageDomainById(disks[0].storage_id.Value); // Only the first disk is needed as all disks should have the same domain.

                    poolModel.StorageDomain.Options = new List<storage_domains> { domain };
                    poolModel.StorageDomain.Value = domain;
                }
                poolModel.StorageDomain.IsChangeAllowed = false; // Changing the Storage Domain while editing a pool is not yet supported!!!
            }
            else
            {
                // With no VM in the pool, the data center defaults to the first option and the
                // template and data center stay editable.
                poolModel.DataCenter.Value = poolModel.DataCenter.Options.Cast<storage_pool>().FirstOrDefault();
            }

            // In case of old pool, the cluster doesnt appear in the options
            List<VDSGroup> clusters = new List<VDSGroup>();
            // When the cluster list is not loaded or lacks the pool's cluster, the pool's own cluster
            // is offered alone; a cluster that cannot be found leaves the list empty and Value null.
            if (poolModel.Cluster.Options == null || !poolModel.Cluster.Options.Cast<VDSGroup>().Any(a => a.ID == pool.vds_group_id))
            {
                VDSGroup cluster = DataProvider.GetClusterById(pool.vds_group_id);
                if (cluster != null)
                {
                    clusters.Add(cluster);
                }
                
                poolModel.Cluster.Options = clusters;
            }
            // Value comes from whichever Options list is now in place. It is null when the pool's
            // cluster was not found.
            poolModel.Cluster.Value = poolModel.Cluster.Options.Cast<VDSGroup>().FirstOrDefault(a => a.ID == pool.vds_group_id);
            // The cluster can be changed only for a pool that has no VM.
            poolModel.Cluster.IsChangeAllowed = vm == null;

            // We do not allow changing Storage Domain or the provisioning type after the initial wizard
            poolModel.Provisioning.IsChangeAllowed = false;
            // This is set regardless of whether a VM was found, so the storage domain is locked in
            // both branches.
            poolModel.StorageDomain.IsChangeAllowed = false;

            // Open window
            WindowDecorator.SetIsOpen(poolModel, true);
            WindowDecorator.SetCommands(poolModel,
                new UICommand(OnSave) { Title = "OK", IsDefault = true },
                new UICommand(Cancel) { Title = "Cancel", IsCancel = true });
        }

        /// <summary>
        /// Remove is allowed only with at least one selected pool, so the dialog lists one or more
        /// pool names.
        /// </summary>
        void Remove()
        {
            // Display confirmation window
            ConfirmationModel confirmationWindow = Container.Resolve<ConfirmationModel>();
            Window = confirmationWindow;

            confirmationWindow.Title = "Remove Pool(s)";
            confirmationWindow.Message = "Pool(s)";
            confirmationWindow.Items = SelectedItems.Cast<vm_pools>().Select(a => a.vm_pool_name);

            WindowDecorator.SetIsOpen(confirmationWindow, true);
            WindowDecorator.SetCommands(confirmationWindow,
                new UICommand(OnRemove) { Title = "OK", IsDefault = true },
                new UICommand(Cancel) { Title = "Cancel", IsCancel = true });
        }

        void OnRemove()
        {
            // Sends one RemoveVmPool parameter per pool selected when OK is pressed, as a single
            // batch.
            Frontend.RunMultipleActions(VdcActionType.RemoveVmPool,
                SelectedItems.Cast<vm_pools>().Select(a => (VdcActionParametersBase)new VmPoolParametersBase(a.vm_pool_id)).ToList()
                );

            Cancel();
        }

        void OnSave()
        {
            PoolModel poolModel = (PoolModel)Window;
            // A new pool starts empty. An edit starts from the Clone() of SelectedItem, and that
            // pool is what gets sent.
            vm_pools pool = poolModel.IsNew ? new vm_pools() : (vm_pools)((vm_pools)SelectedItem).Clone();

            // Validate input
            if (!poolModel.Validate())
            {
                return;
            }

            // Check pool name uniqueness
            string newName = poolModel.Name.ValueAs<string>();
            // A name is rejected only when it is taken and differs, ignoring case, from the pool's
            // current name, so keeping the name on edit passes. For a new pool vm_pool_name is
            // null, so Compare is never 0 and a taken name fails.
            if (!DataProvider.IsPoolNameUnique(newName) && string.Compare(newName, pool.vm_pool_name, true) != 0)
            {
                poolModel.Name.IsValueValid = false;
                poolModel.Name.ValueInvalidityReasons.Add("Name must be unique.");
                poolModel.IsGeneralTabValid = false;
                return;
            }

            // Setup pool input
            pool.vm_pool_name = poolModel.Name.ValueAs<string>();
            pool.vm_pool_description = poolModel.Description.ValueAs<string>();
            pool.vds_group_id = poolModel.Cluster.ValueAs<VDSGroup>().ID;
            // The -1 host option means no dedicated host and becomes null.
            int? dedicatedHost = (poolModel.DefaultHost.ValueAs<VDS>().vds_id == -1) ? (int?)null : poolModel.DefaultHost.ValueAs<VDS>().vds_id;
            pool.vm_pool_type = (VmPoolType)((EntityModel)poolModel.PoolType.Value).Entity;
            if (pool.vm_pool_type == VmPoolType.TimeLease)
            {
                pool.DefaultTimeInDays = poolModel.LeaseTimePeriod.ValueAsInt32();
                // "t" is the culture's short time pattern, matching what Edit wrote. Text that
                // does not fit it makes ParseExact throw FormatException.
                pool.DefaultStartTime = DateTime.ParseExact((string)poolModel.LeaseStartTime.Value, "t", CultureInfo.CurrentCulture).TimeOfDay;
                pool.DefaultEndTime = DateTime.ParseExact((string)poolModel.LeaseEndTime.Value, "t", CultureInfo.CurrentCulture).TimeOfDay;
            }

            // Setup VM input
            VmStatic vm = new VmStatic
            {
                vmt_guid = poolModel.Template.ValueAs<VmTemplate>().vmt_guid,
                vm_name = newName,
                os = (VmOsType)poolModel.OSType.Value,
                num_of_monitors = poolModel.NumOfMonitors.ValueAsInt32(),
                domain = poolModel.Domain.IsAvailable ? poolModel.Domain.ValueAs<string>() : string.Empty,

                mem_size_mb = poolModel.MemSize.ValueAsInt32(),
                vds_group_id = poolModel.Cluster.ValueAs<VDSGroup>().ID,
                time_zone = poolModel.TimeZone.IsAvailable ? poolModel.TimeZone.ValueAs<string>() : string.Empty,

                num_of_sockets = poolModel.NumOfSockets.ValueAsInt32(), 
                cpu_per_socket = poolModel.TotalCPUCores.ValueAsInt32() / poolModel.NumOfSockets.ValueAsInt32(),

                default_display_type = (DisplayType)poolModel.DisplayProtocol.ValueAs<EntityModel>().Entity,
                usb_policy = (UsbPolicy)poolModel.UsbPolicy.Value,
                is_auto_suspend = false,
                is_stateless = false,
                default_boot_sequence = poolModel.BootSequence,
                iso_path = poolModel.CdImage.IsChangeAllowed ? (string)poolModel.CdImage.Value : string.Empty,
                dedicated_vm_for_vds = dedicatedHost,
            };

            // Setup VM input
            AddVmPoolWithVmsParameters parameters = new AddVmPoolWithVmsParameters(pool, vm, poolModel.IsAddVMMode ? poolModel.NumOfDesktops.ValueAsInt32() : 0, 0) { StorageDomainId = poolModel.StorageDomain.ValueAs<storage_domains>().id };

            // The same parameters serve both add and update. The VM count is NumOfDesktops only in
            // add-VM mode and 0 otherwise.
            if (poolModel.IsNew)
            {
                Frontend.RunMultipleActions(VdcActionType.AddVmPoolWithVms, new List<VdcActionParametersBase> { parameters });
            }
            else
            {
                Frontend.RunMultipleActions(VdcActionType.UpdateVmPoolWithVms, new List<VdcActionParametersBase> { parameters });
            }

            Cancel();
        }

        /// <summary>
        /// Does nothing when no dialog is open, so calling it twice is harmless.
        /// </summary>
        void Cancel()
        {
            if (Window != null)
            {
                WindowDecorator.SetIsOpen(Window, false);
                Window = null;
            }
        }

        /// <summary>
        /// This hook and the two below all recompute availability, so single selection,
        /// multi-selection and property edits each update the buttons.
        /// </summary>
        protected override void OnSelectedItemChanged()
        {
            base.OnSelectedItemChanged();
            UpdateActionAvailability();
        }

        protected override void SelectedItemsChanged()
        {
            base.SelectedItemsChanged();
            UpdateActionAvailability();
        }

        protected override void SelectedItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.SelectedItemPropertyChanged(sender, e);
            UpdateActionAvailability();
        }

        /// <summary>
        /// Update action buttons availability
        /// </summary>
        void UpdateActionAvailability()
        {
            // Edit needs exactly one selected pool. Remove needs at least one, and
            // VdcActionUtils.CanExecute must also allow RemoveVmPool for the selection.
            EditCommand.IsExecutionAllowed = SelectedItem != null && SelectedItems != null && SelectedItems.Count == 1;
            RemoveCommand.IsExecutionAllowed = SelectedItems != null && SelectedItems.Count > 0 && VdcActionUtils.CanExecute(SelectedItems, typeof(vm_pools), VdcActionType.RemoveVmPool);
        }
    }
}
