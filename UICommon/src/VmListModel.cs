using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Unity;
using VdcCommon;
using VdcCommon.Interfaces;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcFrontend;

namespace UI.Common
{
    /// <summary>
    /// List of virtual machines (the Virtual Machines tab): searches "Vms:", opens the new/edit,
    /// remove, run once, migrate, export, move, new template and tag dialogs in Window and runs
    /// their actions. The host, cluster, pool, template and user tabs list their machines through
    /// subclasses that set the search string.
    /// </summary>
    public class VmListModel : SearchableListModel
    {
        #region Properties

        private Model window;
        public Model Window
        {
            get { return window; }
            set
            {
                if (window != value)
                {
                    window = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Window"));
                }
            }
        }

        // A second dialog opened over Window (the export confirmation).
        private Model consequentWindow;
        public Model ConsequentWindow
        {
            get { return consequentWindow; }
            set
            {
                if (consequentWindow != value)
                {
                    consequentWindow = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("ConsequentWindow"));
                }
            }
        }

        // Console of the selected machine: VNC for a vnc display, SPICE otherwise.
        private ConsoleModel defaultConsoleModel;
        public ConsoleModel DefaultConsoleModel
        {
            get { return defaultConsoleModel; }
            set
            {
                if (defaultConsoleModel != value)
                {
                    defaultConsoleModel = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("DefaultConsoleModel"));
                }
            }
        }

        // ISO images offered by the Change CD menu, filled by RetrieveIsoImagesCommand.
        private IList<ChangeCDModel> isoImages;
        public IList<ChangeCDModel> IsoImages
        {
            get { return isoImages; }
            set
            {
                if (isoImages != value)
                {
                    isoImages = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("IsoImages"));
                }
            }
        }

        private List<CustomActionModel> customActions;
        public List<CustomActionModel> CustomActions
        {
            get { return customActions; }
            set
            {
                if (customActions != value)
                {
                    customActions = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("CustomActions"));
                }
            }
        }

        /// <summary>
        /// Id of the machine the guide opens for: the new machine's id after a successful add, or
        /// the one the view sets.
        /// </summary>
        public object GuideContext { get; set; }

        /// <summary>
        /// Ids of the selected machines, sent with a custom action; empty, not null, when there is
        /// no selection.
        /// </summary>
        protected object[] SelectedKeys
        {
            get
            {
                if (SelectedItems != null)
                {
                    // Every selected item must be a VM or the cast throws.
                    return SelectedItems.Cast<VM>().Select(a => a.vm_guid).Cast<object>().ToArray();
                }

                return new object[0];
            }
        }

        #endregion

        #region Commands

        public UICommand NewServerCommand { get; private set; }
        public UICommand NewDesktopCommand { get; private set; }
        public UICommand EditCommand { get; private set; }
        public UICommand RemoveCommand { get; private set; }
        public UICommand RunCommand { get; private set; }
        public UICommand PauseCommand { get; private set; }
        public UICommand StopCommand { get; private set; }
        public UICommand ShutdownCommand { get; private set; }
        public UICommand MigrateCommand { get; private set; }
        public UICommand NewTemplateCommand { get; private set; }
        public UICommand RunOnceCommand { get; private set; }
        public UICommand ExportCommand { get; private set; }
        public UICommand MoveCommand { get; private set; }
        public UICommand AssignTagsCommand { get; private set; }
        public UICommand RetrieveIsoImagesCommand { get; private set; }
        public UICommand GuideCommand { get; private set; }

        #endregion

        /// <summary>
        /// Carries the custom action from ExecuteAction to OnExecuteAction across the confirmation;
        /// a later ExecuteAction overwrites it.
        /// </summary>
        private int _actionId;
        /// <summary>
        /// Each console model is created on first need and then reused for every selected machine.
        /// </summary>
        private SpiceConsoleModel spiceConsoleModel;
        private VncConsoleModel vncConsoleModel;

        public VmListModel(IUnityContainer container)
            : base(container)
        {
            Title = "Virtual Machines";
            DefaultSearchString = "Vms:";
            SearchString = DefaultSearchString;

            NewServerCommand = new UICommand(NewServer);
            NewDesktopCommand = new UICommand(NewDesktop);
            EditCommand = new UICommand(Edit);
            RemoveCommand = new UICommand(Remove);
            RunCommand = new UICommand(Run);
            PauseCommand = new UICommand(Pause);
            StopCommand = new UICommand(Stop);
            ShutdownCommand = new UICommand(Shutdown);
            MigrateCommand = new UICommand(Migrate);
            NewTemplateCommand = new UICommand(NewTemplate);
            RunOnceCommand = new UICommand(RunOnce);
            ExportCommand = new UICommand(Export);
            MoveCommand = new UICommand(Move);
            AssignTagsCommand = new UICommand(AssignTags);
            RetrieveIsoImagesCommand = new UICommand(RetrieveIsoImages);
            GuideCommand = new UICommand(Guide);

            CustomActions = new List<CustomActionModel>();

            // Runs after every command exists, since it sets each one; with nothing selected all
            // commands start disabled.
            UpdateActionAvailability();

            // Paging stays available whatever the selection.
            SearchNextPageCommand.IsAvailable = true;
            SearchPreviousPageCommand.IsAvailable = true;
        }

        #region Search

        protected override void InitDetailModels()
        {
            base.InitDetailModels();
            DetailModels = new ObservableCollection<EntityModel>
            {
                Container.Resolve<VmGeneralModel>(),
                Container.Resolve<VmInterfaceListModel>(),
                Container.Resolve<VmDiskListModel>(),
                Container.Resolve<VmSnapshotListModel>(),
                Container.Resolve<VmAppListModel>(),
                Container.Resolve<VmEventListModel>()
            };
        }

        public override bool IsSearchStringMatch(string searchString)
        {
            // Matches any search that starts with "vm" in any case after trimming, e.g. " VMs:
            // name=a" gives true; a null string throws.
            return searchString.Trim().ToLower().StartsWith("vm");
        }

        protected override void SyncSearch()
        {
            base.SyncSearch();

            // MaxCount limits the result to one page of SearchPageSize machines.
            VdcQueryReturnValue ret = Frontend.RunQuery(VdcQueryType.Search, new SearchParameters(SearchString, SearchType.VM) { MaxCount = SearchPageSize });
            // A failed or missing result empties the list rather than keeping stale rows.
            if (ret != null && ret.Succeeded)
                Items = ((List<IVdcQueryable>)ret.ReturnValue).Cast<VM>().ToList();
            else
                Items = new List<VM>();
        }

        protected override void AsyncSearch()
        {
            base.AsyncSearch();

            ObservableCollection<IVdcQueryable> ret;
            // Items is set to the collection RegisterSearch hands back, not to a copy.
            AsyncSearchId = Frontend.RegisterSearch(SearchString, SearchType.VM, SearchPageSize, out ret);
            Items = ret;
        }

        protected override void Search()
        {
            base.Search();

            // Custom actions of the tab are read again on every search.
            CustomActions.Clear();
            // Each new model routes its Executed event to ExecuteAction.
            foreach (custom_actions ddb in DataProvider.GetCustomActionList(TabType.Vms))
            {
                CustomActionModel newCustomAction = new CustomActionModel();
                newCustomAction.Name.Value = ddb.action_name;
                newCustomAction.Description.Value = ddb.description;
                newCustomAction.Path.Value = ddb.path;
                newCustomAction.ActionId = ddb.action_id;
                newCustomAction.Executed += ExecuteAction;
                CustomActions.Add(newCustomAction);
            }
        }

        #endregion

        #region New, edit, remove

        private void NewServer()
        {
            New(VmType.Server, "New Server Virtual Machine");
        }

        private void NewDesktop()
        {
            New(VmType.Desktop, "New Desktop Virtual Machine");
        }

        private void New(VmType vmType, string title)
        {
            VmModel model = Container.Resolve<VmModel>();
            // Window is set first; OnSave later reads the model back from Window.
            Window = model;

            model.Title = title;
            model.IsNew = true;
            model.VmType = vmType;
            // The first data center that is up is preselected; its clusters and templates follow.
            model.DataCenter.Value = model.DataCenter.Options.Cast<storage_pool>().FirstOrDefault();

            WindowDecorator.SetIsOpen(model, true);
            WindowDecorator.SetCommands(model,
                new UICommand(OnSave) { Title = "OK", IsDefault = true },
                new UICommand(Cancel) { Title = "Cancel", IsCancel = true });
        }

        private void Edit()
        {
            // Needs one selected machine; EditCommand is allowed only when exactly one is
            // selected.
            VM vm = (VM)SelectedItem;

            VmModel model = Container.Resolve<VmModel>();
            Window = model;

            model.Title = vm.vm_type == VmType.Server ? "Edit Server Virtual Machine" : "Edit Desktop Virtual Machine";
            model.IsNew = false;
            model.VmType = vm.vm_type;

            // If the machine's data center is not among the options, it is loaded by id and made
            // the only option; if that lookup fails the value stays null.
            model.DataCenter.Value = model.DataCenter.Options.Cast<storage_pool>().FirstOrDefault(a => a.id == vm.storage_pool_id);
            if (model.DataCenter.Value == null)
            {
                storage_pool pool = DataProvider.GetDataCenterById(vm.storage_pool_id);
                if (pool != null)
                {
                    model.DataCenter.Options = new List<storage_pool> { pool };
                    model.DataCenter.Value = pool;
                }
            }
            // An existing machine cannot change data center, template, provisioning or storage
            // domain; only a new one chooses them.
            model.DataCenter.IsChangeAllowed = false;
            model.Template.IsChangeAllowed = false;
            model.Provisioning.IsChangeAllowed = false;
            model.StorageDomain.IsChangeAllowed = false;

            // With no cluster options the cluster is left empty.
            model.Cluster.Value = model.Cluster.Options == null ? null : model.Cluster.Options.Cast<VDSGroup>().FirstOrDefault(a => a.ID == vm.vds_group_id);
            model.Name.Value = vm.vm_name;
            model.Description.Value = vm.vm_description;
            model.MemSize.Value = vm.vm_mem_size_mb;
            model.OSType.Value = vm.vm_os;
            model.Domain.Value = vm.vm_domain;
            // An empty time zone leaves the dialog's own default in place.
            if (!string.IsNullOrEmpty(vm.time_zone))
                model.TimeZone.Value = vm.time_zone;
            model.DisplayProtocol.Value = model.DisplayProtocol.Options.Cast<EntityModel>().FirstOrDefault(a => (DisplayType)a.Entity == vm.default_display_type);
            model.UsbPolicy.Value = vm.usb_policy;
            model.NumOfMonitors.Value = vm.num_of_monitors;
            model.NumOfSockets.Value = (double)vm.num_of_sockets;
            model.TotalCPUCores.Value = (double)vm.num_of_cpus;
            model.IsStateless.Value = vm.is_stateless;
            model.BootSequence = vm.default_boot_sequence;

            // The CD field is editable only while an ISO is attached; OnSave keeps the path only
            // while it is editable and saves an empty string otherwise.
            bool isImagesAttached = !string.IsNullOrEmpty(vm.iso_path);
            model.CdImage.IsChangeAllowed = isImagesAttached;
            if (isImagesAttached)
                model.CdImage.Value = vm.iso_path;

            model.IsHighlyAvailable.Value = vm.auto_startup;

            // The stored priority is rounded so it can match an offered level; with no match
            // Priority stays null.
            int priority = DataProvider.RoundPriority(vm.priority);
            model.Priority.Value = model.Priority.Options.Cast<EntityModel>().FirstOrDefault(a => (int)a.Entity == priority);

            WindowDecorator.SetIsOpen(model, true);
            WindowDecorator.SetCommands(model,
                new UICommand(OnSave) { Title = "OK", IsDefault = true },
                new UICommand(Cancel) { Title = "Cancel", IsCancel = true });
        }

        /// <summary>
        /// Validates the dialog; an invalid field or a name another machine has keeps the dialog
        /// open with nothing sent. A new machine is added from scratch (blank template), as a
        /// clone of the template's disks, or thin on the template; the dialog closes on success,
        /// and the guide opens for a new machine.
        /// </summary>
        private void OnSave()
        {
            VmModel model = (VmModel)Window;

            // An invalid dialog stays open and nothing is sent.
            if (!model.Validate())
                return;

            // For an edit the selected machine is the one being changed; a new machine has none.
            VM selected = model.IsNew ? null : (VM)SelectedItem;
            string name = model.Name.ValueAs<string>();

            // A taken name passes only when editing and it is the machine's own name, compared
            // ignoring case: renaming "Web1" to "web1" is allowed.
            if (!DataProvider.IsVmNameUnique(name) && (selected == null || string.Compare(name, selected.vm_name, true) != 0))
            {
                model.Name.IsValueValid = false;
                model.Name.ValueInvalidityReasons.Add("Name must be unique.");
                model.IsGeneralTabValid = false;
                return;
            }

            // Edits start from StaticData.Clone(), so fields the dialog does not show keep their
            // stored values.
            VmStatic vm = selected != null ? (VmStatic)selected.StaticData.Clone() : new VmStatic();
            VmTemplate template = model.Template.ValueAs<VmTemplate>();
            if (model.IsNew)
            {
                // Only a new machine takes the chosen template; an existing one keeps its stored
                // template id.
                vm.vmt_guid = template.vmt_guid;
            }
            vm.vm_type = model.VmType;
            vm.vm_name = name;
            vm.description = model.Description.ValueAs<string>();
            vm.os = (VmOsType)model.OSType.Value;
            vm.num_of_monitors = model.NumOfMonitors.ValueAsInt32();
            // Hidden domain and time zone fields are saved as empty strings.
            vm.domain = model.Domain.IsAvailable ? model.Domain.ValueAs<string>() : string.Empty;
            vm.mem_size_mb = model.MemSize.ValueAsInt32();
            vm.vds_group_id = model.Cluster.ValueAs<VDSGroup>().ID;
            vm.time_zone = model.TimeZone.IsAvailable ? model.TimeZone.ValueAs<string>() : string.Empty;
            vm.num_of_sockets = model.NumOfSockets.ValueAsInt32();
            // Cores per socket by integer division: 8 cores on 2 sockets gives 4, 6 cores on 4
            // sockets gives 1 with the rest dropped; zero sockets throws DivideByZeroException.
            vm.cpu_per_socket = model.TotalCPUCores.ValueAsInt32() / model.NumOfSockets.ValueAsInt32();
            vm.default_display_type = (DisplayType)model.DisplayProtocol.ValueAs<EntityModel>().Entity;
            vm.usb_policy = (UsbPolicy)model.UsbPolicy.Value;
            // Auto-suspend is always turned off on save.
            vm.is_auto_suspend = false;
            vm.is_stateless = model.IsStateless.ValueAsBoolean();
            vm.default_boot_sequence = model.BootSequence;
            vm.priority = (int)model.Priority.ValueAs<EntityModel>().Entity;
            vm.iso_path = model.CdImage.IsChangeAllowed ? (string)model.CdImage.Value : string.Empty;
            vm.auto_startup = (bool)model.IsHighlyAvailable.Value;
            VDS defaultHost = model.DefaultHost.ValueAs<VDS>();
            // No host chosen, or a host with id -1, is stored as no dedicated host (null).
            vm.dedicated_vm_for_vds = defaultHost == null || defaultHost.vds_id == -1 ? (int?)null : defaultHost.vds_id;

            VdcReturnValueBase ret;
            if (!model.IsNew)
            {
                ret = Frontend.RunAction(VdcActionType.UpdateVm, new VmManagementParametersBase(vm));
            }
            else
            {
                storage_domains storageDomain = model.StorageDomain.ValueAs<storage_domains>();
                // With no storage domain chosen, Guid.Empty is sent.
                Guid storageDomainId = storageDomain != null ? storageDomain.id : Guid.Empty;

                if (template.vmt_guid == Guid.Empty)
                {
                    // The scratch path sends an empty disk list.
                    ret = Frontend.RunAction(VdcActionType.AddVmFromScratch, new AddVmFromScratchParameters(vm, new List<DiskImageBase>(), storageDomainId));
                }
                else if (model.IsProvisioningClone())
                {
                    // Clone: each template disk is copied with the volume type chosen in the dialog.
                    StorageType storageType = storageDomain != null ? storageDomain.storage_type : StorageType.UNKNOWN;
                    // Keyed by disk name: two disks with one name make ToDictionary throw
                    // ArgumentException; no disks sends an empty map.
                    Dictionary<string, DiskImageBase> disks = (model.Disks ?? new List<DiskModel>()).ToDictionary(a => a.Name, a =>
                    {
                        VolumeType volumeType = (VolumeType)a.VolumeType.SelectedItem;
                        // The format follows the chosen volume type and the domain's storage type,
                        // which is UNKNOWN when no domain is chosen.
                        return new DiskImageBase { volume_type = volumeType, volume_format = DataProvider.GetDiskVolumeFormat(volumeType, storageType) };
                    });
                    ret = Frontend.RunAction(VdcActionType.AddVmFromTemplate, new AddVmFromTemplateParameters(vm, disks, storageDomainId));
                }
                else
                {
                    // The thin path sends no per-disk settings, only the domain id.
                    ret = Frontend.RunAction(VdcActionType.AddVm, new VmManagementParametersBase(vm) { StorageDomainId = storageDomainId });
                }
            }

            if (ret != null && ret.Succeeded)
            {
                // Cancel clears Window before Guide opens its own dialog into it.
                Cancel();
                if (model.IsNew)
                {
                    // ActionReturnValue is kept as the new machine's id; Guide casts it to Guid.
                    GuideContext = ret.ActionReturnValue;
                    Guide();
                }
            }
        }

        private void Remove()
        {
            ConfirmationModel model = Container.Resolve<ConfirmationModel>();
            Window = model;

            model.Title = "Remove Virtual Machine(s)";
            model.Message = "Virtual Machine(s)";
            // A lazy query: the names are read from SelectedItems when the dialog enumerates them,
            // not now.
            model.Items = SelectedItems.Cast<VM>().Select(a => a.vm_name);

            WindowDecorator.SetIsOpen(model, true);
            WindowDecorator.SetCommands(model,
                new UICommand(OnRemove) { Title = "OK", IsDefault = true },
                new UICommand(Cancel) { Title = "Cancel", IsCancel = true });
        }

        private void OnRemove()
        {
            // Acts on the selection at the time OK is pressed.
            Frontend.RunMultipleActions(VdcActionType.RemoveVm,
                SelectedItems.Cast<VM>().Select(a => (VdcActionParametersBase)new RemoveVmParameters(a.vm_guid, false)).ToList());
            Cancel();
        }

        #endregion

        #region Run, pause, stop, shutdown

        private void Run()
        {
            // Each machine runs stateless or not by its own flag.
            Frontend.RunMultipleActions(VdcActionType.RunVm,
                SelectedItems.Cast<VM>().Select(a => (VdcActionParametersBase)new RunVmParams(a.vm_guid) { RunAsStateless = a.is_stateless }).ToList());
        }

        private void Pause()
        {
            Frontend.RunMultipleActions(VdcActionType.PauseVm,
                SelectedItems.Cast<VM>().Select(a => (VdcActionParametersBase)new VmOperationParameterBase(a.vm_guid)).ToList());
        }

        private void Stop()
        {
            Confirm("Stop Virtual Machine(s)", "Are you sure you want to Stop the following Virtual Machines?", OnStop);
        }

        private void OnStop()
        {
            Frontend.RunMultipleActions(VdcActionType.StopVm,
                SelectedItems.Cast<VM>().Select(a => (VdcActionParametersBase)new StopVmParameters(a.vm_guid, StopVmTypeEnum.NORMAL)).ToList());
            Cancel();
        }

        private void Shutdown()
        {
            Confirm("Shut down Virtual Machine(s)", "Are you sure you want to Shut down the following Virtual Machines?", OnShutdown);
        }

        private void OnShutdown()
        {
            Frontend.RunMultipleActions(VdcActionType.ShutdownVm,
                SelectedItems.Cast<VM>().Select(a => (VdcActionParametersBase)new ShutdownVmParameters(a.vm_guid, true)).ToList());
            Cancel();
        }

        /// <summary>
        /// Shared confirmation for stop and shutdown; onOk acts on the selection at the time OK is
        /// pressed.
        /// </summary>
        private void Confirm(string title, string message, Action onOk)
        {
            ConfirmationModel model = Container.Resolve<ConfirmationModel>();
            Window = model;

            model.Title = title;
            model.Message = message;
            model.Items = SelectedItems.Cast<VM>().Select(a => a.vm_name);

            WindowDecorator.SetIsOpen(model, true);
            WindowDecorator.SetCommands(model,
                new UICommand(onOk) { Title = "OK", IsDefault = true },
                new UICommand(Cancel) { Title = "Cancel", IsCancel = true });
        }

        #endregion

        #region Migrate

        /// <summary>
        /// A host can be picked only when every selected machine is in one cluster; the offered
        /// hosts are that cluster's up hosts but the one the first machine runs on.
        /// </summary>
        private void Migrate()
        {
            List<VM> vms = SelectedItems.Cast<VM>().ToList();
            // First() throws on an empty selection; MigrateCommand is allowed only with at least
            // one selected.
            VM vm = vms.First();

            MigrateModel model = Container.Resolve<MigrateModel>();
            Window = model;
            model.Title = "Migrate Virtual Machine(s)";

            model.VmsOnSameCluster = vms.All(a => a.vds_group_id == vm.vds_group_id);
            List<VDS> hosts = DataProvider.GetUpHostListByCluster(vm.vds_group_name, vm.run_on_vds);
            model.Hosts.Options = hosts;
            model.Hosts.Value = hosts.FirstOrDefault();
            // A manual choice needs one cluster and at least one host; otherwise only automatic
            // selection is left, which is also the default.
            model.IsHostSelAvailable = model.VmsOnSameCluster && hosts.Count > 0;
            model.IsAutoSelect = true;

            WindowDecorator.SetIsOpen(model, true);
            WindowDecorator.SetCommands(model,
                new UICommand(OnMigrate) { Title = "OK", IsDefault = true },
                new UICommand(Cancel) { Title = "Cancel", IsCancel = true });
        }

        private void OnMigrate()
        {
            MigrateModel model = (MigrateModel)Window;

            // Automatic selection ignores the Hosts field.
            if (model.IsAutoSelect)
            {
                Frontend.RunMultipleActions(VdcActionType.MigrateVm,
                    SelectedItems.Cast<VM>().Select(a => (VdcActionParametersBase)new MigrateVmParameters(true, a.vm_guid)).ToList());
            }
            else
            {
                VDS host = model.Hosts.ValueAs<VDS>();
                if (host == null)
                {
                    // A manual choice without a host keeps the dialog open and sends nothing.
                    model.Hosts.IsValueValid = false;
                    model.Hosts.ValueInvalidityReasons.Add("A host must be chosen.");
                    return;
                }
                Frontend.RunMultipleActions(VdcActionType.MigrateVmToServer,
                    SelectedItems.Cast<VM>().Select(a => (VdcActionParametersBase)new MigrateVmToServerParameters(a.vm_guid, host.vds_id)).ToList());
            }

            Cancel();
        }

        #endregion

        #region New template

        private void NewTemplate()
        {
            // Only name and description are asked for; the template is built from the machine's
            // stored data.
            VM vm = (VM)SelectedItem;

            VmModel model = Container.Resolve<VmModel>();
            Window = model;

            model.Title = "New Template";
            model.VmType = vm.vm_type;
            // The name starts empty, so one must be typed.
            model.Name.Value = string.Empty;
            model.Description.Value = vm.vm_description;

            WindowDecorator.SetIsOpen(model, true);
            WindowDecorator.SetCommands(model,
                new UICommand(OnNewTemplate) { Title = "OK", IsDefault = true },
                new UICommand(Cancel) { Title = "Cancel", IsCancel = true });
        }

        /// <summary>
        /// Only the name is checked: it may not be empty, hold spaces or be taken by another
        /// template.
        /// </summary>
        private void OnNewTemplate()
        {
            VmModel model = (VmModel)Window;
            VM vm = (VM)SelectedItem;

            model.Name.IsValueValid = true;
            model.Name.Accept(new NotEmptyValidator());
            model.Name.Accept(new RegexValidator { Expression = RegexValidator.NoSpacesRegex, Message = RegexValidator.NoSpacesMessage });
            model.IsGeneralTabValid = model.Name.IsValueValid;
            if (!model.Name.IsValueValid)
                return;

            string name = model.Name.ValueAs<string>();
            // Uniqueness is checked only after the format passes, so a malformed name never
            // reaches the lookup.
            if (!DataProvider.IsTemplateNameUnique(name))
            {
                model.Name.IsValueValid = false;
                model.Name.ValueInvalidityReasons.Add("Name must be unique.");
                model.IsGeneralTabValid = false;
                return;
            }

            VdcReturnValueBase ret = Frontend.RunAction(VdcActionType.AddVmTemplate,
                new AddVmTemplateParameters(vm.StaticData, name, model.Description.ValueAs<string>()));
            // On failure the dialog stays open.
            if (ret != null && ret.Succeeded)
                Cancel();
        }

        #endregion

        #region Run once

        private void RunOnce()
        {
            VM vm = (VM)SelectedItem;

            RunOnceModel model = Container.Resolve<RunOnceModel>();
            Window = model;
            model.Title = "Run Virtual Machine(s)";

            model.AttachFloppy.Value = false;
            // Floppy and ISO lists come from the machine's data center; the ISO list also takes
            // the host it runs on.
            model.FloppyImage.Options = DataProvider.GetFloppyImageList(vm.storage_pool_id);
            model.AttachIso.Value = false;
            List<string> isoImages = DataProvider.GetIrsImageList(vm.storage_pool_id, vm.run_on_vds, false);
            model.IsoImage.Options = isoImages;
            // The first ISO is preselected, or null when there is none; AttachIso starts off
            // either way.
            model.IsoImage.Value = isoImages.FirstOrDefault();

            List<EntityModel> displayProtocols = new List<EntityModel>
            {
                new EntityModel(Container) { Title = "Spice", Entity = DisplayType.qxl },
                new EntityModel(Container) { Title = "VNC", Entity = DisplayType.vnc }
            };
            model.DisplayProtocol.Options = displayProtocols;
            // A display type other than qxl or vnc leaves the protocol unselected, and OnRunOnce
            // then sends UseVnc as null.
            model.DisplayProtocol.Value = displayProtocols.FirstOrDefault(a => (DisplayType)a.Entity == vm.default_display_type);
            model.RunAsStateless = vm.is_stateless;

            WindowDecorator.SetIsOpen(model, true);
            WindowDecorator.SetCommands(model,
                new UICommand(OnRunOnce) { Title = "OK", IsDefault = true },
                new UICommand(Cancel) { Title = "Cancel", IsCancel = true });
        }

        private void OnRunOnce()
        {
            RunOnceModel model = (RunOnceModel)Window;
            VM vm = (VM)SelectedItem;

            if (!model.Validate())
                return;

            EntityModel displayProtocol = model.DisplayProtocol.ValueAs<EntityModel>();
            // Only the single selected machine is run; RunOnceCommand is allowed only with one
            // selected.
            RunVmParams param = new RunVmParams(vm.vm_guid)
            {
                BootSequence = model.BootSequence.Sequence,
                DiskPath = model.AttachIso.ValueAsBoolean() ? model.IsoImage.ValueAs<string>() : string.Empty,
                FloppyPath = model.FloppyImagePath,
                KvmEnable = model.HwAcceleration,
                RunAndPause = model.RunAndPause,
                UseVnc = displayProtocol != null ? (DisplayType)displayProtocol.Entity == DisplayType.vnc : (bool?)null,
                RunAsStateless = model.RunAsStateless,
                Reinitialize = model.Reinitialize
            };

            Frontend.RunMultipleActions(VdcActionType.RunVmOnce, new List<VdcActionParametersBase> { param });
            Cancel();
        }

        #endregion

        #region Export, move

        /// <summary>
        /// Offers the export domains of the first machine's data center; with none, or none
        /// active, only Close is offered.
        /// </summary>
        private void Export()
        {
            // Domains come from the first selected machine's data center; the several-data-centers
            // check below makes that the data center of all of them.
            VM vm = (VM)SelectedItem;

            ExportVmModel model = Container.Resolve<ExportVmModel>();
            Window = model;
            model.Title = "Export Virtual Machine";

            List<storage_domains> domains = DataProvider.GetStorageDomainList(vm.storage_pool_id).Where(a => a.storage_domain_type == StorageDomainType.ImportExport).ToList();
            model.Storage.Options = domains;
            model.Storage.Value = domains.FirstOrDefault();

            // The dialog opens even when export is impossible; the problem is then shown in it
            // with Close as the only command.
            WindowDecorator.SetIsOpen(model, true);

            string problem = null;
            // Checked in this order and only the first problem is shown; export is refused for
            // inactive domains only when every one is inactive, so a single active domain is
            // enough.
            if (SelectedItems.Cast<VM>().GroupBy(a => a.storage_pool_id).Count() > 1)
                problem = "Virtual Machines reside on several Data Centers. Make sure the exported Virtual Machines reside on the same Data Center.";
            else if (domains.Count == 0)
                problem = "There is no Export Domain to export the Virtual Machine into. Please attach an Export Domain to the Virtual Machine's Data Center.";
            else if (domains.All(a => a.status != StorageDomainStatus.Active))
                problem = "The relevant Export Domain in not active. Please activate it.";

            if (problem != null)
            {
                model.CollapseSnapshots.IsChangeAllowed = false;
                model.ForceOverride.IsChangeAllowed = false;
                MessageDecorator.SetHasMessage(model, true);
                MessageDecorator.SetMessage(model, problem);
                WindowDecorator.SetCommands(model,
                    new UICommand(Cancel) { Title = "Close", IsDefault = true, IsCancel = true });
                return;
            }

            WindowDecorator.SetCommands(model,
                new UICommand(OnExport) { Title = "OK", IsDefault = true },
                new UICommand(Cancel) { Title = "Cancel", IsCancel = true });
        }

        /// <summary>
        /// Without collapsing, a machine's template must be on the export domain too; when some are
        /// missing, a confirmation opens in ConsequentWindow before the export runs.
        /// </summary>
        private void OnExport()
        {
            ExportVmModel model = (ExportVmModel)Window;
            if (!model.Validate())
                return;

            storage_domains domain = model.Storage.ValueAs<storage_domains>();
            List<string> missingTemplates = new List<string>();
            if (!model.CollapseSnapshots.ValueAsBoolean())
            {
                // Machines with an empty template id have no template to look for.
                List<VM> withTemplate = SelectedItems.Cast<VM>().Where(a => a.vmt_guid != Guid.Empty).ToList();
                if (withTemplate.Count > 0)
                {
                    // Templates are read through a data center the domain belongs to; with none,
                    // or a failed query, every machine with a template counts as missing.
                    storage_pool pool = DataProvider.GetFirstStoragePoolByStorageDomain(domain.id);
                    Dictionary<VmTemplate, List<DiskImage>> exported = null;
                    if (pool != null)
                    {
                        VdcQueryReturnValue ret = Frontend.RunQuery(VdcQueryType.GetTemplatesFromExportDomain,
                            new GetAllFromExportDomainQueryParamenters(pool.id, domain.id) { GetAll = true });
                        if (ret != null && ret.Succeeded && ret.ReturnValue != null)
                            exported = (Dictionary<VmTemplate, List<DiskImage>>)ret.ReturnValue;
                    }
                    // Each entry reads like "web1 (template base)".
                    missingTemplates = withTemplate
                        .Where(a => exported == null || !exported.Keys.Any(b => b.vmt_guid == a.vmt_guid))
                        .Select(a => string.Format("{0} (template {1})", a.vm_name, a.vmt_name)).ToList();
                }
            }

            if (missingTemplates.Count > 0)
            {
                ConfirmationModel confirm = Container.Resolve<ConfirmationModel>();
                // Window stays open beneath; DoExport reads its values and closes both dialogs.
                ConsequentWindow = confirm;
                confirm.Title = "Template(s) not Found on Export Domain";
                confirm.Message = "The following Virtual Machines are based on templates that are not on the Export Domain. Export anyway?";
                confirm.Items = missingTemplates;
                WindowDecorator.SetIsOpen(confirm, true);
                WindowDecorator.SetCommands(confirm,
                    new UICommand(DoExport) { Title = "OK", IsDefault = true },
                    new UICommand(CancelConsequent) { Title = "Cancel", IsCancel = true });
                return;
            }

            DoExport();
        }

        private void DoExport()
        {
            ExportVmModel model = (ExportVmModel)Window;
            Guid storageDomainId = model.Storage.ValueAs<storage_domains>().id;

            Frontend.RunMultipleActions(VdcActionType.ExportVm,
                SelectedItems.Cast<VM>().Select(a => (VdcActionParametersBase)new MoveVmParameters(a.vm_guid, storageDomainId)
                {
                    // Force override and collapse apply alike to every selected machine.
                    ForceOverride = model.ForceOverride.ValueAsBoolean(),
                    CopyCollapse = model.CollapseSnapshots.ValueAsBoolean()
                }).ToList());

            CancelConsequent();
            Cancel();
        }

        private void Move()
        {
            VM vm = (VM)SelectedItem;

            ListModel model = Container.Resolve<ListModel>();
            Window = model;
            model.Title = "Move Virtual Machine";

            // Active data domains of the machine's data center but the one its disks are on.
            storage_domains current = DataProvider.GetStorageDomainByDiskList(DataProvider.GetVmDiskList(vm.vm_guid));
            // With no current domain found, no domain is excluded; the list is sorted by name.
            List<EntityModel> items = DataProvider.GetStorageDomainList(vm.storage_pool_id)
                .Where(a => (a.storage_domain_type == StorageDomainType.Data || a.storage_domain_type == StorageDomainType.Master)
                    && a.status.GetValueOrDefault() == StorageDomainStatus.Active
                    && (current == null || a.id != current.id))
                .OrderBy(a => a.storage_name)
                .Select(a => new EntityModel(Container) { Entity = a }).ToList();
            model.Items = items;
            // All start unchecked, so OK without a choice does nothing.
            items.Each(a => Selector.SetIsSelected(a, false));

            WindowDecorator.SetIsOpen(model, true);
            if (items.Count == 0)
            {
                MessageDecorator.SetMessage(model, "There is no active Storage Domain to move the Virtual Machine into.");
                MessageDecorator.SetHasMessage(model, true);
                WindowDecorator.SetCommands(model,
                    new UICommand(Cancel) { Title = "Close", IsDefault = true, IsCancel = true });
            }
            else
            {
                WindowDecorator.SetCommands(model,
                    new UICommand(OnMove) { Title = "OK", IsDefault = true },
                    new UICommand(Cancel) { Title = "Cancel", IsCancel = true });
            }
        }

        private void OnMove()
        {
            ListModel model = (ListModel)Window;
            // If several domains are checked, only the first is used.
            storage_domains domain = model.Items.Cast<EntityModel>().Where(Selector.GetIsSelected).Select(a => (storage_domains)a.Entity).FirstOrDefault();
            // OK with no domain checked does nothing and leaves the dialog open.
            if (domain == null)
                return;

            Frontend.RunMultipleActions(VdcActionType.MoveVm,
                SelectedItems.Cast<VM>().Select(a => (VdcActionParametersBase)new MoveVmParameters(a.vm_guid, domain.id)).ToList());
            Cancel();
        }

        #endregion

        #region Tags

        private void AssignTags()
        {
            TagListModel tagListModel = Container.Resolve<TagListModel>();
            Window = tagListModel;
            tagListModel.Title = "Assign Tags";

            // The value is true when a tag is on every selected machine, false when on only some.
            IDictionary<int, bool> attachedTags = GetAttachedTagsToSelectedVms();

            // A tag on every selected machine shows checked, on some of them indeterminate (null).
            tagListModel.Items.Cast<TagModel>().First().EachRecursive(a => a.Children, (a, b) =>
            {
                if (attachedTags.ContainsKey(a.Id))
                {
                    if (attachedTags[a.Id])
                        a.Selection = true;
                    else
                        a.Selection = null;
                }
            });

            WindowDecorator.SetIsOpen(tagListModel, true);
            WindowDecorator.SetCommands(tagListModel,
                new UICommand(OnAssignTags) { Title = "OK", IsDefault = true },
                new UICommand(Cancel) { Title = "Cancel", IsCancel = true });
        }

        private IDictionary<int, bool> GetAttachedTagsToSelectedVms()
        {
            // Tags on no selected machine are absent from the result.
            Dictionary<int, bool> tagsDictionary = new Dictionary<int, bool>();
            List<Guid> vmIds = SelectedItems.Cast<VM>().Select(a => a.vm_guid).ToList();

            List<tags> allAttachedTags = vmIds.SelectMany(a => DataProvider.GetAttachedTagsToVm(a)).ToList();
            // One entry per tag the comparer treats as equal, however many machines carry it.
            List<tags> distinctTags = allAttachedTags.Distinct(new TagsEqualityComparer()).ToList();

            // A tag is on all when its count equals the machine count: with 3 machines, a tag
            // found 3 times gives true, found 2 times gives false.
            distinctTags.Each(a => tagsDictionary.Add(a.tag_id, allAttachedTags.Count(b => b.tag_id == a.tag_id) == vmIds.Count));
            return tagsDictionary;
        }

        private void OnAssignTags()
        {
            TagListModel tagListModel = (TagListModel)Window;
            List<Guid> vmIds = SelectedItems.Cast<VM>().Select(a => a.vm_guid).ToList();
            // Computed again at OK time so the change is measured against the current tags.
            IDictionary<int, bool> attachedTags = GetAttachedTagsToSelectedVms();
            List<int> tagsToAttach = new List<int>();
            List<int> tagsToDetach = new List<int>();

            tagListModel.Items.Cast<TagModel>().First().EachRecursive(a => a.Children, (a, b) =>
            {
                if (a.Selection == true)
                {
                    // A checked tag is attached when it was missing from any machine; the attach
                    // sends every selected id.
                    if (!attachedTags.ContainsKey(a.Id) || !attachedTags[a.Id])
                        tagsToAttach.Add(a.Id);
                }
                else if (a.Selection == false && attachedTags.ContainsKey(a.Id))
                {
                    // An unchecked tag is detached from all if any machine had it; an
                    // indeterminate (null) tag is left as it is.
                    tagsToDetach.Add(a.Id);
                }
            });

            Frontend.RunMultipleActions(VdcActionType.AttachVmsToTag, tagsToAttach.Select(a => new AttachEntityToTagParameters(a, vmIds)).ToList<VdcActionParametersBase>());
            Frontend.RunMultipleActions(VdcActionType.DetachVmFromTag, tagsToDetach.Select(a => new AttachEntityToTagParameters(a, vmIds)).ToList<VdcActionParametersBase>());
            Cancel();
        }

        #endregion

        #region Change CD, guide, custom actions

        /// <summary>
        /// Lists the ISO images of the machine's data center plus an eject item; choosing one
        /// changes the machine's CD.
        /// </summary>
        private void RetrieveIsoImages()
        {
            VM vm = SelectedItem as VM;
            if (vm == null)
            {
                // An empty list, not null, when no machine is selected.
                IsoImages = new List<ChangeCDModel>();
                return;
            }

            List<ChangeCDModel> items = new List<ChangeCDModel>();
            foreach (string iso in DataProvider.GetIrsImageList(vm.storage_pool_id, vm.run_on_vds, false))
            {
                items.Add(new ChangeCDModel { Title = iso });
            }
            // ChangeCD recognises this entry by its label and sends an empty path to eject.
            items.Add(new ChangeCDModel { Title = SpiceConsoleModel.EjectLabel });
            items.Each(a => a.Executed += ChangeCD);
            IsoImages = items;
        }

        private void ChangeCD(object sender, EventArgs e)
        {
            VM vm = SelectedItem as VM;
            ChangeCDModel model = (ChangeCDModel)sender;
            if (vm == null)
                return;

            Frontend.RunMultipleActions(VdcActionType.ChangeDisk, new List<VdcActionParametersBase>
            {
                new ChangeDiskCommandParameters(vm.vm_guid, model.Title == SpiceConsoleModel.EjectLabel ? string.Empty : model.Title)
            });
        }

        private void Guide()
        {
            VmGuideModel model = Container.Resolve<VmGuideModel>();
            Window = model;

            model.Title = "New Virtual Machine - Guide Me";
            // GuideContext must hold a Guid or the cast throws; a null context opens the guide
            // with no machine.
            model.Entity = GuideContext != null ? DataProvider.GetVmById((Guid)GuideContext) : null;

            WindowDecorator.SetIsOpen(model, true);
            WindowDecorator.SetCommands(model,
                new UICommand(Cancel) { Title = "Configure Later", IsDefault = true, IsCancel = true });
        }

        private void ExecuteAction(object sender, EventArgs e)
        {
            ConfirmationModel model = Container.Resolve<ConfirmationModel>();
            Window = model;
            // The sender is expected to be a CustomActionModel.
            _actionId = (sender as CustomActionModel).ActionId;

            model.Title = "Run Custom Action";
            model.Message = string.Format("Are you sure you want to run the Custom Action '{0}' on following Virtual Machine(s)?", (sender as CustomActionModel).Name.Value);
            // An empty name list when there is no selection.
            model.Items = SelectedItems != null ? SelectedItems.Cast<VM>().Select(a => a.vm_name) : new string[0];

            WindowDecorator.SetIsOpen(model, true);
            WindowDecorator.SetCommands(model,
                new UICommand(OnExecuteAction) { Title = "OK", IsDefault = true },
                new UICommand(Cancel) { Title = "Cancel", IsCancel = true });
        }

        private void OnExecuteAction()
        {
            // Sends the ids of the selection at the time OK is pressed.
            Frontend.RunAction(VdcActionType.RunCustomAction, new RunCustomActionParameters(_actionId, SelectedKeys));
            Cancel();
        }

        #endregion

        /// <summary>
        /// Closes the open dialog; safe to call when none is open.
        /// </summary>
        protected void Cancel()
        {
            // Also closes any second dialog so it is not left open over a closed Window.
            CancelConsequent();
            if (Window != null)
            {
                WindowDecorator.SetIsOpen(Window, false);
                Window = null;
            }
        }

        private void CancelConsequent()
        {
            if (ConsequentWindow != null)
            {
                WindowDecorator.SetIsOpen(ConsequentWindow, false);
                ConsequentWindow = null;
            }
        }

        #region Availability

        protected override void OnSelectedItemChanged()
        {
            base.OnSelectedItemChanged();
            UpdateActionAvailability();
            // Only a change of the single selected item updates the console.
            UpdateConsoleModel();
        }

        protected override void SelectedItemsChanged()
        {
            base.SelectedItemsChanged();
            // A change of the selected set updates availability only; the console follows
            // SelectedItem.
            UpdateActionAvailability();
        }

        protected override void SelectedItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.SelectedItemPropertyChanged(sender, e);

            // Only status and display_type changes of the selected item are acted on; other
            // properties are ignored.
            switch (e.PropertyName)
            {
                case "status":
                    UpdateActionAvailability();
                    break;
                case "display_type":
                    UpdateConsoleModel();
                    break;
            }
        }

        /// <summary>
        /// The console follows the selected machine's display: VNC for vnc, SPICE otherwise.
        /// </summary>
        private void UpdateConsoleModel()
        {
            VM vm = SelectedItem as VM;
            if (vm == null)
            {
                DefaultConsoleModel = null;
                return;
            }

            ConsoleModel console;
            if (vm.display_type == DisplayType.vnc)
            {
                console = vncConsoleModel ?? (vncConsoleModel = Container.Resolve<VncConsoleModel>());
            }
            else
            {
                console = spiceConsoleModel ?? (spiceConsoleModel = Container.Resolve<SpiceConsoleModel>());
            }
            // Switching machines only changes the shared model's Entity.
            console.Entity = vm;
            DefaultConsoleModel = console;
        }

        private void UpdateActionAvailability()
        {
            // A null selection counts as empty, which disables every command.
            IList items = SelectedItems ?? new ArrayList();
            VM vm = SelectedItem as VM;
            // Single needs exactly one item and SelectedItem to be a VM.
            bool single = items.Count == 1 && vm != null;

            // Each command also asks VdcActionUtils.CanExecute whether its action is allowed for
            // the selection.
            EditCommand.IsExecutionAllowed = single && VdcActionUtils.CanExecute(items, typeof(VM), VdcActionType.UpdateVm);
            RemoveCommand.IsExecutionAllowed = items.Count > 0 && VdcActionUtils.CanExecute(items, typeof(VM), VdcActionType.RemoveVm);
            RunCommand.IsExecutionAllowed = items.Count > 0 && VdcActionUtils.CanExecute(items, typeof(VM), VdcActionType.RunVm);
            PauseCommand.IsExecutionAllowed = items.Count > 0 && VdcActionUtils.CanExecute(items, typeof(VM), VdcActionType.PauseVm);
            StopCommand.IsExecutionAllowed = items.Count > 0 && VdcActionUtils.CanExecute(items, typeof(VM), VdcActionType.StopVm);
            ShutdownCommand.IsExecutionAllowed = items.Count > 0 && VdcActionUtils.CanExecute(items, typeof(VM), VdcActionType.ShutdownVm);
            MigrateCommand.IsExecutionAllowed = items.Count > 0 && VdcActionUtils.CanExecute(items, typeof(VM), VdcActionType.MigrateVm);
            NewTemplateCommand.IsExecutionAllowed = single && VdcActionUtils.CanExecute(items, typeof(VM), VdcActionType.AddVmTemplate);
            RunOnceCommand.IsExecutionAllowed = single && VdcActionUtils.CanExecute(items, typeof(VM), VdcActionType.RunVmOnce);
            ExportCommand.IsExecutionAllowed = items.Count > 0 && VdcActionUtils.CanExecute(items, typeof(VM), VdcActionType.ExportVm);
            MoveCommand.IsExecutionAllowed = single && VdcActionUtils.CanExecute(items, typeof(VM), VdcActionType.MoveVm);
            // Tags have no action check: any non-empty selection allows it.
            AssignTagsCommand.IsExecutionAllowed = items.Count > 0;
            RetrieveIsoImagesCommand.IsExecutionAllowed = single && VdcActionUtils.CanExecute(items, typeof(VM), VdcActionType.ChangeDisk);
            // The guide needs one machine and has no action check.
            GuideCommand.IsExecutionAllowed = single;
        }

        #endregion
    }
}
