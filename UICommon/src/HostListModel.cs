/*
 * Drives the hosts list screen. It searches for hosts, keeps a set of commands whose availability
 * follows the current selection, and opens dialog models for adding, editing, approving, removing,
 * tagging, fencing, power and custom actions. Each command handler resolves a dialog model from
 * the container, stores it in Window, opens it through WindowDecorator, and binds OK to an On...
 * handler and Cancel to Cancel. The On... handler reads the dialog and the selected hosts, sends
 * actions through Frontend, then closes the dialog. Saving a host can open a second
 * power-management confirmation in ConfirmWindow on top of Window. Custom actions are reloaded on
 * every search, and their confirm and execute steps share the _actionId field.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using VdcDAL;
using Unity;
using System.Collections.ObjectModel;
using VdcFrontend;
using VdcCommon.VdcQueries;
using VdcCommon.VdcAction;
using VdcCommon.Interfaces;
using VdcCommon;


namespace UI.Common
{
    // Host ListModel
    public partial class HostListModel : SearchableListModel
    {
        // Id of the custom action to run
        private int _actionId;

        #region Properties
        // Current window model
        private Model window;
        public Model Window
        {
            get { return window; }
            set
            {
                // The equality check stops PropertyChanged from firing when the same model is
                // assigned again. Cancel assigns null here to mark that no dialog is open.
                if (window != value)
                {
                    window = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Window"));
                }
            }
        }
        // Confirmation window model
        private Model confirmWindow;
        public Model ConfirmWindow
        {
            get { return confirmWindow; }
            set
            {
                // Kept apart from Window so that a confirmation can open while the host dialog
                // stays open underneath. CancelConfirm closes only this one.
                if (confirmWindow != value)
                {
                    confirmWindow = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("ConfirmWindow"));
                }
            }
        }

        // PowerManagement status
        private bool isPowerManagementEnabled;
        public bool IsPowerManagementEnabled
        {
            get { return isPowerManagementEnabled; }
            set
            {
                // Written only by UpdateActionAvailability. It is true when at least one of
                // Restart, Start or Stop is allowed.
                if (isPowerManagementEnabled != value)
                {
                    isPowerManagementEnabled = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("IsPowerManagementEnabled"));
                }
            }
        }

        // List of custom actions list
        private List<CustomActionModel> customActions;
        public List<CustomActionModel> CustomActions
        {
            get { return customActions; }
            set
            {
                // Search clears and refills this same list in place. So this notification fires
                // only for a new list, as in the constructor, and not when its contents change.
                if (customActions != value)
                {
                    customActions = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("CustomActions"));
                }
            }
        }

        // List of ids all selected hosts
        protected Object[] SelectedKeys
        {
            get
            {
                // With no selection, an empty array is returned instead of null, so
                // RunCustomActionParameters always receives an array.
                if (SelectedItems != null)
                {
                    // Projects each selected VDS to its vds_id and boxes it as Object. The first
                    // Cast throws if an item is not a VDS.
                    return SelectedItems.Cast<VDS>().Select(a => a.vds_id).Cast<Object>().ToArray();
                }
                return new Object[0];
            }
        }
        #endregion

        #region Commands
        // New command
        public UICommand NewCommand { get; private set; }
        // Edit command
        public UICommand EditCommand { get; private set; }
        // Remove command
        public UICommand RemoveCommand { get; private set; }
        // Activate command
        public UICommand ActivateCommand { get; private set; }
        // Maintenance command
        public UICommand MaintenanceCommand { get; private set; }
        // Approve host command
        public UICommand ApproveCommand { get; private set; }
        // Restart command
        public UICommand RestartCommand { get; private set; }
        // Start command
        public UICommand StartCommand { get; private set; }
        // Stop command
        public UICommand StopCommand { get; private set; }

        // Manual fence command
        public UICommand ManualFenceCommand { get; private set; }

        // Assign Tags command
        public UICommand AssignTagsCommand { get; private set; }
        #endregion

        // ctor
        public HostListModel(IUnityContainer container)
            : base(container)
        {
            Title = "Hosts";

            // IsSearchStringMatch accepts any search text that starts with "host", ignoring case,
            // so this prefix keeps the default search within this model.
            DefaultSearchString = "Host:";
            SearchString = DefaultSearchString;

            RemoveCommand = new UICommand(Remove);
            ActivateCommand = new UICommand(Activate);
            MaintenanceCommand = new UICommand(Maintenance);

            EditCommand = new UICommand(Edit);
            NewCommand = new UICommand(New);

            ApproveCommand = new UICommand(Approve);
            RestartCommand = new UICommand(Restart);
            StartCommand = new UICommand(Start);
            StopCommand = new UICommand(Stop);
            ManualFenceCommand = new UICommand(ManualFence);
            AssignTagsCommand = new UICommand(AssignTags);

            CustomActions = new List<CustomActionModel>();

            // Runs after every command is created, because it writes their IsExecutionAllowed.
            // With nothing selected, each command here ends up disallowed.
            UpdateActionAvailability();
            // The paging commands stay available whatever the selection is.
            SearchNextPageCommand.IsAvailable = true;
            SearchPreviousPageCommand.IsAvailable = true;
        }

        private void AssignTags()
        {
            TagListModel tagListModel = Container.Resolve<TagListModel>();
            Window = tagListModel;
            tagListModel.Title = "Assign Tags";

            // Maps tag id to true when every selected host has the tag, and to false when only
            // some do.
            IDictionary<int, bool> attachedTags = GetAttachedTagsToSelectedHosts();

            // Update tags model to show which tags are attached
            tagListModel.Items.Cast<TagModel>().First().EachRecursive(a => a.Children, (a, b) =>
            {
                // Walks the tree under the first item only. A tag held by all selected hosts
                // becomes checked, and one held by some becomes indeterminate (null). A tag on no
                // selected host keeps its default Selection. Example: with 3 hosts, tag A on all 3
                // becomes true and tag B on 1 becomes null.
                if (attachedTags.ContainsKey(a.Id))
                {
                    if (attachedTags[a.Id])
                        a.Selection = true;
                    else
                        a.Selection = null;
                }
            });

            // Opened after the selections are set, so the dialog first shows the tri-state.
            WindowDecorator.SetIsOpen(tagListModel, true);
            WindowDecorator.SetCommands(tagListModel, new UICommand[] { 
                new UICommand(OnAssignTags) { Title = "OK", IsDefault = true },
                new UICommand(Cancel) { Title = "Cancel", IsCancel =true },
            });
        }

        /// <summary>
        /// Queries DataProvider once per selected host and joins the results. Example: hosts 1 and
        /// 2, where host 1 has tags {5,7} and host 2 has {5}. The joined list is [5,7,5] and the
        /// distinct tags are 5 and 7. Tag 5 appears 2 times, which equals 2 hosts, so it maps to
        /// true. Tag 7 appears once, so it maps to false.
        /// </summary>
        private IDictionary<int, bool> GetAttachedTagsToSelectedHosts()
        {
            Dictionary<int, bool> tagsDictionary = new Dictionary<int, bool>();
            List<int> hostIds = SelectedItems.Cast<VDS>().Select(a => a.vds_id).ToList();

            // Some tags will be inducted multiple time.
            List<tags> allAttachedTags = hostIds.SelectMany(a => DataProvider.GetAttachedTagsToHost(a)).ToList();

            // Get distinct tags
            List<tags> distinctTags = allAttachedTags.Distinct(new TagsEqualityComparer()).ToList();

            // Prepare dictionary of attached tags
            distinctTags.Each(a => tagsDictionary.Add(a.tag_id, allAttachedTags.Count(b => b.tag_id == a.tag_id) == hostIds.Count));
            return tagsDictionary;
        }

        private void OnAssignTags()
        {
            TagListModel tagListModel = (TagListModel)Window;
            // The host list is read again here; each attach or detach action carries all of these
            // ids.
            List<int> hostIds = SelectedItems.Cast<VDS>().Select(a => a.vds_id).ToList();
            // The attached-tag map is fetched again rather than reused from AssignTags, so the
            // comparison is made against the current server state.
            IDictionary<int, bool> attachedTags = GetAttachedTagsToSelectedHosts();
            List<int> tagsToAttach = new List<int>();
            List<int> tagsToDetach = new List<int>();

            tagListModel.Items.Cast<TagModel>().First().EachRecursive(a => a.Children, (a, b) => {
                // A checked tag is attached when it is on no selected host or only on some. An
                // attach applies to every selected host, so a partly attached tag ends up on all
                // of them.
                if (a.Selection == true)
                {
                    if (!attachedTags.ContainsKey(a.Id) || !attachedTags[a.Id])
                    {
                        tagsToAttach.Add(a.Id);
                    }
                }
                // If selection is false and id is in attached tags set - tag needs to be detached
                // If id in not in attached tags - tag it wasn't attached and is in initial state (a.Selection == null)
                else if (a.Selection == false && attachedTags.ContainsKey(a.Id))
                {
                    tagsToDetach.Add(a.Id);
                }
            });

            // Sends one action per tag, each with the full host id list. The detach call reuses
            // AttachVdsToTagParameters. Both calls are made even when a list is empty.
            Frontend.RunMultipleActions(VdcActionType.AttachVdsToTag, tagsToAttach.Select(a => new AttachVdsToTagParameters(a, hostIds)).ToList<VdcActionParametersBase>());
            Frontend.RunMultipleActions(VdcActionType.DetachVdsFromTag, tagsToDetach.Select(a => new AttachVdsToTagParameters(a, hostIds)).ToList<VdcActionParametersBase>());
            // Closes the tag dialog after both batches are sent.
            Cancel();
        }

        // Opens manual fencing confirmation window
        private void ManualFence()
        {
            ConfirmationModel window = Container.Resolve<ConfirmationModel>();
            Window = window;
            window.Title = "Are you sure?";
            // Only the single SelectedItem is listed, and ManualFenceCommand is allowed only when
            // exactly one host is selected.
            window.Items = new string[] { ((VDS)SelectedItem).vds_name };

            // The latch is shown and left editable. OnManualFence goes on only when
            // model.Validate() passes.
            window.Latch.IsAvailable = true;
            window.Latch.IsChangeAllowed = true;

            WindowDecorator.SetIsOpen(window, true);
            WindowDecorator.SetCommands(window, new UICommand[] { 
                new UICommand(OnManualFence) { Title = "OK", IsDefault = true },
                new UICommand(Cancel) { Title = "Cancel", IsCancel =true },
            });
        }

        // Sends ManualFence action for each of selected hosts
        private void OnManualFence()
        {
            ConfirmationModel model = (ConfirmationModel)Window;
            // If validation fails, the dialog stays open and nothing is sent.
            if (!model.Validate())
                return;

            // Sends one FenceVdsManualy action for each selected host, carrying that host's
            // storage pool id and host id.
            Frontend.RunMultipleActions(VdcActionType.FenceVdsManualy, SelectedItems.Cast<VDS>().Select(a => new FenceVdsManualyParameters(true) { StoragePoolId = a.storage_pool_id, VdsId = a.vds_id }).ToList<VdcActionParametersBase>());
            Cancel();
        }

        // Prepares new host model and shows host entity window to user
        private void New()
        {
            HostModel model = Container.Resolve<HostModel>();
            Window = model;
            model.Title = "New Host";
            model.IsNew = true;

            // The subnet mask field is shown only for the power client GUI. It is prefilled either
            // way, and OnSaveInternal copies it into the host in both cases.
            bool isPowerClient = DataProvider.IsPowerClientGUI();
            model.SubnetMask.Value = "255.255.255.0";
            model.SubnetMask.IsAvailable = isPowerClient;
            model.Port.Value = 54321;

            List<VDSGroup> clusterList = DataProvider.GetClusterList();
            model.Cluster.Options = clusterList;
            // The first cluster is preselected; with no clusters the value is null.
            model.Cluster.Value = clusterList.FirstOrDefault();

            model.PmType.Value = null;

            WindowDecorator.SetIsOpen(model, true);
            // OnSave is wrapped in a lambda so that its optional parameter takes its default value
            // of false. In that case a save does not approve the host.
            WindowDecorator.SetCommands(model, new UICommand[] {
                new UICommand(() => OnSave()) { Title = "OK", IsDefault = true},
                new UICommand(Cancel) { Title = "Cancel", IsCancel = true },
            });
        }

        // Edits the host with power management turned on and locked.
        public void EditWithPMemphasis()
        {
            // Edit must run first, because it replaces Window with a fresh model. Setting IsPm
            // before it would be lost. The values are forced after loading, so they override the
            // host's stored pm_enabled.
            Edit();
            if (Window != null)
            {
                ((HostModel)Window).IsPm.Value = true;
                ((HostModel)Window).IsPm.IsChangeAllowed = false;
            }
        }

        // Prepares edit host model and shows host entity window to user
        private void Edit()
        {
            // Cast from the single SelectedItem; EditCommand is allowed only when exactly one host
            // is selected.
            VDS vds = (VDS)SelectedItem;

            HostModel model;
            PrepareModelForApproveEdit(vds, out model);
            Window = model;
            model.Title = "Edit Host";

            WindowDecorator.SetIsOpen(model, true);
            WindowDecorator.SetCommands(model, new UICommand[] { 
                new UICommand(() => OnSave()) { Title = "Save", IsDefault = true},
                new UICommand(Cancel) { Title = "Cancel", IsCancel = true },
            });
        }

        // Validates the host model and calls OnSaveInternal(), asking for confirmation first when power management is not configured.
        private void OnSave(bool approveInitiated = false)
        {
            // Window is expected to still hold the HostModel opened by New, Edit or Approve.
            HostModel model = (HostModel)Window;
            if (!model.Validate())
                return;

            // Without power management, a second dialog opens in ConfirmWindow while the host
            // dialog stays open. Its OK runs OnSaveInternal with the same approveInitiated value
            // captured. Its Cancel closes only the confirmation, so the user can go back to the
            // host dialog.
            if (!model.IsPm.ValueAsBoolean())
            {
                ConfirmationModel window = Container.Resolve<ConfirmationModel>();
                ConfirmWindow = window;
                window.Title = "Power Management Configuration";
                window.Message = "You haven't configured Power Management for this Host. Are you sure you want to continue?";

                WindowDecorator.SetIsOpen(window, true);
                WindowDecorator.SetCommands(window, new UICommand[] { 
                    new UICommand(() => OnSaveInternal(approveInitiated)) { Title = "OK", IsDefault = true},
                    new UICommand(CancelConfirm) { Title = "Cancel", IsCancel = true },
                });

                // Nothing is saved until the confirmation's OK is chosen.
                return;
            }           

            OnSaveInternal(approveInitiated);
        }

        // Executes appropriate action an saves changes
        private void OnSaveInternal(bool approveInitiated)
        {
            HostModel model = (HostModel)Window;
            // For an edit, the dialog values are written onto the selected VDS instance itself,
            // and its StaticData is sent.
            VDS vds = model.IsNew ? new VDS() : (VDS)SelectedItem;

            vds.vds_name = model.Name.ValueAs<string>();
            vds.host_name = model.Host.ValueAs<string>();
            vds.ManagmentIp = model.ManagementIp.ValueAs<string>();
            vds.port = model.Port.ValueAsInt32();
            vds.subnet_mask = model.SubnetMask.ValueAs<string>();
            // Reads the chosen cluster's ID, so a cluster must be selected at this point.
            vds.vds_group_id = model.Cluster.ValueAs<VDSGroup>().ID;
            vds.pm_enabled = model.IsPm.ValueAsBoolean();
            vds.pm_user = (string)model.PmUserName.Value;
            vds.pm_password = (string)model.PmPassword.Value;
            vds.pm_type = (string)model.PmType.Value;

            VdcReturnValueBase returnValue;
            if (model.IsNew)
            {
                // Only an add sends the root password. The field is hidden for edit and approve by
                // PrepareModelForApproveEdit.
                returnValue = Frontend.RunAction(VdcActionType.AddVds, new AddVdsActionParameters(vds.StaticData, model.RootPassword.ValueAs<string>(), model.GetFencingOptions()));
            }
            else
            {
                UpdateVdsActionParameters parameters = new UpdateVdsActionParameters(vds.StaticData, string.Empty, false, model.GetFencingOptions());
                parameters.ForceSynconized = true;
                returnValue = Frontend.RunAction(VdcActionType.UpdateVds, parameters);
            }

            // The confirmation closes whatever the result. On failure, the host dialog in Window
            // stays open with the entered values.
            CancelConfirm();
            if (returnValue != null && returnValue.Succeeded)
            {
                // Approval runs only after a successful save, and on the same SelectedItem that
                // Approve loaded into the dialog.
                if (approveInitiated)
                    OnApproveInternal();
                Cancel();
            }
        }

        // Approve the host
        private void OnApproveInternal()
        {
            VDS host = (VDS)SelectedItem;

            // The single approval is wrapped in a one-element list to fit RunMultipleActions.
            Frontend.RunMultipleActions(VdcActionType.ApproveVds, new List<VdcActionParametersBase>() { new ApproveVdsParameters(host.vds_id) });
        }

        // Prepares remove host model and shows confirmation window to user
        private void Remove()
        {
            ConfirmationModel window = Container.Resolve<ConfirmationModel>();
            Window = window;
            window.Title = "Remove Host(s)";
            window.Message = "Host(s)";
            // Select is deferred, so the host names are read from SelectedItems each time Items is
            // enumerated.
            window.Items = SelectedItems.Cast<VDS>().Select(a => a.vds_name);

            WindowDecorator.SetIsOpen(window, true);
            WindowDecorator.SetCommands(window, new UICommand[] { 
                new UICommand(OnRemove) { Title = "OK", IsDefault = true},
                new UICommand(Cancel) { Title = "Cancel", IsCancel =true },
            });
        }

        // Sends RemoveVds action for each of selected hosts
        private void OnRemove()
        {
            // Sends one RemoveVds action for each selected host.
            Frontend.RunMultipleActions(VdcActionType.RemoveVds, SelectedItems.Cast<VDS>().Select(a => new VdsActionParameters(a.vds_id)).ToList<VdcActionParametersBase>());
            Cancel();
        }

        // Sends ActivateVds action for each of selected hosts
        private void Activate()
        {
            // Runs at once, with no confirmation dialog.
            Frontend.RunMultipleActions(VdcActionType.ActivateVds,
                SelectedItems.Cast<VDS>().Select(a => new VdsActionParameters(a.vds_id)).ToList<VdcActionParametersBase>());
        }

        // Prepares maintenace host model and shows confirmation window to user
        private void Maintenance()
        {
            ConfirmationModel window = Container.Resolve<ConfirmationModel>();
            Window = window;
            window.Title = "Maintenance Host(s)";
            window.Message = "Are you sure you want to place the following host(s) into maintenance mode?";
            window.Items = SelectedItems.Cast<VDS>().Select(a => a.vds_name);

            WindowDecorator.SetIsOpen(window, true);
            WindowDecorator.SetCommands(window, new UICommand[] { 
                new UICommand(OnMaintenance) { Title = "OK", IsDefault = true},
                new UICommand(Cancel) { Title = "Cancel", IsCancel =true },
            });
        }

        // Sends one MaintananceNumberOfVdss action for all selected hosts
        private void OnMaintenance()
        {
            // Unlike the other batch calls, this sends a single parameter object that holds every
            // selected host id.
            Frontend.RunMultipleActions(VdcActionType.MaintananceNumberOfVdss, new List<VdcActionParametersBase>()
            { new MaintananceNumberOfVdssParameters(SelectedItems.Cast<VDS>().Select(a => a.vds_id).ToList(), false)});
            Cancel();
        }

        // Prepares approve host model and shows host entity to user
        private void Approve()
        {
            VDS vds = (VDS)SelectedItem;

            HostModel model;
            // Shares its loading step with Edit. Only the title and the OK handler differ, and
            // OnApprove saves and then approves.
            PrepareModelForApproveEdit(vds, out model);
            Window = model;
            model.Title = "Edit and Approve Host";

            WindowDecorator.SetIsOpen(model, true);
            WindowDecorator.SetCommands(model, new UICommand[] { 
                new UICommand(OnApprove) { Title = "Save", IsDefault = true},
                new UICommand(Cancel) { Title = "Cancel", IsCancel = true },
            });
        }

        private void PrepareModelForApproveEdit(VDS vds, out HostModel model)
        {
            model = Container.Resolve<HostModel>();
            model.VdsID = vds.vds_id;
            // An existing host is loaded here, so the root password field is hidden.
            // OnSaveInternal sends it only for new hosts.
            model.RootPassword.IsAvailable = false;
            model.StoragePoolId = vds.storage_pool_id;
            model.OriginalName = vds.vds_name;
            // The cluster can change only in Maintenance or NonOperational status. Otherwise it is
            // locked, and the reason is added for display.
            if (vds.status != VDSStatus.Maintenance && vds.status != VDSStatus.NonOperational)
            {
                model.Cluster.IsChangeAllowed = false;
                model.Cluster.ChangeProhibitionReasons.Add("Cluster can be changed only when the Host is in Maintenance mode.");
            }

            model.Name.Value = vds.vds_name;
            model.Host.Value = vds.host_name;
            model.ManagementIp.Value = vds.ManagmentIp;

            bool isPowerClient = DataProvider.IsPowerClientGUI();
            model.SubnetMask.Value = vds.subnet_mask;
            model.SubnetMask.IsAvailable = isPowerClient;

            model.Port.Value = vds.port;
            model.IsPm.Value = vds.pm_enabled;
            model.PmType.Value = vds.pm_type;

            // Fencing options are loaded before the user name and password. OnSaveInternal sends
            // them back through GetFencingOptions.
            model.SetFencingOptions(vds.VdsFencingOptions);
            model.PmUserName.Value = vds.pm_user;
            model.PmPassword.Value = vds.pm_password;

            List<VDSGroup> clusterList = DataProvider.GetClusterList();
            model.Cluster.Options = clusterList;
            // Single throws unless exactly one cluster in the list has the host's vds_group_id.
            model.Cluster.Value = clusterList.Single(a => a.ID == vds.vds_group_id);
        }

        // Saves and approves the host
        private void OnApprove()
        {
            // Passes true so that a successful save is followed by OnApproveInternal.
            OnSave(true);
        }

        // Prepares restart host model and shows confirmation window to user
        private void Restart()
        {
            ConfirmationModel window = Container.Resolve<ConfirmationModel>();
            Window = window;
            window.Title = "Restart Host(s)";
            window.Message = "Are you sure you want to Restart the following Host(s)?";
            // Lists the selected hosts; RestartCommand requires power management on every one of
            // them.
            window.Items = SelectedItems.Cast<VDS>().Select(a => a.vds_name);

            WindowDecorator.SetIsOpen(window, true);
            WindowDecorator.SetCommands(window, new UICommand[] {
                new UICommand(OnRestart) { Title = "OK", IsDefault = true},
                new UICommand(Cancel) { Title = "Cancel", IsCancel =true },
            });
        }

        // Sends RestartVds action with restart parameter for each of selected hosts
        private void OnRestart()
        {
            // Sends one RestartVds action for each selected host, with FenceActionType.Restart.
            Frontend.RunMultipleActions(VdcActionType.RestartVds,
                SelectedItems.Cast<VDS>().Select(a => new FenceVdsActionParameters(a.vds_id, FenceActionType.Restart)).ToList<VdcActionParametersBase>());
            Cancel();
        }

        // Sends StartVds action with start parameter for each of selected hosts
        private void Start()
        {
            // Unlike Restart and Stop, Start runs at once, with no confirmation.
            Frontend.RunMultipleActions(VdcActionType.StartVds,
                SelectedItems.Cast<VDS>().Select(a => new FenceVdsActionParameters(a.vds_id, FenceActionType.Start)).ToList<VdcActionParametersBase>());
        }

        // Prepares stop host model and shows confirmation window to user
        private void Stop()
        {
            ConfirmationModel window = Container.Resolve<ConfirmationModel>();
            Window = window;
            window.Title = "Stop Host(s)";
            window.Message = "Are you sure you want to Stop the following Host(s)?";
            window.Items = SelectedItems.Cast<VDS>().Select(a => a.vds_name);

            WindowDecorator.SetIsOpen(window, true);
            WindowDecorator.SetCommands(window, new UICommand[] {
                new UICommand(OnStop) { Title = "OK", IsDefault = true},
                new UICommand(Cancel) { Title = "Cancel", IsCancel =true },
            });
        }

        // Sends StopVds action with stop parameter for each of selected hosts
        private void OnStop()
        {
            // Sends one StopVds action for each selected host, with FenceActionType.Stop.
            Frontend.RunMultipleActions(VdcActionType.StopVds,
                SelectedItems.Cast<VDS>().Select(a => new FenceVdsActionParameters(a.vds_id, FenceActionType.Stop)).ToList<VdcActionParametersBase>());
            Cancel();
        }

        // Initializes Detail Models
        protected override void InitDetailModels()
        {
            // The base runs first, and then DetailModels is replaced with four host detail models
            // in this order.
            base.InitDetailModels();
            DetailModels = new ObservableCollection<EntityModel>() {
                 Container.Resolve<HostGeneralModel>(),
                 Container.Resolve<HostVmListModel>(),
                 Container.Resolve<HostInterfaceListModel>(),
                 Container.Resolve<HostEventListModel>()
            };
        }

        public override bool IsSearchStringMatch(string searchString)
        {
            // Trims and lowercases before the prefix test. For example, "  Hosts: name=a" matches,
            // and so does any word starting with "host".
            return searchString.Trim().ToLower().StartsWith("host");
        }

        // Syncronous search
        protected override void SyncSearch()
        {
            base.SyncSearch();
            // Fetches at most SearchPageSize results. A null or failed result sets an empty list,
            // so results from an earlier search are not left in Items.
            VdcQueryReturnValue ret = Frontend.RunQuery(VdcQueryType.Search, new SearchParameters(SearchString, SearchType.VDS) { MaxCount = SearchPageSize });
            if (ret != null && ret.Succeeded)
            {
                Items = ((List<IVdcQueryable>)ret.ReturnValue).Cast<VDS>().ToList();
            }
            else
            {
                Items = new List<VDS>();
            }
        }

        // Asynchronous search
        protected override void AsyncSearch()
        {
            base.AsyncSearch();
            ObservableCollection<IVdcQueryable> items;
            // Items becomes the collection handed back through the out parameter. AsyncSearchId
            // keeps the registration id returned by RegisterSearch.
            AsyncSearchId = Frontend.RegisterSearch(SearchString, SearchType.VDS, SearchPageSize, out items);
            Items = items;
        }

        protected override void Search()
        {
            base.Search();

            // Each search rebuilds the custom action models from DataProvider. Every new model
            // gets its own Executed subscription, and the old models are dropped.
            CustomActions.Clear();
            IEnumerable<custom_actions> actions = DataProvider.GetCustomActionList(VdcDAL.TabType.Hosts);
            foreach (custom_actions custom_action in actions)
            {
                CustomActionModel model = new CustomActionModel();
                model.Name.Value = custom_action.action_name;
                model.Description.Value = custom_action.description;
                model.Path.Value = custom_action.path;
                model.ActionId = custom_action.action_id;
                // Routes each model's Executed event to executeAction, which opens the
                // confirmation.
                model.Executed += new System.EventHandler(executeAction);
                CustomActions.Add(model);
            }


        }
        private void executeAction(object sender, System.EventArgs e)
        {
            ConfirmationModel window = Container.Resolve<ConfirmationModel>();
            Window = window;
            // The id is kept in a field because OnExecuteAction takes no arguments. Opening
            // another custom action before choosing OK overwrites it.
            _actionId = (sender as CustomActionModel).ActionId;
            window.Title = "Run Custom Action";
            // With no selection, the message leaves out the host list. OnExecuteAction then sends
            // an empty key array.
            if (SelectedItems != null)
            {
                window.Message = string.Format("Are you sure you want to run the Custom Action '{0}' on following Hosts(s)?",
                                        (sender as CustomActionModel).Name.Value);
                window.Items = SelectedItems.Cast<VDS>().Select(a => a.vds_name);
            }
            else
            {
                window.Message = string.Format("Are you sure you want to run the Custom Action '{0}'?",
                                        (sender as CustomActionModel).Name.Value);
            }

            WindowDecorator.SetIsOpen(window, true);
            WindowDecorator.SetCommands(window, new UICommand[] {
                new UICommand(OnExecuteAction) { Title = "OK", IsDefault = true},
                new UICommand(Cancel) { Title = "Cancel", IsCancel =true },
            });
        }
        private void OnExecuteAction()
        {
            // SelectedKeys is read at OK time, so the selection current then is used.
            Frontend.RunAction(VdcActionType.RunCustomAction, new VdcCommon.VdcAction.RunCustomActionParameters(_actionId, SelectedKeys));
            Cancel();
        }
        private void Cancel()
        {
            // Closes the main dialog and then any power-management confirmation. Every OK handler
            // calls this to finish.
            if (Window != null)
            {
                WindowDecorator.SetIsOpen(Window, false);
                Window = null;
            }
            CancelConfirm();
        }

        private void CancelConfirm()
        {
            // Closes only the confirmation, leaving Window open.
            if (ConfirmWindow != null)
            {
                WindowDecorator.SetIsOpen(ConfirmWindow, false);
                ConfirmWindow = null;
            }
        }

        protected override void OnSelectedItemChanged()
        {
            base.OnSelectedItemChanged();
            // Each selection change recomputes every command's allowed state.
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
            // Only changes to status or pm_enabled on the selected item trigger a recompute; other
            // property changes do not.
            if (e.PropertyName == "status" || e.PropertyName == "pm_enabled")
                UpdateActionAvailability();
        }

        // Updates action availability in depending of selected host status
        private void UpdateActionAvailability()
        {
            // A null selection counts as empty, so every rule below sees a list.
            List<VDS> selection = SelectedItems != null ? SelectedItems.Cast<VDS>().ToList<VDS>() : new List<VDS>();
            EditCommand.IsExecutionAllowed = selection.Count == 1 && VdcActionUtils.CanExecute(selection, typeof(VDS), VdcActionType.UpdateVds);
            RemoveCommand.IsExecutionAllowed = selection.Count > 0 && VdcActionUtils.CanExecute(selection, typeof(VDS), VdcActionType.RemoveVds);
            ActivateCommand.IsExecutionAllowed = selection.Count > 0 && VdcActionUtils.CanExecute(selection, typeof(VDS), VdcActionType.ActivateVds);
            // && binds tighter than ||. So Approve needs exactly one host, and either ApproveVds
            // is allowed for it, or it is an oVirtNode in Installing status.
            ApproveCommand.IsExecutionAllowed = selection.Count == 1 &&
                (VdcActionUtils.CanExecute(selection, typeof(VDS), VdcActionType.ApproveVds) ||
                selection[0].status == VDSStatus.Installing && selection[0].vds_type == VDSType.oVirtNode);
            MaintenanceCommand.IsExecutionAllowed = selection.Count > 0 && VdcActionUtils.CanExecute(selection, typeof(VDS), VdcActionType.MaintananceVds);
            // Restart, Start and Stop also require every selected host to have pm_enabled.
            // Example: with two hosts, one without power management, all three are disallowed and
            // IsPowerManagementEnabled becomes false.
            RestartCommand.IsExecutionAllowed = selection.Count > 0 && VdcActionUtils.CanExecute(selection, typeof(VDS), VdcActionType.RestartVds) && selection.All(a => a.pm_enabled);
            StartCommand.IsExecutionAllowed = selection.Count > 0 && VdcActionUtils.CanExecute(selection, typeof(VDS), VdcActionType.StartVds) && selection.All(a => a.pm_enabled);
            StopCommand.IsExecutionAllowed = selection.Count > 0 && VdcActionUtils.CanExecute(selection, typeof(VDS), VdcActionType.StopVds) && selection.All(a => a.pm_enabled);
            IsPowerManagementEnabled = RestartCommand.IsExecutionAllowed || StartCommand.IsExecutionAllowed || StopCommand.IsExecutionAllowed;

            // Depends only on there being exactly one selected host, not on its status.
            ManualFenceCommand.IsExecutionAllowed = selection.Count == 1;

            // Tags can be assigned to any non-empty selection.
            AssignTagsCommand.IsExecutionAllowed = selection.Count > 0;
        }
    }
}
