/*
 * Drives the storage-domain list screen: it searches for storage domains, fills the detail tabs
 * and opens dialogs to create, import, edit, remove and force-remove domains or run custom
 * actions. Each dialog model is resolved from the container, stored in Window and opened through
 * WindowDecorator with OK and Cancel commands. The OK handler reads Window back, validates it and
 * calls Frontend actions, and Cancel closes the dialog and clears Window. Selection changes
 * recompute which commands are enabled and which detail tabs are shown. NFS and SAN import run on
 * a background task and switch back to the UI thread to clear the busy indicator and close the
 * dialog or show an error.
 */
using System;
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
using VdcUtils;

namespace UI.Common
{
    /// <summary>
    /// Holds at most one open dialog at a time in Window, so every OK handler here casts Window to
    /// the dialog type that the matching opening method assigned.
    /// </summary>
    public class StorageListModel : SearchableListModel
    {
        /// <summary>
        /// Each command is created in the constructor with its handler. Edit, Remove and Destroy
        /// have their execution flags set by UpdateActionAvailability.
        /// </summary>
        public UICommand NewDomainCommand { get; private set; }
        public UICommand ImportDomainCommand { get; private set; }

        public UICommand EditCommand { get; private set; }
        public UICommand RemoveCommand { get; private set; }
        public UICommand DestroyCommand { get; private set; }

        /// <summary>
        /// Assigned by every opening method and cleared by Cancel. OnSave, OnImport, OnRemove and
        /// OnDestroy cast it to the type they expect, so each must be wired only to the dialog that
        /// set it.
        /// </summary>
        public Model Window { get; protected set; }

        private List<CustomActionModel> customActions;
        /// <summary>
        /// Notifies only when a different list instance is assigned. Search clears and refills the
        /// same instance, so adding entries does not raise this notification.
        /// </summary>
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
        /// Id of the custom action chosen in executeAction. It is kept until the user confirms, so
        /// OnExecuteAction can send it.
        /// </summary>
        private int _actionId;

        /// <summary>
        /// Ids of the selected domains, boxed as objects for action parameters. When SelectedItems
        /// is null this is an empty array, not null.
        /// </summary>
        protected object[] SelectedKeys
        {
            get
            {
                if (SelectedItems != null)
                    return SelectedItems.Cast<storage_domains>().Select(a => (object)a.id).ToArray();
                else return new object[]{};
            }
        }

        /// <summary>
        /// The default search string "Storage:" passes IsSearchStringMatch, so the initial search
        /// is accepted by this model.
        /// </summary>
        public StorageListModel(IUnityContainer container) : base(container)
        {
            Title = "Storage";
            DefaultSearchString = "Storage:";
            SearchString = DefaultSearchString;

            NewDomainCommand = new UICommand(NewDomain);
            ImportDomainCommand = new UICommand(ImportDomain);
            EditCommand = new UICommand(Edit);
            RemoveCommand = new UICommand(Remove);
            DestroyCommand = new UICommand(Destroy);
            CustomActions = new List<CustomActionModel>();

            // Has to follow the command creation above, because it sets flags on EditCommand,
            // RemoveCommand and DestroyCommand.
            UpdateActionAvailability();

            SearchNextPageCommand.IsAvailable = true;
            SearchPreviousPageCommand.IsAvailable = true;
        }

        /// <summary>
        /// Handler for a custom action's Executed event, where sender is the CustomActionModel that
        /// raised it. With a selection the confirmation lists the selected domain names; otherwise
        /// it shows only the action name.
        /// </summary>
        void executeAction(object sender, EventArgs e)
        {
            ConfirmationModel model = Container.Resolve<ConfirmationModel>();
            Window = model;

            // The id is stored now because the confirmation's OK command runs later and no longer
            // has the sender.
            _actionId = (sender as CustomActionModel).ActionId;

            model.Title = "Run Custom Action";
            if (SelectedItems != null)
            {
                model.Message = string.Format("Are you sure you want to run the Custom Action '{0}' on following Storage(s)?", (sender as CustomActionModel).Name.Value);
                model.Items = SelectedItems.Cast<storage_domains>().Select(a => a.storage_name);
            }
            else
            {
                model.Message = string.Format("Are you sure you want to run the Custom Action '{0}'?", (sender as CustomActionModel).Name.Value);
            }
            WindowDecorator.SetIsOpen(model, true);
            WindowDecorator.SetCommands(model,
                                        new UICommand(OnExecuteAction) { Title = "OK", IsDefault = true },
                                        new UICommand(Cancel) { Title = "Cancel", IsCancel = true });

        }

        /// <summary>
        /// Runs the stored action on the current selection's ids, read at confirmation time, then
        /// closes the dialog whatever the result.
        /// </summary>
        void OnExecuteAction()
        {
            Frontend.RunAction(VdcActionType.RunCustomAction, new RunCustomActionParameters(_actionId, SelectedKeys));
            Cancel();
        }

        /// <summary>
        /// Detail tabs whose visibility depends on the selected domain's type. They are kept in
        /// fields so UpdateDetailsAvailability can toggle them, and InitDetailModels hides them at
        /// first.
        /// </summary>
        EntityModel vmBackupModel;
        EntityModel templateBackupModel;
        ListModel vmListModel;
        ListModel templateListModel;

        /// <summary>
        /// The order of DetailModels is the tab order: general, data centers, VM backups, template
        /// backups, VMs, templates, events.
        /// </summary>
        protected override void InitDetailModels()
        {
            base.InitDetailModels();

            vmBackupModel = Container.Resolve<VmBackupModel>();
            vmBackupModel.SetIsAvailable(false);

            templateBackupModel = Container.Resolve<TemplateBackupModel>();
            templateBackupModel.SetIsAvailable(false);

            vmListModel = Container.Resolve<StorageVmListModel>();
            vmListModel.SetIsAvailable(false);

            templateListModel = Container.Resolve<StorageTemplateListModel>();
            templateListModel.SetIsAvailable(false);

            DetailModels = new ObservableCollection<EntityModel>
            {
                Container.Resolve<StorageGeneralModel>(),
                Container.Resolve<StorageDataCenterListModel>(),
                vmBackupModel,
                templateBackupModel,
                vmListModel,
                templateListModel,
                Container.Resolve<StorageEventListModel>()
            };
        }

        /// <summary>
        /// A case-insensitive prefix check after trimming. For example, "  Storage: name = x"
        /// matches, while "hosts: storage" does not.
        /// </summary>
        public override bool IsSearchStringMatch(string searchString)
        {
            return searchString.Trim().ToLower().StartsWith("storage");
        }

        /// <summary>
        /// Runs a blocking search capped at SearchPageSize. A null or failed result sets Items to
        /// an empty list rather than keeping the old rows.
        /// </summary>
        protected override void SyncSearch()
        {
            base.SyncSearch();

            VdcQueryReturnValue retVal =
                Frontend.RunQuery(VdcQueryType.Search, new SearchParameters(SearchString, SearchType.StorageDomain)
                {
                    MaxCount = SearchPageSize
                });

            if (retVal != null && retVal.Succeeded)
            {
                // The query returns IVdcQueryable entries, and every one of them is cast to
                // storage_domains on the next line.
                System.Collections.Generic.List<IVdcQueryable> list = (System.Collections.Generic.List<IVdcQueryable>)retVal.ReturnValue;

                Items = list.Cast<storage_domains>().ToList();
            }
            else
            {
                Items = new System.Collections.Generic.List<storage_domains>();
            }
        }

        /// <summary>
        /// Registers a live search with the frontend, which hands back an observable collection.
        /// Its id goes into AsyncSearchId, and the collection itself becomes Items, so later
        /// changes to it show up without another query.
        /// </summary>
        protected override void AsyncSearch()
        {
            base.AsyncSearch();

            System.Collections.ObjectModel.ObservableCollection<IVdcQueryable> list;

            AsyncSearchId = Frontend.RegisterSearch(SearchString, SearchType.StorageDomain, SearchPageSize, out list);
            Items = list;
        }

        /// <summary>
        /// After the base search, reloads the custom actions defined for the storage tab. The list
        /// is cleared first, so repeated searches don't add duplicate entries.
        /// </summary>
        protected override void Search()
        {
            base.Search();

            CustomActions.Clear();

            System.Collections.Generic.IEnumerable<custom_actions> res = DataProvider.GetCustomActionList(TabType.Storage);
            CustomActionModel action;
            foreach (custom_actions a in res)
            {
                action = new CustomActionModel();
                action.Name.Value = a.action_name;
                action.Description.Value = a.description;
                action.Path.Value = a.path;
                action.ActionId = a.action_id;
                // Only the newly built models are subscribed. The earlier ones leave the list
                // through Clear above.
                action.Executed += new EventHandler(executeAction);

                CustomActions.Add(action);
            }
        }

        /// <summary>
        /// Offers NFS, iSCSI and FCP sub-models with NFS preselected. OK is routed to OnSave, which
        /// treats the dialog as new because of IsNew.
        /// </summary>
        void NewDomain()
        {
            StorageModel model = Container.Resolve<StorageModel>();
            Window = model;

            model.Title = "New Domain";

            List<IStorageModel> list = new List<IStorageModel>();

            NfsStorageModel nfsModel = Container.Resolve<NfsStorageModel>();
            list.Add(nfsModel);

            IscsiStorageModel iscsiModel = Container.Resolve<IscsiStorageModel>();
            list.Add(iscsiModel);

            FcpStorageModel fcpModel = Container.Resolve<FcpStorageModel>();
            list.Add(fcpModel);

            // Marks every sub-model available, so all three storage types are offered in the
            // dialog.
            list.Each(a => AvailabilityDecorator.SetIsAvailable((Model)a, true));

            model.Items = list;
            model.SelectedItem = nfsModel;

            List<VDS> hosts = DataProvider.GetUpHostList();
            model.Host.Options = hosts;
            // FirstOrDefault leaves the host value null when no host is up.
            model.Host.Value = hosts.FirstOrDefault();
            model.IsNew = true;

            WindowDecorator.SetIsOpen(model, true);
            WindowDecorator.SetCommands(model,
                new UICommand(OnSave) { Title = "OK", IsDefault = true },
                new UICommand(Cancel) { Title = "Cancel", IsCancel = true });
        }

        /// <summary>
        /// Builds an edit dialog holding only the sub-model that matches the selected domain's
        /// storage type. OK goes to OnSave, which takes the edit path because IsNew stays unset.
        /// </summary>
        void Edit()
        {
            storage_domains storage = (storage_domains)SelectedItem;

            StorageModel model = Container.Resolve<StorageModel>();
            Window = model;

            model.Title = "Edit Domain";
            model.Name.Value = storage.storage_name;

            IStorageModel item = null;
            switch (storage.storage_type)
            {
                case StorageType.NFS:
                    item = PrepareNfsStorageForEdit(storage);
                    break;

                case StorageType.FCP:
                    item = PrepareFcpStorageForEdit(storage);
                    break;

                case StorageType.ISCSI:
                    item = PrepareIscsiStorageForEdit(storage);
                    break;
            }

            model.Items = new[] { item };
            model.SelectedItem = item;

            // Picks the entry matching the domain's current type, with Unknown shown as Data.
            // First needs a matching entry in DomainType.Items.
            var items = model.DomainType.Items.Cast<EntityModel>();
            model.DomainType.SelectedItem =
                items.First(
                    a =>
                    (StorageDomainType)
                    a.Entity == (storage.storage_domain_type == StorageDomainType.Unknown ? StorageDomainType.Data : storage.storage_domain_type));

            model.Storage = storage;

            // Host choices are limited to the up SPM hosts of this domain, and the field is locked
            // so the user can't pick another host.
            List<VDS> hosts = DataProvider.GetUpSpmsByStorage(storage.id);
            model.Host.Options = hosts;
            model.Host.Value = hosts.FirstOrDefault();
            model.Host.IsChangeAllowed = false;

            WindowDecorator.SetIsOpen(model, true);
            WindowDecorator.SetCommands(model,
                new UICommand(OnSave) { Title = "OK", IsDefault = true },
                new UICommand(Cancel) { Title = "Cancel", IsCancel = true });
        }

        /// <summary>
        /// Loads the server connection whose id is stored in storage.storage and shows its
        /// connection string as the path. The path is read-only, so editing an NFS domain never
        /// changes where it points.
        /// </summary>
        IStorageModel PrepareNfsStorageForEdit(storage_domains storage)
        {
            NfsStorageModel model = Container.Resolve<NfsStorageModel>();

            storage_server_connections conn = DataProvider.GetStorageConnectionById(storage.storage);
            model.Path.Value = conn.connection;
            model.Path.IsChangeAllowed = false;

            return model;
        }

        /// <summary>
        /// Resolves an iSCSI sub-model and runs the shared SAN preparation on it.
        /// </summary>
        IStorageModel PrepareIscsiStorageForEdit(storage_domains storage)
        {
            IscsiStorageModel model = Container.Resolve<IscsiStorageModel>();
            PrepareSanStorageForEdit(model);

            return model;
        }

        /// <summary>
        /// Resolves an FCP sub-model and runs the shared SAN preparation on it.
        /// </summary>
        IStorageModel PrepareFcpStorageForEdit(storage_domains storage)
        {
            FcpStorageModel model = Container.Resolve<FcpStorageModel>();
            PrepareSanStorageForEdit(model);

            return model;
        }

        void PrepareSanStorageForEdit(SanStorageModel model)
        {
        }

        /// <summary>
        /// Opens the import dialog with the name field hidden. iSCSI and FCP both use
        /// ImportSanStorageModel and differ only by StorageType, title and a hidden connect command
        /// for FCP.
        /// </summary>
        void ImportDomain()
        {
            StorageModel model = Container.Resolve<StorageModel>();
            Window = model;

            model.Title = "Import Pre-Configured Domain";
            model.Name.IsAvailable = false;

            List<IStorageModel> list = new List<IStorageModel>();

            NfsStorageModel nfsModel = Container.Resolve<NfsStorageModel>();
            nfsModel.Title = "NFS";
            list.Add(nfsModel);

            // Clears any error text left on the NFS sub-model.
            MessageDecorator.SetMessage(nfsModel, string.Empty);

            ImportSanStorageModel iscsiModel = Container.Resolve<ImportSanStorageModel>();
            iscsiModel.StorageType = StorageType.ISCSI;
            iscsiModel.Title = "iSCSI";
            list.Add(iscsiModel);

            ImportSanStorageModel fcpModel = Container.Resolve<ImportSanStorageModel>();
            fcpModel.StorageType = StorageType.FCP;
            fcpModel.Title = "FCP";
            fcpModel.ConnectCommand.IsAvailable = false;
            list.Add(fcpModel);

            model.Items = list;
            model.SelectedItem = nfsModel;

            List<VDS> hosts = DataProvider.GetUpHostList();
            model.Host.Options = hosts;
            model.Host.Value = hosts.FirstOrDefault();
            // Both flags are set, but OK is routed to OnImport, not OnSave.
            model.IsImport = true;
            model.IsNew = true;

            WindowDecorator.SetIsOpen(model, true);
            WindowDecorator.SetCommands(model,
                new UICommand(OnImport) { Title = "OK", IsDefault = true },
                new UICommand(Cancel) { Title = "Cancel", IsCancel = true });
        }

        /// <summary>
        /// Validates, turns on the shared busy indicator and dispatches on the sub-model type. Both
        /// import methods turn the indicator off again on the UI thread. When validation fails,
        /// nothing is marked busy and the dialog stays open.
        /// </summary>
        void OnImport()
        {
            StorageModel model = (StorageModel)Window;

            if (!model.Validate())
                return;

            IBusyIndicator busyIndicator = Container.Resolve<IBusyIndicator>();
            busyIndicator.IsBusy = true;

            if (model.SelectedItem is NfsStorageModel)
            {
                ImportNfsStorage();
            }
            else
            {
                ImportSanStorage();
            }
        }

        /// <summary>
        /// The chosen existing domain and the host id are read on the UI thread before the task
        /// starts, so the background delegate touches no dialog state. On success the dialog
        /// closes; on failure it stays open and no message is set here.
        /// </summary>
        void ImportSanStorage()
        {
            StorageModel model = (StorageModel)Window;
            ImportSanStorageModel import = (ImportSanStorageModel)model.SelectedItem;
            storage_domain_static storage = (storage_domain_static)import.SelectedItem;
            VDS host = model.Host.ValueAs<VDS>();
            int hostId = host.vds_id;

            Task task = Task.Create(delegate()
            {
                VdcReturnValueBase returnValue = Frontend.RunAction(VdcActionType.AddExistingSANStorageDomain, new AddSANStorageDomainParameters(storage) { VdsId = hostId });

                // Busy state and closing the dialog are UI work, so they are marshalled back from
                // the background task.
                TaskContext.InvokeUIThread(delegate
                {
                    IBusyIndicator busyIndicator = Container.Resolve<IBusyIndicator>();
                    busyIndicator.IsBusy = false;

                    if (returnValue != null && returnValue.Succeeded)
                    {
                        Cancel();
                    }
                });
            });
            task.Run();
        }

        /// <summary>
        /// Temporary NFS connection used during import, shared by ImportNfsStorage's task and
        /// CleanNfsConnection. A non-null value means a connection may still need removing.
        /// </summary>
        storage_server_connections nfsConnection = null;
        /// <summary>
        /// Removes the pending connection on the given host. The field is cleared only on success,
        /// so after a failed removal the next call retries, for example the one at the start of the
        /// next import.
        /// </summary>
        void CleanNfsConnection(int hostId)
        {
            if (nfsConnection != null)
            {
                VdcReturnValueBase returnValue = Frontend.RunAction(VdcActionType.RemoveStorageServerConnection, new StorageServerConnectionParametersBase(nfsConnection, hostId));

                if (returnValue != null && returnValue.Succeeded)
                {
                    nfsConnection = null;
                }
            }
        }

        /// <summary>
        /// The steps run in order: drop any leftover connection, add a connection for the path,
        /// query existing domains of that path and type, then add the first one found. Every
        /// failure becomes an exception whose message is shown on the NFS sub-model.
        /// </summary>
        void ImportNfsStorage()
        {
            StorageModel model = (StorageModel)Window;
            NfsStorageModel nfsModel = (NfsStorageModel)model.SelectedItem;
            VDS host = model.Host.ValueAs<VDS>();
            // Clears the previous error before the new attempt, so a stale message isn't shown
            // while the import runs.
            MessageDecorator.SetMessage(nfsModel, string.Empty);

            // Host, path and domain type are captured here, before the task starts, so the
            // background work doesn't read the dialog.
            int hostId = host.vds_id;
            string path = (string)nfsModel.Path.Value;
            StorageDomainType domainType = nfsModel.DomainType;

            Task task = Task.Create(delegate()
            {
                bool succeed = true;
                string message = null;

                CleanNfsConnection(hostId);

                try
                {
                    // Assigned before the add call, so the finally block also tries to remove it
                    // when adding the connection fails.
                    nfsConnection = new storage_server_connections { connection = path, storage_type = StorageType.NFS };

                    VdcReturnValueBase connectReturnValue = Frontend.RunAction(VdcActionType.AddStorageServerConnection, new StorageServerConnectionParametersBase(nfsConnection, hostId));

                    if (connectReturnValue == null || !connectReturnValue.Succeeded)
                    {
                        throw new Exception("Failed to retrieve existing storage domain information.");
                    }

                    VdcQueryReturnValue queryReturnValue = Frontend.RunQuery(VdcQueryType.GetExistingStorageDomainList, new GetExistingStorageDomainListParameters(hostId, StorageType.NFS, domainType, path));

                    if (queryReturnValue == null || !queryReturnValue.Succeeded)
                    {
                        throw new Exception("Failed to retrieve existing storage domain information.");
                    }

                    List<storage_domain_static> list = (List<storage_domain_static>)queryReturnValue.ReturnValue;

                    // An empty list means no existing domain of the chosen type sits under that
                    // path, and the user is told to check the path.
                    if (list.Count == 0)
                    {
                        throw new Exception("There is no Import Domain under the specified path. Check path.");
                    }

                    // Only the first domain found is imported, even when the query returns
                    // several.
                    VdcReturnValueBase reportReturnValue = Frontend.RunAction(VdcActionType.AddExistingNFSStorageDomain, new StorageDomainManagementParameter(list.FirstOrDefault()) { VdsId = hostId });

                    if (reportReturnValue == null || !reportReturnValue.Succeeded)
                    {
                        throw new Exception();
                    }
                }
                catch (Exception ex)
                {
                    succeed = false;
                    // This message becomes the text shown on the NFS sub-model in the UI-thread
                    // callback below.
                    message = ex.Message;
                }
                finally
                {
                    // Runs on success and on failure, so the temporary connection is removed
                    // either way.
                    CleanNfsConnection(hostId);
                }

                TaskContext.InvokeUIThread(delegate
                {
                    IBusyIndicator busyIndicator = Container.Resolve<IBusyIndicator>();
                    busyIndicator.IsBusy = false;

                    if (succeed)
                    {
                        Cancel();
                    }
                    else
                    {
                        MessageDecorator.SetMessage(nfsModel, message);
                    }
                });
            });
            task.Run();
        }

        /// <summary>
        /// Opens the removal dialog with up hosts to pick from. The Format option is shown only for
        /// ImportExport and ISO domains.
        /// </summary>
        void Remove()
        {
            storage_domains storage = (storage_domains)SelectedItem;

            RemoveStorageModel model = Container.Resolve<RemoveStorageModel>();
            Window = model;

            model.Title = "Remove Storage(s)";

            List<VDS> hosts = DataProvider.GetUpHostList();
            model.HostList.Items = hosts;
            model.HostList.SelectedItem = hosts.FirstOrDefault();
            model.Format.IsAvailable = storage.storage_domain_type == StorageDomainType.ImportExport || storage.storage_domain_type == StorageDomainType.ISO;

            WindowDecorator.SetIsOpen(model, true);

            var list = new List<UICommand>();
            // With no host up, only a Close button is offered, so removal can't be started from
            // this dialog.
            if (hosts.Count == 0)
            {
                list.Add(new UICommand(Cancel) { Title = "Close", IsDefault = true, IsCancel = true });
            }
            else
            {
                list.Add(new UICommand(OnRemove) { Title = "OK", IsDefault = true });
                list.Add(new UICommand(Cancel) { Title = "Cancel", IsCancel = true });
            }

            WindowDecorator.SetCommands(model, list);
        }

        /// <summary>
        /// Runs the removal asynchronously and closes the dialog without waiting for the result.
        /// Cancel also runs when nothing is selected, but not when validation fails.
        /// </summary>
        void OnRemove()
        {
            if (SelectedItem != null)
            {
                storage_domains item = (storage_domains)SelectedItem;
                RemoveStorageModel model = (RemoveStorageModel)Window;

                if (!model.Validate())
                    return;

                // The chosen host's id becomes VdsId of the removal request.
                var spm = (VDS)model.HostList.SelectedItem;
                // DoFormat is always true for Data and Unknown domains; the Format value is read
                // only for other types. For example, an ISO domain with Format unchecked gives
                // false.
                Frontend.RunActionAsyncroniousely(VdcActionType.RemoveStorageDomain,
                    new RemoveStorageDomainParameters(item.id)
                    {
                        VdsId = spm.vds_id,
                        DoFormat = item.storage_domain_type == StorageDomainType.Data || item.storage_domain_type == StorageDomainType.Unknown || (bool)model.Format.Value
                    });
            }

            Cancel();
        }

        /// <summary>
        /// Shows a confirmation naming the single selected domain, with the latch made available
        /// and changeable. OnDestroy validates the model before anything is sent.
        /// </summary>
        void Destroy()
        {
            ConfirmationModel model = Container.Resolve<ConfirmationModel>();
            Window = model;

            model.Title = "Destroy Storage Domain";
            model.Items = new string[] { ((storage_domains)SelectedItem).storage_name };
            model.Latch.IsAvailable = true;
            model.Latch.IsChangeAllowed = true;

            WindowDecorator.SetIsOpen(model, true);
            WindowDecorator.SetCommands(model,
                new UICommand(OnDestroy) { Title = "OK", IsDefault = true },
                new UICommand(Cancel) { Title = "Cancel", IsCancel = true });
        }

        /// <summary>
        /// Sends a force-remove for the selected domain as a one-item RunMultipleActions batch,
        /// then closes the dialog.
        /// </summary>
        void OnDestroy()
        {
            ConfirmationModel model = (ConfirmationModel)Window;

            if (!model.Validate())
                return;

            storage_domains storage = (storage_domains)SelectedItem;

            Frontend.RunMultipleActions(VdcActionType.ForceRemoveStorageDomain,
                new List<VdcActionParametersBase>
                {
                    new StorageDomainParametersBase(storage.id)
                });
            Cancel();
        }

        /// <summary>
        /// Serves both the new and the edit dialog. The sub-model type chooses the NFS or SAN path,
        /// and the dialog stays open when saving returns false.
        /// </summary>
        void OnSave()
        {
            StorageModel model = (StorageModel)Window;

            if (!model.Validate())
                return;

            bool saveResult = model.SelectedItem is NfsStorageModel ? SaveNfsStorage() : SaveSanStorage();

            if (saveResult)
            {
                Cancel();
            }
        }

        /// <summary>
        /// A new domain first gets a server connection. The string that action returns is stored as
        /// storage.storage, then the NFS domain is added. An edit works on Clone() of the selected
        /// domain's static data and sends only an update.
        /// </summary>
        bool SaveNfsStorage()
        {
            StorageModel model = (StorageModel)Window;
            NfsStorageModel item = (NfsStorageModel)model.SelectedItem;
            storage_server_connections connection = new storage_server_connections
            {
                connection = (string)item.Path.Value,
                storage_type = item.StorageType
            };

            VDS host = model.Host.ValueAs<VDS>();

            // On edit, the storage type and domain type keep their stored values, so only the name
            // is changed.
            storage_domain_static storage = model.IsNew ? new storage_domain_static() : (storage_domain_static)((storage_domains)SelectedItem).StorageStaticData.Clone();
            storage.storage_type = model.IsNew ? item.StorageType : storage.storage_type;
            storage.storage_domain_type = model.IsNew ? (StorageDomainType)((EntityModel)model.DomainType.SelectedItem).Entity : storage.storage_domain_type;
            storage.storage_name = (string)model.Name.Value;

            VdcReturnValueBase returnValue;
            if (model.IsNew)
            {
                returnValue =
                    Frontend.RunAction(VdcActionType.AddStorageServerConnection,
                                       new StorageServerConnectionParametersBase(connection, host.vds_id));

                if (returnValue != null && returnValue.Succeeded)
                {
                    storage.storage = (string)returnValue.ActionReturnValue;

                    returnValue =
                        Frontend.RunAction(VdcActionType.AddNFSStorageDomain,
                                           new StorageDomainManagementParameter(storage) { VdsId = host.vds_id });
                }

                // Runs even when the domain add failed. Its result is ignored; the method returns
                // the earlier action's outcome.
                Frontend.RunAction(VdcActionType.RemoveStorageServerConnection, new StorageServerConnectionParametersBase(connection, host.vds_id));
            }
            else
            {
                returnValue = Frontend.RunAction(VdcActionType.UpdateStorageDomain, new StorageDomainManagementParameter(storage));
            }

            return returnValue != null && returnValue.Succeeded;
        }

        /// <summary>
        /// Reads the SAN sub-model's items by position: index 0 is the build-volume-group model and
        /// index 1 is the select-volume-group model. LUN ids come from the build model's selection.
        /// </summary>
        bool SaveSanStorage()
        {
            StorageModel model = (StorageModel)Window;
            SanStorageModel selectedItem = (SanStorageModel)model.SelectedItem;
            storage_domains storage = (storage_domains) SelectedItem;
            List<IStorageModel> items = selectedItem.Items.Cast<IStorageModel>().ToList();
            SelectVolumeGroupModel selectVolumeGroup = (SelectVolumeGroupModel)items[1];
            BuildVolumeGroupModel buildVolumeGroup = (BuildVolumeGroupModel)items[0];
            List<string> lunIds = buildVolumeGroup.SelectedItems.Cast<LunModel>().Select(a => a.ID).ToList();
            VDS host = model.Host.ValueAs<VDS>();

            storage_domain_static storageStatic = model.IsNew ? new storage_domain_static() : (storage_domain_static)((storage_domains)storage).StorageStaticData.Clone();
            storageStatic.storage_type = model.IsNew ? selectedItem.StorageType : storageStatic.storage_type;
            storageStatic.storage_domain_type = model.IsNew ? (StorageDomainType)((EntityModel)model.DomainType.SelectedItem).Entity : storageStatic.storage_domain_type;
            storageStatic.storage_name = (string)model.Name.Value;

            if (model.IsNew)
            {
                // When the build model is the chosen item, the domain is created from the selected
                // LUNs with storage left null. Otherwise it uses the Storage of the chosen volume
                // group.
                bool doCreate = (selectedItem.SelectedItem == buildVolumeGroup);
                storageStatic.storage = doCreate ? null : ((VolumeGroupModel)selectVolumeGroup.SelectedItem).Storage;

                AddSANStorageDomainParameters addParam = new AddSANStorageDomainParameters(storageStatic) { VdsId = host.vds_id };

                if (doCreate)
                {
                    addParam.LunIds = lunIds;
                }

                VdcReturnValueBase additionRetVal = Frontend.RunActionAsyncroniousely(VdcActionType.AddSANStorageDomain, addParam);

                // The add runs asynchronously, and the method reports success when that call
                // returns null.
                return additionRetVal == null;
            }

            // An edit updates the domain first and then extends it with the chosen LUNs, only when
            // the update succeeded and at least one LUN is selected. For example, a successful
            // update with 0 LUNs returns true, and with 2 LUNs returns true only when the extend
            // call returns null.
            VdcReturnValueBase updateReturnValue = Frontend.RunAction(VdcActionType.UpdateStorageDomain, new StorageDomainManagementParameter(storageStatic));

            VdcReturnValueBase extendReturnValue = null;
            if (updateReturnValue != null && updateReturnValue.Succeeded && lunIds.Count > 0)
            {
                extendReturnValue = Frontend.RunActionAsyncroniousely(VdcActionType.ExtendSANStorageDomain, new ExtendSANStorageDomainParameters(storage.id, lunIds));
            }

            return updateReturnValue != null && updateReturnValue.Succeeded && extendReturnValue == null;
        }

        /// <summary>
        /// Closes and forgets the current dialog. A second call does nothing, because Window is
        /// then null.
        /// </summary>
        protected void Cancel()
        {
            if (Window != null)
            {
                WindowDecorator.SetIsOpen(Window, false);
                Window = null;
            }
        }

        /// <summary>
        /// Command availability depends on the selection, so it is recomputed on every selection
        /// change.
        /// </summary>
        protected override void OnSelectedItemChanged()
        {
            base.OnSelectedItemChanged();

            UpdateActionAvailability();
        }

        /// <summary>
        /// ISO domains show the backup tabs, and Data or Unknown domains show the VM and template
        /// tabs. Any other type, such as ImportExport, hides both pairs. With no selection, the
        /// tabs keep their previous state.
        /// </summary>
        protected override void UpdateDetailsAvailability()
        {
            if (SelectedItem != null)
            {
                storage_domains item = SelectedItem as storage_domains;

                bool isISO = item.storage_domain_type == StorageDomainType.ISO;
                bool isDataOrUnknown = item.storage_domain_type == StorageDomainType.Data || item.storage_domain_type == StorageDomainType.Unknown;

                vmBackupModel.SetIsAvailable(isISO);
                templateBackupModel.SetIsAvailable(isISO);

                vmListModel.SetIsAvailable(isDataOrUnknown);
                templateListModel.SetIsAvailable(isDataOrUnknown);
            }
        }

        protected override void SelectedItemsChanged()
        {
            base.SelectedItemsChanged();

            UpdateActionAvailability();
        }

        /// <summary>
        /// Only shared-status changes are handled here, because Remove's availability depends on
        /// that status.
        /// </summary>
        protected override void SelectedItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.SelectedItemPropertyChanged(sender, e);
            if (e.PropertyName == "storage_domain_shared_status")
            {
                UpdateActionAvailability();
            }
        }

        /// <summary>
        /// Edit and Destroy need exactly one selected domain and a non-null SelectedItem; Remove
        /// needs exactly one selected domain that is Unattached. For example, two selected domains
        /// disable all three commands, and one attached domain disables only Remove.
        /// </summary>
        void UpdateActionAvailability()
        {
            var items = SelectedItems != null ? SelectedItems.Cast<storage_domains>().ToList() : new List<storage_domains>();
            var storage = SelectedItem as storage_domains;

            EditCommand.IsExecutionAllowed = storage != null && items.Count == 1;
            RemoveCommand.IsExecutionAllowed = items.Count == 1 && items.All(a => a.storage_domain_shared_status == StorageDomainSharedStatus.Unattached);
            DestroyCommand.IsExecutionAllowed = storage != null && items.Count == 1;
        }
    }
}
