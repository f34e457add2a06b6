/*
 * Drives the cluster list view by searching for VDSGroup records, either in one blocking query or
 * through a registered search, and opening dialog models to create, edit, remove, guide and run
 * custom actions. Each dialog is resolved from the Unity container, kept in Window (or
 * ConfirmWindow for the compatibility-version prompt), opened through WindowDecorator, and given
 * UICommands whose handlers read the model back from Window. Cancel and CancelConfirmation close
 * and clear those slots, so the OK handlers do their work before calling them. Selection changes
 * recompute which commands may run, and saving a new cluster chains into the guide using the id
 * returned by the add action.
 */
using System.Linq;
using System;
using Unity;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Windows;
using System.ComponentModel;
using VdcDAL;
using VdcCommon;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcCommon.Interfaces;
using VdcFrontend;

namespace UI.Common
{
    public class ClusterListModel : SearchableListModel
    {
        /// <summary>
        /// Holds the dialog now open; OnSave and OnSaveInternal cast it back to ClusterModel, so it
        /// must still be set when they run.
        /// </summary>
        private Model window;
        /// <summary>
        /// A second slot so the compatibility prompt can open over the edit dialog without
        /// replacing Window.
        /// </summary>
        private Model confirmWindow;
        private List<CustomActionModel> customActions;
        /// <summary>
        /// Written by executeAction when the confirmation opens and read by OnExecuteAction when
        /// the user presses OK.
        /// </summary>
        private int _actionId;

        public UICommand NewCommand { get; private set; }
        public UICommand EditCommand { get; private set; }
        public UICommand RemoveCommand { get; private set; }
        public UICommand GuideCommand { get; private set; }

        /// <summary>
        /// PropertyChanged fires only when the reference changes; assigning the same model again
        /// raises nothing.
        /// </summary>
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

        public Model ConfirmWindow
        {
            get { return confirmWindow; }
            set
            {
                if (confirmWindow != value)
                {
                    confirmWindow = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("ConfirmWindow"));
                }
            }
        }

        public List<CustomActionModel> CustomActions
        {
            get { return this.customActions; }
            set
            {
                if (this.customActions != value)
                {
                    this.customActions = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("CustomActions"));
                }
            }
        }

        /// <summary>
        /// With clusters 7 and 9 selected this yields a two-element object array {7, 9}; with no
        /// selection list it yields an empty array rather than null.
        /// </summary>
        protected object[] SelectedKeys
        {
            get { return SelectedItems != null ? SelectedItems.Cast<VDSGroup>().Select(a => a.ID).Cast<object>().ToArray() : new object[] { }; }
        }

        /// <summary>
        /// A cluster id held as a boxed int, because Guide unboxes it with (int); OnSaveInternal
        /// sets it from the add result and Cancel clears it.
        /// </summary>
        public object GuideContext { get; set; }

        public ClusterListModel(IUnityContainer container) : base(container)
        {
            Title = "Clusters";
            DefaultSearchString = "Cluster:";
            SearchString = DefaultSearchString;

            NewCommand = new UICommand(New);
            EditCommand = new UICommand(Edit);
            RemoveCommand = new UICommand(Remove);
            GuideCommand = new UICommand(Guide);

            CustomActions = new List<CustomActionModel>();
            // Sets the initial IsExecutionAllowed values from whatever selection state the base
            // constructor left.
            UpdateActionAvailability();
            SearchNextPageCommand.IsAvailable = true;
            SearchPreviousPageCommand.IsAvailable = true;
        }

        private void Guide()
        {
            ClusterGuideModel model = Container.Resolve<ClusterGuideModel>();
            Window = model;
            model.Title = "New Cluster - Guide Me";
            // GuideContext is null when the guide is opened from the command; the selected
            // cluster's id is then used, and with no selection the model gets no entity.
            if (GuideContext == null && SelectedItem != null)
            {
                GuideContext = ((VDSGroup)SelectedItem).ID;
            }
            // The 0 is never looked up; GetClusterById runs only when GuideContext is set.
            int id = GuideContext != null ? (int)GuideContext : 0;
            model.Entity = GuideContext != null ? DataProvider.GetClusterById(id) : null;

            WindowDecorator.SetIsOpen(model, true);
            // The guide's only button goes through Cancel, which also clears GuideContext for the
            // next opening.
            WindowDecorator.SetCommands(model, new UICommand[] { new UICommand(Cancel) { Title = "Configure Later", IsDefault = true, IsCancel = true } });
        }

        /// <summary>
        /// Subscribed to every CustomActionModel.Executed in Search, so the sender is the action
        /// model whose id and name are used here.
        /// </summary>
        void executeAction(object sender, EventArgs e)
        {
            ConfirmationModel model = Container.Resolve<ConfirmationModel>();
            Window = model;
            _actionId = (sender as CustomActionModel).ActionId;
            model.Title = "Run Custom Action";
            // With a selection the dialog lists the cluster names; without one it shows only the
            // action name.
            if (SelectedItems != null)
            {
                model.Message = string.Format("Are you sure you want to run the Custom Action '{0}' on following Cluster(s)?",
                    (sender as CustomActionModel).Name.Value);
                model.Items = SelectedItems.Cast<VDSGroup>().Select(a => a.name);
            }
            else
            {
                model.Message = string.Format("Are you sure you want to run the Custom Action '{0}'?",
                    (sender as CustomActionModel).Name.Value);
            }

            WindowDecorator.SetIsOpen(model, true);
            WindowDecorator.SetCommands(model, new UICommand[] {
                new UICommand(OnExecuteAction) { Title = "OK", IsDefault = true},
                new UICommand(Cancel) { Title = "Cancel", IsCancel = true} });
        }

        private void OnExecuteAction()
        {
            // The targets are read from SelectedKeys when OK is pressed, not when the dialog
            // opened, and the dialog is then closed.
            Frontend.RunAction(VdcActionType.RunCustomAction, new RunCustomActionParameters(_actionId, SelectedKeys));
            Cancel();
        }

        protected override void InitDetailModels()
        {
            base.InitDetailModels();
            // Replaces the collection the base call set up with the four cluster detail models in
            // this order.
            DetailModels = new ObservableCollection<EntityModel>
            {
                Container.Resolve<ClusterPolicyModel>(),
                Container.Resolve<ClusterHostListModel>(),
                Container.Resolve<ClusterVmListModel>(),
                Container.Resolve<ClusterNetworkListModel>()
            };
        }

        public override bool IsSearchStringMatch(string searchString)
        {
            // For example, "  Clusters: name=a" is trimmed and lowercased to "clusters: name=a",
            // which starts with "cluster" and so matches.
            return searchString.Trim().ToLower().StartsWith("cluster");
        }

        protected override void Search()
        {
            base.Search();
            // The list is rebuilt on every search; clearing first keeps actions from doubling up,
            // and since the same list is changed in place, no CustomActions change notification is
            // raised.
            CustomActions.Clear();
            IEnumerable<custom_actions> actions = DataProvider.GetCustomActionList(TabType.Clusters);
            foreach (custom_actions action in actions)
            {
                CustomActionModel actionModel = new CustomActionModel();
                actionModel.Name.Value = action.action_name;
                actionModel.Description.Value = action.description;
                actionModel.Path.Value = action.path;
                actionModel.ActionId = action.action_id;
                actionModel.Executed += new EventHandler(executeAction);
                CustomActions.Add(actionModel);
            }
        }

        protected override void SyncSearch()
        {
            base.SyncSearch();
            // MaxCount caps a single result at one search page.
            VdcQueryReturnValue ret = Frontend.RunQuery(VdcQueryType.Search, new SearchParameters(SearchString, SearchType.Cluster) { MaxCount = SearchPageSize });

            if (ret != null && ret.Succeeded)
            {
                // A null or failed result leaves an empty list instead of a null Items.
                Items = ((List<IVdcQueryable>)ret.ReturnValue).Cast<VDSGroup>().ToList();
            }
            else
            {
                Items = new List<VDSGroup>();
            }
        }

        protected override void AsyncSearch()
        {
            base.AsyncSearch();

            ObservableCollection<IVdcQueryable> items;
            // Items is set to the collection returned through the out parameter, and the returned
            // id is kept in AsyncSearchId.
            AsyncSearchId = Frontend.RegisterSearch(SearchString, SearchType.Cluster, SearchPageSize, out items);

            Items = items;
        }

        private void New()
        {
            ClusterModel model = Container.Resolve<ClusterModel>();
            Window = model;
            model.Title = "New Cluster";
            model.IsNew = true;
            // The options are built around the default value, which is then selected, so that
            // value is among the choices.
            model.MemoryOverCommit.Options = DataProvider.GetClusterMemoryOverCommitValues(DataProvider.GetClusterDefaultMemoryOverCommit());
            model.MemoryOverCommit.Value = DataProvider.GetClusterDefaultMemoryOverCommit();
            List<storage_pool> source = DataProvider.GetStoragePoolList();
            model.StoragePool.Options = source;
            // The first pool is preselected; with no pools the value is null.
            storage_pool selItem = source.FirstOrDefault();
            model.StoragePool.Value = selItem;

            WindowDecorator.SetIsOpen(model, true);
            WindowDecorator.SetCommands(model, new UICommand[] { new UICommand(OnSave) { Title = "OK", IsDefault = true }, new UICommand(Cancel) { Title = "Cancel", IsCancel = true } });
        }

        private void Edit()
        {
            VDSGroup cluster = (VDSGroup)SelectedItem;
            ClusterModel model = Container.Resolve<ClusterModel>();
            Window = model;
            model.Title = "Edit Cluster";
            model.OriginalName = cluster.name;
            model.Name.Value = cluster.name;
            model.Description.Value = cluster.description;
            // The options are built around the cluster's current value so it stays selectable.
            model.MemoryOverCommit.Options = DataProvider.GetClusterMemoryOverCommitValues(cluster.max_vds_memory_over_commit);
            model.MemoryOverCommit.Value = cluster.max_vds_memory_over_commit;

            List<storage_pool> source = DataProvider.GetStoragePoolList();
            model.StoragePool.Options = source;
            model.StoragePool.Value = source.FirstOrDefault(a => a.id == cluster.storage_pool_id);
            // The pool can be changed only when the cluster's pool id matched none of the listed
            // pools.
            model.StoragePool.IsChangeAllowed = (model.StoragePool.Value == null);

            model.Version.Options = DataProvider.GetClusterVersions(cluster.ID);
            model.Version.Value = cluster.compatibility_version;

            // Matched by CPU name among the options the model already holds; with no match the
            // value is null.
            model.CPU.Value = model.CPU.Options.Cast<ServerCpu>().FirstOrDefault(a => a.CpuName == cluster.cpu_name);

            WindowDecorator.SetIsOpen(model, true);
            WindowDecorator.SetCommands(model, new UICommand[] { new UICommand(OnSave) { Title = "OK", IsDefault = true }, new UICommand(Cancel) { Title = "Cancel", IsCancel = true } });
        }

        private void Remove()
        {
            ConfirmationModel model = Container.Resolve<ConfirmationModel>();
            Window = model;
            model.Title = "Remove Cluster(s)";
            model.Message = "Cluster(s)";
            model.Items = SelectedItems.Cast<VDSGroup>().Select(a => a.name);

            WindowDecorator.SetIsOpen(model, true);
            WindowDecorator.SetCommands(model, new UICommand[] { new UICommand(OnRemove) { Title = "OK", IsDefault = true }, new UICommand(Cancel) { Title = "Cancel", IsCancel = true } });
        }

        private void OnRemove()
        {
            // One parameter object per selected cluster, all sent in a single RunMultipleActions
            // call.
            Frontend.RunMultipleActions(VdcActionType.RemoveVdsGroup, SelectedItems.Cast<VDSGroup>().Select(a => new VdsGroupParametersBase(a.ID)).ToList<VdcActionParametersBase>());
            Cancel();
        }

        private void OnSave()
        {
            // This is the ClusterModel that New or Edit put in Window.
            ClusterModel model = (ClusterModel)Window;

            if (!model.Validate())
            {
                return;
            }

            // Changing the version of an existing cluster needs confirmation; OK continues to
            // OnSaveInternal, while Cancel closes only the prompt and leaves the edit dialog open.
            if (model.IsNew == false && model.Version.ValueAs<System.Version>() != ((VDSGroup)SelectedItem).compatibility_version)
            {
                ConfirmationModel windowModel = Container.Resolve<ConfirmationModel>();
                ConfirmWindow = windowModel;
                windowModel.Title = "Change Cluster Compatibility Version";
                windowModel.Message = "You are about to change the Cluster Compatibility Version. Are you sure you want to continue?";

                WindowDecorator.SetIsOpen(windowModel, true);
                WindowDecorator.SetCommands(windowModel, new UICommand[] { new UICommand(OnSaveInternal) { Title = "OK", IsDefault = true }, new UICommand(CancelConfirmation) { Title = "Cancel", IsCancel = true } });
            }
            else
            {
                OnSaveInternal();
            }
        }

        private void OnSaveInternal()
        {
            ClusterModel model = (ClusterModel)Window;

            // Closes the prompt if one is open; when the save came straight from OnSave there is
            // none and nothing happens.
            CancelConfirmation();

            // Edit starts from a Clone of the selected cluster, so fields the dialog does not set
            // carry over.
            VDSGroup vdsGroup = model.IsNew ? new VDSGroup() : (VDSGroup)((VDSGroup)SelectedItem).Clone();
            vdsGroup.name = model.Name.ValueAs<string>();
            vdsGroup.description = model.Description.ValueAs<string>();
            vdsGroup.storage_pool_id = model.StoragePool.ValueAs<storage_pool>().id;
            vdsGroup.cpu_name = model.CPU.ValueAs<ServerCpu>().CpuName;
            vdsGroup.max_vds_memory_over_commit = model.MemoryOverCommit.ValueAsInt32();
            vdsGroup.compatibility_version = model.Version.ValueAs<System.Version>();

            VdcReturnValueBase retVal = model.IsNew ? Frontend.RunAction(VdcActionType.AddVdsGroup, new VdsGroupOperationParameters(vdsGroup)) :
                                                      Frontend.RunAction(VdcActionType.UpdateVdsGroup, new VdsGroupOperationParameters(vdsGroup));

            // On failure nothing is closed, so the user can correct the dialog and try again.
            if (retVal != null && retVal.Succeeded)
            {
                // Cancel runs before GuideContext is set, because Cancel clears GuideContext; the
                // reverse order would open the guide with no entity.
                Cancel();

                if (model.IsNew)
                {
                    // Guide later unboxes this value with (int) to load the new cluster.
                    GuideContext = retVal.ActionReturnValue;
                    Guide();
                }
            }
        }

        /// <summary>
        /// GuideContext is cleared only when a window was open.
        /// </summary>
        private void Cancel()
        {
            if (Window != null)
            {
                WindowDecorator.SetIsOpen(Window, false);
                Window = null;
                GuideContext = null;
            }
        }

        private void CancelConfirmation()
        {
            if (ConfirmWindow != null)
            {
                WindowDecorator.SetIsOpen(ConfirmWindow, false);
                ConfirmWindow = null;
            }
        }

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

        private void UpdateActionAvailability()
        {
            // Edit and Guide need exactly one selected cluster, Remove one or more; with three
            // selected, Edit and Guide are off and Remove is on.
            EditCommand.IsExecutionAllowed = SelectedItem != null && SelectedItems != null && SelectedItems.Count == 1;
            GuideCommand.IsExecutionAllowed = SelectedItem != null && SelectedItems != null && SelectedItems.Count == 1;
            RemoveCommand.IsExecutionAllowed = SelectedItems != null && SelectedItems.Count > 0;
        }
    }
}
