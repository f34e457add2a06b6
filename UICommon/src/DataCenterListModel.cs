/*
 * Drives the data center tab: it searches for storage pools, exposes one command per user
 * operation, and shows dialogs through the Window and ConfirmWindow properties. Most operations
 * resolve a dialog model from the container, put it in Window, open it with WindowDecorator and
 * attach OK/Cancel commands. The OK handlers read the dialog back, call Frontend actions against
 * the selected storage_pool items, and close it through Cancel. Saving a new data center stores
 * the returned value in GuideContext and opens Guide, which is why Cancel also clears
 * GuideContext. Selection changes recompute which commands are allowed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using VdcDAL;
using UI.Common;
using VdcFrontend;
using Unity;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;

namespace UI.Common
{
    /// <summary>
    /// Handlers cast SelectedItem and SelectedItems to storage_pool, so the list is expected to
    /// hold storage_pool entities from both search paths.
    /// </summary>
    public class DataCenterListModel : SearchableListModel
    {

        /// <summary>
        /// Each command wraps one private handler set in the constructor, and
        /// UpdateActionAvailability toggles its IsExecutionAllowed flag.
        /// </summary>
        public UICommand NewCommand { get; private set; }
        public UICommand EditCommand { get; private set; }
        public UICommand RemoveCommand { get; private set; }
        public UICommand ActivateCommand { get; private set; }
        public UICommand GuideCommand { get; private set; }
        public UICommand RecoveryStorageCommand { get; private set; }


        /// <summary>
        /// Holds the dialog currently shown. OnSave, OnSaveInternal and OnRecover cast it back to
        /// the model type that their opener put here.
        /// </summary>
        Model window;
        public Model Window
        {
            get
            {
                return window;
            }
            set
            {
                // The reference comparison means the change notification is raised only when a
                // different dialog, or null, is assigned.
                if (window != value)
                {
                    window = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Window"));
                }
            }
        }
        /// <summary>
        /// A second dialog stacked above Window, used only for the compatibility version prompt in
        /// OnSave. Keeping it separate leaves Window holding the DataCenterModel that
        /// OnSaveInternal reads.
        /// </summary>
        Model confirmWindow;
        public Model ConfirmWindow
        {
            get
            {
                return confirmWindow;
            }
            set
            {
                if (confirmWindow != value)
                {
                    confirmWindow = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("ConfirmWindow"));
                }
            }
        }

        /// <summary>
        /// Rebuilt on every Search from the custom action list for the data centers tab. Each
        /// entry's Executed event is routed to executeAction.
        /// </summary>
        List<CustomActionModel> customActions;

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
        /// The ids of the selected pools, for RunCustomActionParameters. When SelectedItems is null
        /// this yields an empty array rather than null.
        /// </summary>
        protected object[] SelectedKeys
        {
            get
            {
                return SelectedItems != null ? SelectedItems.Cast<storage_pool>().Select(a => a.id as object).ToArray() : new object[] { };
            }
        }

        /// <summary>
        /// Guide casts this to Guid, so it holds either a Guid or null. OnSaveInternal sets it
        /// after a successful add, and Cancel resets it.
        /// </summary>
        public object GuideContext { get; set; }

        /// <summary>
        /// UpdateActionAvailability runs after every command exists because it sets flags on all of
        /// them. The default search string "DataCenter:" also passes IsSearchStringMatch.
        /// </summary>
        public DataCenterListModel(IUnityContainer container) : base(container)
        {
            this.Title = "Data Centers";
            this.DefaultSearchString = "DataCenter:";
            this.SearchString = this.DefaultSearchString;
            this.NewCommand = new UICommand(New);
            this.EditCommand = new UICommand(Edit);
            this.RemoveCommand = new UICommand(Remove);
            this.RecoveryStorageCommand = new UICommand(RecoveryStorage);
            this.ActivateCommand = new UICommand(Activate);
            this.GuideCommand = new UICommand(Guide);
            this.CustomActions = new List<CustomActionModel>();

            this.UpdateActionAvailability();
            this.SearchNextPageCommand.IsAvailable = true;
            this.SearchPreviousPageCommand.IsAvailable = true;
        }

        /// <summary>
        /// Opens the guide dialog for the data center named by GuideContext, or with a null Entity
        /// when it is unset. Its only command closes the dialog through Cancel, which also resets
        /// GuideContext.
        /// </summary>
        private void Guide()
        {
            DataCenterGuideModel model = Container.Resolve<DataCenterGuideModel>();
            this.Window = model;
            model.Title = "New Data Center - Guide Me";
            // Guid.Empty is only used to fill the variable; the lookup below is skipped when
            // GuideContext is null.
            Guid id = GuideContext != null ? (Guid)GuideContext : Guid.Empty;
            model.Entity = GuideContext != null ? DataProvider.GetDataCenterById(id) : null;
            WindowDecorator.SetIsOpen(model, true);

            WindowDecorator.SetCommands(model, new UICommand[]{
                new UICommand(Cancel)
                {
                    Title = "Configure Later",
                    IsDefault = true,
                    IsCancel = true
                }
            });
        }

        /// <summary>
        /// Handles a CustomActionModel's Executed event. It stores the action's ActionId in
        /// _actionId for OnExecuteAction, then asks for confirmation and lists the selected pool
        /// names when there is a selection.
        /// </summary>
        private void executeAction( object sender, EventArgs e)
        {
            ConfirmationModel model = this.Container.Resolve<ConfirmationModel>();
            this.Window = model;
            _actionId = (sender as CustomActionModel).ActionId;
            model.Title = "Run Custom Action";
            if (this.SelectedItems != null)
            {
                model.Message = String.Format("Are you sure you want to run the Custom Action '{0}' on following Data Center(s)?", (sender as CustomActionModel).Name.Value);
                model.Items = SelectedItems.Cast<storage_pool>().Select(a => a.name);
            }
            else
            {
                model.Message = String.Format("Are you sure you want to run the Custom Action '{0}'?", (sender as CustomActionModel).Name.Value);
            }
            WindowDecorator.SetIsOpen(model, true);

            WindowDecorator.SetCommands(model, new UICommand[]{
                new UICommand(OnExecuteAction)
                {
                    Title = "OK",
                    IsDefault = true
                },
                new UICommand(Cancel)
                {
                    Title = "Cancel",
                    IsCancel = true
                }
            });
        }

        /// <summary>
        /// Shared between executeAction and OnExecuteAction. Only the action from the most recently
        /// opened confirmation runs.
        /// </summary>
        int _actionId;

        /// <summary>
        /// Uses the selection as it stands when OK is pressed, not when the dialog opened, then
        /// closes the dialog.
        /// </summary>
        void OnExecuteAction()
        {
             Frontend.RunAction(VdcActionType.RunCustomAction, new RunCustomActionParameters(_actionId, SelectedKeys));
             Cancel();
        }  

        /// <summary>
        /// Detail tabs for the selected data center, in the order storage, networks, clusters, each
        /// resolved from the container.
        /// </summary>
        protected override void InitDetailModels()
        {
            base.InitDetailModels();
            this.DetailModels = new System.Collections.ObjectModel.ObservableCollection<EntityModel> { Container.Resolve<DataCenterStorageListModel>(),
                Container.Resolve<DataCenterNetworkListModel>(),
                Container.Resolve<DataCenterClusterListModel>()
            };
        }


        public override bool IsSearchStringMatch(string searchString)
        {
            // Trims and lowercases the text before the prefix test; for example "  DataCenter:
            // name=x" becomes "datacenter: name=x" and matches.
            return searchString.Trim().ToLower().StartsWith("datacenter");
        }

        /// <summary>
        /// A blocking search for at most SearchPageSize storage pools. A null or failed result
        /// gives an empty list, so Items is never null after this path.
        /// </summary>
        protected override void SyncSearch()
        {
            base.SyncSearch();
            var ret = Frontend.RunQuery(VdcQueryType.Search, new SearchParameters(SearchString, VdcCommon.Interfaces.SearchType.StoragePool) { MaxCount = SearchPageSize });
            if (ret != null && ret.Succeeded)
            {
                this.Items = ((List<IVdcQueryable>)ret.ReturnValue).Cast<storage_pool>().ToList();
            }
            else
            {
                this.Items = new List<storage_pool>();
            }
        }

        /// <summary>
        /// Registers a search with Frontend and keeps the returned id in AsyncSearchId. Items is
        /// set to the collection handed back through the out parameter.
        /// </summary>
        protected override void AsyncSearch()
        {
            base.AsyncSearch();
            System.Collections.ObjectModel.ObservableCollection<IVdcQueryable> data;
            AsyncSearchId = Frontend.RegisterSearch(SearchString, VdcCommon.Interfaces.SearchType.StoragePool, SearchPageSize, out data);
            this.Items = data;
        }

        protected override void Search()
        {
            base.Search();
            // Clear empties the existing list in place, so the CustomActions setter and its change
            // notification are not used here.
            this.CustomActions.Clear();
            IEnumerable<custom_actions> customActions = DataProvider.GetCustomActionList(VdcDAL.TabType.DataCenters);
            foreach (custom_actions action in customActions)
            {
                CustomActionModel model = new CustomActionModel();
                model.Name.Value = action.action_name;
                model.Description.Value = action.description;
                model.Path.Value = action.path;
                model.ActionId = action.action_id;
                // This subscription is what connects each custom action entry to the confirmation
                // in executeAction.
                model.Executed += executeAction;
                this.CustomActions.Add(model);
            }

        }

        /// <summary>
        /// Opens an empty DataCenterModel with IsNew set and NFS preselected; OK goes to OnSave.
        /// </summary>
        void New()
        {
            DataCenterModel model = Container.Resolve<DataCenterModel>();
            this.Window = model;
            model.Title = "New Data Center";
            model.IsNew = true;
            //Setting Options for dropdowns
            model.StorageType.Options = DataProvider.GetStoragePoolTypeList();
            model.StorageType.Value = VdcDAL.StorageType.NFS;

            List<System.Version> versions = DataProvider.GetDataCenterVersions(null);
            model.Version.Options = versions;
            // FirstOrDefault leaves the version null when no versions come back.
            model.Version.Value = versions.FirstOrDefault();

            WindowDecorator.SetIsOpen(model, true);

            WindowDecorator.SetCommands(model, new UICommand[]{
                new UICommand(OnSave)
                {
                    Title = "OK",
                    IsDefault = true
                },
                new UICommand(Cancel)
                {
                    Title = "Cancel",
                    IsCancel = true
                }
            });
        }


        /// <summary>
        /// EditCommand is allowed only with exactly one selected item, so SelectedItem is the pool
        /// being edited.
        /// </summary>
        void Edit()
        {
            storage_pool item = (storage_pool)SelectedItem;

            DataCenterModel model = Container.Resolve<DataCenterModel>();
            this.Window = model;
            model.Title = "Edit Data Center";
            model.Name.Value = item.name;
            model.Description.Value = item.description;
            model.StorageType.Options = DataProvider.GetStoragePoolTypeList();
            model.StorageType.Value = item.storage_pool_type;
            // The storage type is locked once any storage domain belongs to the pool, and the
            // reason is attached for display.
            if (DataProvider.GetStorageDomainList(item.id).Count() > 0)
            {
                model.StorageType.IsChangeAllowed = false;
                model.StorageType.ChangeProhibitionReasons.Add("Cannot change Repository type with Storage Domains attached to it");
            }

            List<System.Version> versions = DataProvider.GetDataCenterVersions(item.id);
            model.Version.Options = versions;
            // Preselects the pool's current version when offered, else the first option; OnSave
            // compares against compatibility_version to decide whether to confirm.
            model.Version.Value = versions.FirstOrDefault(a => a == item.compatibility_version) ?? versions.FirstOrDefault();

            WindowDecorator.SetIsOpen(model, true);

            WindowDecorator.SetCommands(model, new UICommand[]{
                new UICommand(OnSave)
                {
                    Title = "OK",
                    IsDefault = true
                },
                new UICommand(Cancel)
                {
                    Title = "Cancel",
                    IsCancel = true
                }
            });
        }

        /// <summary>
        /// The confirmation lists the selected pool names; OnRemove reads SelectedItems again when
        /// OK is pressed.
        /// </summary>
        void Remove()
        {
            ConfirmationModel model = Container.Resolve<ConfirmationModel>();
            this.Window = model;
            model.Title = "Remove Data Center(s)";
            model.Message = "Data Center(s)";
            model.Items = SelectedItems.Cast<storage_pool>().Select(a => a.name);

            WindowDecorator.SetIsOpen(model, true);

            WindowDecorator.SetCommands(model, new UICommand[]{
                new UICommand(OnRemove)
                {
                    Title = "OK",
                    IsDefault = true
                },
                new UICommand(Cancel)
                {
                    Title = "Cancel",
                    IsCancel = true
                }
            });
        }

        /// <summary>
        /// Offers storage domains that can be attached to the single selected pool as recovery
        /// targets. RecoveryStorageCommand is allowed only with exactly one selected item.
        /// </summary>
        void RecoveryStorage()
        {
            ConfirmationModel model = Container.Resolve<ConfirmationModel>();
            this.Window = model;
            model.Title = "Data Center Re-Initialize";

            // Makes the confirmation's latch visible and editable; OnRecover runs Validate on this
            // model before sending anything.
            model.Latch.IsAvailable = true;
            model.Latch.IsChangeAllowed = true;

            IEnumerable<storage_domains > sds = DataProvider.GetStorageDomainList();

            // A candidate must be a Data domain, have the same storage type as the selected pool,
            // and be Unattached. Each one is wrapped in an EntityModel so it can carry a selection
            // flag.
            List<EntityModel> sdModels = sds.Where(a => a.storage_domain_type == VdcDAL.StorageDomainType.Data && a.storage_type == ((storage_pool)SelectedItem).storage_pool_type && a.storage_domain_shared_status == VdcDAL.StorageDomainSharedStatus.Unattached).Select(
                    a => new EntityModel(Container) { Entity = a }).ToList();
            
            model.Items = sdModels;

            // Clears every flag and then selects only the first candidate, so one domain is chosen
            // by default.
            sdModels.Each( a => Selector.SetIsSelected(a, false));

            if (sdModels.Count > 0)
            {
                Selector.SetIsSelected( sdModels.FirstOrDefault(), true);
            }

            WindowDecorator.SetIsOpen(model, true);

            List<UICommand> commands = new List<UICommand>();
            // With no candidates the dialog explains why and offers only Close, so OnRecover is
            // never reached with an empty list.
            if (sdModels.Count == 0)
            {
                MessageDecorator.SetMessage(model, "There are no compatible Storage Domains to attach to this Data Center. Please add new Storage from the Storage tab.");
                MessageDecorator.SetHasMessage(model, true);
                commands.Add(new UICommand(Cancel){Title = "Close", IsDefault = true, IsCancel = true});
            }
            else 
            {
                commands.Add(new UICommand(OnRecover){Title = "OK", IsDefault = true});
                commands.Add(new UICommand(Cancel){Title = "Cancel", IsCancel = true});
            }
            WindowDecorator.SetCommands(model, commands);
        }

        /// <summary>
        /// If validation fails the dialog stays open. Otherwise it sends one RecoveryStoragePool
        /// parameter set per ticked domain, each paired with the selected pool's id, as a single
        /// batch.
        /// </summary>
        void OnRecover()
        {
            ConfirmationModel model = (ConfirmationModel)Window;
            
            if(!model.Validate()) return;

            DataProvider.GetStorageDomainList(((storage_pool)SelectedItem).id).FirstOrDefault(a => a.storage_domain_type == VdcDAL.StorageDomainType.Master);

            // Reads the selection flags from the EntityModels that RecoveryStorage stored in
            // Items; for example, two ticked domains produce two parameter sets.
            List<storage_domains> recoveredSDs = model.Items.Cast<EntityModel>().Where(a => a.GetIsSelected()).Select(a => (storage_domains) a.Entity).ToList();
            if (recoveredSDs.Count > 0)
            {
                Frontend.RunMultipleActions(VdcActionType.RecoveryStoragePool, recoveredSDs.Select(a => new RecoveryStoragePoolParameters(((storage_pool)SelectedItem).id, a.id) as VdcActionParametersBase).ToList());
            }

            Cancel();
        }

        void Activate()
        {
        }

        void OnRemove()
        {
            // Builds one parameter set per selected pool and sends them together; three selected
            // pools give a batch of three.
            Frontend.RunMultipleActions(VdcActionType.RemoveStoragePool, SelectedItems.Cast<storage_pool>().Select(a => new StoragePoolParametersBase(a.id) as VdcActionParametersBase).ToList());
            Cancel();
        }

        /// <summary>
        /// The shared closer for Window dialogs, and it does nothing when no dialog is open.
        /// Because it clears GuideContext, Guide shows no entity unless a fresh save sets it again.
        /// </summary>
        void Cancel()
        {
            if (Window != null)
            {
                WindowDecorator.SetIsOpen(Window, false);
                this.Window = null;
                GuideContext = null;
            }
        }

        /// <summary>
        /// Closes only the stacked confirmation. Window stays open, so cancelling the version
        /// prompt returns the user to the edit dialog.
        /// </summary>
        void CancelConfirmation()
        {
            if (ConfirmWindow != null)
            {
                WindowDecorator.SetIsOpen(ConfirmWindow, false);
                this.ConfirmWindow = null;
            }
        }

        /// <summary>
        /// Validates the dialog, then saves at once unless an existing pool's compatibility version
        /// is changing. In that case a prompt opens in ConfirmWindow, and its OK continues to
        /// OnSaveInternal.
        /// </summary>
        void OnSave()
        {
            DataCenterModel model = (DataCenterModel)this.Window;
            if (!model.Validate())
            {
                return;
            }

            // For example, editing a pool at version 2.2 and choosing 3.0 brings up the prompt,
            // while choosing 2.2 again or creating a new pool saves immediately; != on Version
            // compares values.
            if (!model.IsNew && model.Version.ValueAs<System.Version>() != ((storage_pool)SelectedItem).compatibility_version)
            {
                // Putting up the Confirmation dialog
                ConfirmationModel confirm = Container.Resolve<ConfirmationModel>();
                this.ConfirmWindow = confirm;
                confirm.Title = "Change Data Center Compatibility Version";
                confirm.Message = "You are about to change the Data Center Compatibility Version. Are you sure you want to continue?";
                WindowDecorator.SetIsOpen(confirm, true);
                WindowDecorator.SetCommands(confirm, new UICommand[]{
                    new UICommand(OnSaveInternal)
                    {
                        Title = "OK",
                        IsDefault = true
                    },
                    new UICommand(CancelConfirmation)
                    {
                        Title = "Cancel",
                        IsCancel = true
                    }
                });
            }
            else
            {
                OnSaveInternal();
            }
        }

        /// <summary>
        /// Starts from a new storage_pool or from Clone of the selected one, overwrites the four
        /// fields the dialog edits, and sends either an add or an update.
        /// </summary>
        void OnSaveInternal()
        {
            DataCenterModel model = (DataCenterModel)this.Window;
            storage_pool spool = model.IsNew ? new storage_pool() : (storage_pool)((storage_pool)SelectedItem).Clone();

            // Closes the version prompt, if one is open, before the blocking action runs; the
            // dialog model was already captured above.
            CancelConfirmation();

            spool.name = model.Name.ValueAs<string>();
            spool.description = model.Description.ValueAs<string>();
            spool.storage_pool_type = (VdcDAL.StorageType)model.StorageType.Value;
            spool.compatibility_version = model.Version.ValueAs<System.Version>();

            VdcReturnValueBase ret;
            if (model.IsNew)
            {
                ret = Frontend.RunAction(VdcActionType.AddEmptyStoragePool, new StoragePoolManagementParameter(spool));
            }
            else
            {
                ret = Frontend.RunAction(VdcActionType.UpdateStoragePool, new StoragePoolManagementParameter(spool));
            }

            // On failure nothing is closed, so the user can correct the dialog and press OK again.
            // After a successful add, Cancel runs before GuideContext is set because Cancel clears
            // it, and then Guide opens for the new data center.
            if (ret != null && ret.Succeeded)
            {
                Cancel();
                if (model.IsNew)
                {
                    GuideContext = ret.ActionReturnValue;
                    Guide();
                }
            }
            
        }

        /// <summary>
        /// A change of the selected item recomputes which commands are allowed.
        /// </summary>
        protected override void OnSelectedItemChanged()
        {
            base.OnSelectedItemChanged();
            this.UpdateActionAvailability();
        }

        /// <summary>
        /// A change in the multi-selection recomputes which commands are allowed.
        /// </summary>
        protected override void SelectedItemsChanged()
        {
            base.SelectedItemsChanged();
            this.UpdateActionAvailability();

        }

        protected override void SelectedItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.SelectedItemPropertyChanged(sender, e);
            // Only the selected item's status change triggers a recompute, because Activate's
            // availability depends on status.
            if (e.PropertyName == "status")
            {
                UpdateActionAvailability();
            }
        }

        /// <summary>
        /// Null SelectedItems is treated as empty. For example, with two pools selected Remove is
        /// enabled, and Activate is enabled if neither pool is Up or NotOperational; Edit, Guide
        /// and recovery need exactly one.
        /// </summary>
        void UpdateActionAvailability()
        {
            List<storage_pool> items = SelectedItems != null ? SelectedItems.Cast<storage_pool>().ToList() : new List<storage_pool>();

            EditCommand.IsExecutionAllowed = SelectedItem != null && items.Count == 1;
            RemoveCommand.IsExecutionAllowed = items.Count > 0;
            GuideCommand.IsExecutionAllowed = SelectedItem != null && items.Count == 1;
            ActivateCommand.IsExecutionAllowed = items.Count > 0 && items.All(a => a.status != StoragePoolStatus.Up && a.status != StoragePoolStatus.NotOperational);
            RecoveryStorageCommand.IsExecutionAllowed = items != null && items.Count == 1;
        }

    }
}
