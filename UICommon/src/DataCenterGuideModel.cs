/*
 * Builds a setup checklist for a data center entity (storage_pool). Each time the entity changes,
 * UpdateOptions queries DataProvider for clusters, hosts and storage domains and fills
 * CompulsoryActions and OptionalActions with GuideAction entries. Each action hides this guide,
 * resolves a dialog model from the container, stores it in Window and wires OK and Cancel
 * commands. The OK handlers cast Window back to the type their opener stored, then run backend
 * actions through Frontend.RunAction. Cancel and PostAction then close the dialog, reopen the
 * guide and rebuild the lists; some handlers do this only on success.
 */
using Unity;
using System;
using System.Collections.Generic;
using System.Linq;
using VdcCommon.VdcAction;
using VdcDAL;
using VdcFrontend;

namespace UI.Common
{
    public class DataCenterGuideModel : GuideModel
    {
        #region Properties

        /// <summary>
        /// Holds the dialog model currently shown; openers assign it and the matching OK handler
        /// casts it back.
        /// </summary>
        private Model window;
        /// <summary>
        /// PropertyChanged for "Window" fires only when the reference actually changes, so
        /// assigning the same model again sends no notification.
        /// </summary>
        public Model Window
        {
            get { return window; }
            set
            {
                if (window != value)
                {
                    window = value;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Window"));
                }
            }
        }

        /// <summary>
        /// Hides the base Entity; the "as" cast yields null when the base entity is not a
        /// storage_pool, and UpdateOptions then leaves both action lists empty.
        /// </summary>
        public new storage_pool Entity
        {
            get { return base.Entity as storage_pool; }
            set { base.Entity = value; }
        }

        /// <summary>
        /// Each string is written to both Name and Title of a GuideAction; the pairs separate
        /// first-time wording (usually compulsory) from repeat wording (optional).
        /// </summary>
        public readonly string DataCenterConfigureClustersAction = "Configure Clusters";
        public readonly string DataCenterAddAnotherClusterAction = "Add another Cluster";
        public readonly string DataCenterConfigureHostsAction = "Configure Hosts";
        public readonly string DataCenterSelectHostsAction = "Select Hosts";
        public readonly string DataCenterConfigureStorageAction = "Configure Storage";
        public readonly string DataCenterAddMoreStorageAction = "Add more Storage";
        public readonly string DataCenterAttachStorageAction = "Attach Storage";
        public readonly string DataCenterAttachMoreStorageAction = "Attach more Storage";
        public readonly string DataCenterConfigureISOLibraryAction = "Configure ISO Library";
        public readonly string DataCenterAttachISOLibraryAction = "Attach ISO Library";

        #endregion Properties

        public DataCenterGuideModel(Unity.IUnityContainer container)
            : base(container)
        {
        }

        /// <summary>
        /// The lists are rebuilt after the base handling so they describe the newly assigned data
        /// center.
        /// </summary>
        protected override void OnEntityChanged()
        {
            base.OnEntityChanged();

            UpdateOptions();
        }

        // Update available options.
        void UpdateOptions()
        {
            // Both lists are cleared first so repeated calls from OnEntityChanged and PostAction
            // never accumulate duplicate actions.
            CompulsoryActions.Clear();
            OptionalActions.Clear();

            if (Entity == null)
            {
                return;
            }

            // Clusters
            List<VDSGroup> clusters = DataProvider.GetClusterList(Entity.id).ToList();
            // Cluster step: compulsory "Configure Clusters" while the data center has no cluster,
            // otherwise optional "Add another Cluster"; both run AddCluster.
            GuideAction configureClusters = new GuideAction(AddCluster);
            if (clusters.Count == 0)
            {
                configureClusters.Name = configureClusters.Title = DataCenterConfigureClustersAction;
                CompulsoryActions.Add(configureClusters);
            }
            else
            {
                configureClusters.Name = configureClusters.Title = DataCenterAddAnotherClusterAction;
                OptionalActions.Add(configureClusters);
            }

            // Hosts
            Version minimalClusterVersion = clusters.Min(a => a.compatibility_version);
            // Min over a reference-type selector returns null for an empty cluster list, so with
            // no clusters the version floor falls back to the default Version and no host is
            // filtered out by version.
            if (minimalClusterVersion == null)
            {
                minimalClusterVersion = new Version(); // 0.0
            }

            // Hosts already in one of this data center's clusters whose version is unknown or at
            // least the lowest cluster compatibility version. With clusters at 2.2 and 3.0 the
            // floor is 2.2, so a 2.1 host is excluded.
            List<VDS> clusterHosts = DataProvider.GetHostList().Where(a =>
                clusters.Any(b => b.ID == a.vds_group_id) && (a.Version.FullVersion == null || a.Version.FullVersion.GetFriendlyVersion() >= minimalClusterVersion)).ToList();

            // Candidate hosts for SelectHost: outside every cluster here, in Maintenance or
            // PendingApproval, and passing the same version filter. With no clusters, All is true
            // for every host, so every such host counts.
            List<VDS> configuredHosts = DataProvider.GetHostList().Where(a =>
                clusters.All(b => b.ID != a.vds_group_id) &&
                (a.status == VDSStatus.Maintenance || a.status == VDSStatus.PendingApproval) &&
                (a.Version.FullVersion == null || a.Version.FullVersion.GetFriendlyVersion() >= minimalClusterVersion)
                ).ToList();

            // Counts every Up host regardless of cluster or data center; it only gates the storage
            // and ISO actions.
            List<VDS> undefinedHosts = DataProvider.GetHostList().Where(a => a.status == VDSStatus.Up).ToList();

            GuideAction configureHosts = new GuideAction(AddHost);
            // The add-host action cannot execute until a cluster exists, because its dialog picks
            // from this data center's clusters.
            configureHosts.IsExecutionAllowed = clusters.Count > 0;

            // The host step is added only when no host sits in a cluster here and no candidate
            // host exists; in every other case AddHost is not offered at all.
            if (configuredHosts.Count == 0 && clusterHosts.Count == 0)
            {
                configureHosts.Name = configureHosts.Title = DataCenterConfigureHostsAction;
                CompulsoryActions.Add(configureHosts);
            }

            GuideAction selectHosts = new GuideAction(SelectHost);
            // Select Hosts needs both candidates and a target cluster; it is compulsory while no
            // cluster here has a host, and optional once one does.
            if (configuredHosts.Count > 0 && clusters.Count > 0)
            {
                if (clusterHosts.Count == 0)
                {
                    selectHosts.Name = selectHosts.Title = DataCenterSelectHostsAction;
                    CompulsoryActions.Add(selectHosts);
                }
                else
                {
                    selectHosts.Name = selectHosts.Title = DataCenterSelectHostsAction;
                    OptionalActions.Add(selectHosts);
                }
            }

            // Storages
            List<storage_domains> storages = DataProvider.GetStorageDomainList();
            // Unattached domains across all data centers, since the list call here takes no data
            // center id.
            List<storage_domains> clusterStorages = storages.Where(a => a.storage_domain_shared_status == StorageDomainSharedStatus.Unattached).ToList();
            List<storage_domains> attachedStorages = DataProvider.GetStorageDomainList(Entity.id);
            // Data domains that could be attached here: unattached, type Data, and the same
            // storage type as the pool. AttachDataStorage builds its list with the same filter.
            List<storage_domains> clusterDataStorages = clusterStorages.Where(a =>
                a.storage_domain_type == StorageDomainType.Data && a.storage_type == Entity.storage_pool_type).ToList();
            // An attached Master domain also counts as data storage here.
            List<storage_domains> attachedDataStorages = attachedStorages.Where(a =>
                a.storage_domain_type == StorageDomainType.Data || a.storage_domain_type == StorageDomainType.Master).ToList();

            GuideAction addDataStorage = new GuideAction(AddDataStorage);
            // Adding storage needs an Up host, because AddStorageInternal fills its host picker
            // from GetUpHostList.
            addDataStorage.IsExecutionAllowed = undefinedHosts.Count > 0;
            // The compulsory wording appears only when no data domain is attached and none is
            // available to attach.
            if (clusterDataStorages.Count == 0 && attachedDataStorages.Count == 0)
            {
                addDataStorage.Name = addDataStorage.Title = DataCenterConfigureStorageAction;
                CompulsoryActions.Add(addDataStorage);
            }
            else
            {
                addDataStorage.Name = addDataStorage.Title = DataCenterAddMoreStorageAction;
                OptionalActions.Add(addDataStorage);
            }

            GuideAction attachStorage = new GuideAction(AttachDataStorage);
            // Attaching is executable only when a matching unattached data domain exists; the
            // action stays compulsory until a Data or Master domain is attached.
            attachStorage.IsExecutionAllowed = clusterDataStorages.Count > 0;
            if (attachedDataStorages.Count == 0)
            {
                attachStorage.Name = attachStorage.Title = DataCenterAttachStorageAction;
                CompulsoryActions.Add(attachStorage);
            }
            else
            {
                attachStorage.Name = attachStorage.Title = DataCenterAttachMoreStorageAction;
                OptionalActions.Add(attachStorage);
            }

            // ISO
            IEnumerable<storage_domains> clusterIsoStorages = DataProvider.GetISOStorageDomainList(Entity.id);

            // The ISO library step is only ever optional, and it is added only when
            // GetISOStorageDomainList returns nothing for this data center.
            GuideAction addIsoLibrary = new GuideAction(AddIsoStorage);
            if (clusterIsoStorages.Count() == 0)
            {
                addIsoLibrary.Name = addIsoLibrary.Title = DataCenterConfigureISOLibraryAction;
                addIsoLibrary.IsExecutionAllowed = undefinedHosts.Count > 0;
                OptionalActions.Add(addIsoLibrary);
            }

            List<storage_domains> attachedIsoStorage = attachedStorages.Where(a => a.storage_domain_type == StorageDomainType.ISO).ToList();
            // Attach ISO is executable only with an active attached Master domain, at least one
            // listed ISO domain and no attached ISO domain. Example: Master Active, one listed ISO
            // domain, none attached gives true; the same with the Master in any other status gives
            // false.
            bool wasAdded = attachedDataStorages.Count > 0 &&
                attachedDataStorages.Any(a => a.storage_domain_type == StorageDomainType.Master && a.status == StorageDomainStatus.Active) &&
                clusterIsoStorages.Count() > 0 &&
                attachedIsoStorage.Count == 0;
            // Once any ISO domain is attached, the attach action is neither marked available nor
            // added to the list.
            bool afterAdd = attachedIsoStorage.Count == 0;
            GuideAction attachIsoLibrary = new GuideAction(AttachIsoStorage)
            {
                IsExecutionAllowed = wasAdded,
                IsAvailable = afterAdd
            };
            if (afterAdd)
            {
                attachIsoLibrary.Name = attachIsoLibrary.Title = DataCenterAttachISOLibraryAction;
                OptionalActions.Add(attachIsoLibrary);
            }
        }

        /// <summary>
        /// Closes the guide and opens the same new-domain dialog as AddDataStorage; Cancel reopens
        /// the guide.
        /// </summary>
        private void AddIsoStorage()
        {
            WindowDecorator.SetIsOpen(this, false);
            AddStorageInternal("New ISO Library", StorageDomainType.ISO);
        }

        private void AddDataStorage()
        {
            WindowDecorator.SetIsOpen(this, false);
            AddStorageInternal("New Storage", StorageDomainType.Data);
        }

        /// <summary>
        /// Offers NFS, iSCSI and FCP models, each marked available, with NFS preselected. The host
        /// picker lists Up hosts and preselects the first, or null when there is none.
        /// </summary>
        private void AddStorageInternal(string title, StorageDomainType type)
        {
            StorageModel model = Container.Resolve<StorageModel>();
            Window = model;
            model.Title = "New Domain";

            List<IStorageModel> items = new List<IStorageModel>();
            NfsStorageModel nfsModel = Container.Resolve<NfsStorageModel>();
            items.Add(nfsModel);
            items.Add(Container.Resolve<IscsiStorageModel>());
            items.Add(Container.Resolve<FcpStorageModel>());
            items.Each(a => AvailabilityDecorator.SetIsAvailable((Model)(object)a, true));

            model.Items = items;
            model.SelectedItem = nfsModel;

            List<VDS> hosts = DataProvider.GetUpHostList();
            model.Host.Options = hosts;
            model.Host.Value = hosts.FirstOrDefault();

            // OK routes to OnAddStorage, which chooses the NFS or SAN save path from the selected
            // item.
            model.IsNew = true;
            model.SetIsOpen(true);
            model.SetCommands(new UICommand[] { new UICommand(OnAddStorage) { Title = "OK", IsDefault = true },
                                                new UICommand(Cancel) { Title = "Cancel", IsCancel = true } } );
        }

        private void OnAddStorage()
        {
            StorageModel model = (StorageModel)Window;
            // A failed validation returns early and keeps the dialog open; any selected item that
            // is not NFS is cast to SanStorageModel on the SAN path.
            if (!model.Validate())
            {
                return;
            }

            bool success = model.SelectedItem is NfsStorageModel ? SaveNfsStorage() : SaveSanStorage();

            // The dialog closes and the options refresh only when the save succeeded; on failure
            // the dialog stays open.
            if (success)
            {
                Cancel();
                PostAction();
            }
        }

        private bool SaveNfsStorage()
        {
            StorageModel model = (StorageModel)Window;
            NfsStorageModel nfsModel = (NfsStorageModel)model.SelectedItem;

            // The connection is built from the NFS path and storage type, and is registered on the
            // host chosen in the dialog.
            storage_server_connections connection = new storage_server_connections
            {
                connection = (string)nfsModel.Path.Value,
                storage_type = nfsModel.StorageType
            };

            // Host
            VDS host = model.Host.ValueAs<VDS>();

            // StorageDomain
            storage_domain_static storageDomain = new storage_domain_static
            {
                storage_type = nfsModel.StorageType,
                storage_domain_type = (StorageDomainType)((EntityModel)model.DomainType.SelectedItem).Entity,
                storage_name = (string)model.Name.Value
            };

            // Two steps: register the connection on the host, then use its ActionReturnValue
            // string as the domain's storage id. The domain is added only if the first step
            // succeeded.
            var conResult = Frontend.RunAction(VdcActionType.AddStorageServerConnection,
                new StorageServerConnectionParametersBase(connection, host.vds_id));

            if (conResult != null && conResult.Succeeded)
            {
                storageDomain.storage = (string)conResult.ActionReturnValue;
                conResult = Frontend.RunAction(VdcActionType.AddNFSStorageDomain,
                    new StorageDomainManagementParameter(storageDomain) { VdsId = host.vds_id });
            }

            // The connection is removed in every case, whatever the earlier results, and this
            // call's own result is ignored. The return value reflects the domain add, or the
            // connection add if that step failed.
            Frontend.RunAction(VdcActionType.RemoveStorageServerConnection,
                new StorageServerConnectionParametersBase(connection, host.vds_id));

            return conResult != null && conResult.Succeeded;
        }

        private bool SaveSanStorage()
        {
            StorageModel model = (StorageModel)Window;
            SanStorageModel sanModel = (SanStorageModel)model.SelectedItem;

            // Relies on the SAN model's item order: index 0 builds a new volume group from LUNs,
            // index 1 selects an existing one.
            List<IStorageModel> items = sanModel.Items.Cast<IStorageModel>().ToList();
            SelectVolumeGroupModel selectVolumeGroupModel = (SelectVolumeGroupModel)items[1];
            BuildVolumeGroupModel buildVolumeGroupModel = (BuildVolumeGroupModel)items[0];

            List<string> lunIds = buildVolumeGroupModel.SelectedItems.Cast<LunModel>().Select(a => a.ID).ToList();

            // When the build item is selected, storage is left null and the chosen LUN ids are
            // sent. Otherwise the selected volume group's Storage is used and no LUNs are sent.
            bool isNew = sanModel.SelectedItem == buildVolumeGroupModel;

            // Host
            VDS host = (VDS)model.Host.Value;

            storage_domain_static storageDomain = new storage_domain_static
            {
                storage_type = sanModel.StorageType,
                storage_domain_type = (StorageDomainType)((EntityModel)model.DomainType.SelectedItem).Entity,
                storage_name = (string)model.Name.Value,
                storage = isNew ? null : ((VolumeGroupModel)selectVolumeGroupModel.SelectedItem).Storage
            };

            AddSANStorageDomainParameters parameters = new AddSANStorageDomainParameters(storageDomain)
            {
                VdsId = host.vds_id
            };

            if (isNew)
            {
                parameters.LunIds = lunIds;
            }

            var response = Frontend.RunAction(VdcActionType.AddSANStorageDomain, parameters);

            return response != null && response.Succeeded;
        }

        private void AttachStorageInternal(IList<storage_domains> storages, string title)
        {
            // Wraps each domain in an EntityModel and clears every selection, so nothing is
            // attached unless the user ticks it.
            ListModel model = Container.Resolve<ListModel>();
            model.Title = title;
            Window = model;

            List<EntityModel> items = storages.Select(a => new EntityModel(Container) { Entity = a }).ToList();
            model.Items = items;
            items.Each(a => a.SetIsSelected(false));

            model.SetIsOpen(true);
            model.SetCommands(new UICommand[] { new UICommand(OnAttachStorage) { Title = "OK", IsDefault = true },
                                                new UICommand(Cancel) { Title = "Cancel", IsCancel = true } });
        }

        private void OnAttachStorage()
        {
            ListModel model = (ListModel)Window;
            // Each ticked domain gets its own AttachStorageDomainToPool call with this data
            // center's id. The dialog closes and the options refresh whether or not anything was
            // ticked or succeeded.
            List<storage_domains> storages = model.Items.Cast<EntityModel>().Where(Selector.GetIsSelected).Select(a => (storage_domains)a.Entity).ToList();
            if (storages.Count > 0)
            {
                storages.Select(a => (VdcActionParametersBase)new StorageDomainPoolParametersBase(a.id, Entity.id)).Each(a => Frontend.RunAction(VdcActionType.AttachStorageDomainToPool, a));
            }
            Cancel();
            PostAction();
        }

        private void AttachIsoStorage()
        {
            WindowDecorator.SetIsOpen(this, false);
            // Lists ISO domains for this data center, minus any whose id is already attached here.
            List<storage_domains> attachedStorage = DataProvider.GetStorageDomainList(Entity.id);
            AttachStorageInternal(DataProvider.GetISOStorageDomainList(Entity.id).Where(a => attachedStorage.All(b => b.id != a.id)).ToList(), "Attach ISO Library");
        }

        private void AttachDataStorage()
        {
            WindowDecorator.SetIsOpen(this, false);
            // Uses the same filter UpdateOptions uses for attachable data domains, so the dialog
            // shows what enabled the action.
            AttachStorageInternal(DataProvider.GetStorageDomainList().Where(a =>
                a.storage_domain_shared_status == StorageDomainSharedStatus.Unattached &&
                a.storage_domain_type == StorageDomainType.Data &&
                a.storage_type == Entity.storage_pool_type).ToList(), "Attach Storage");
        }

        private void AddCluster()
        {
            WindowDecorator.SetIsOpen(this, false);
            ClusterModel model = Container.Resolve<ClusterModel>();
            Window = model;
            model.Title = "New Cluster";
            model.IsNew = true;
            // The overcommit choices are derived from the default value, which is also
            // preselected.
            model.MemoryOverCommit.Options = DataProvider.GetClusterMemoryOverCommitValues(DataProvider.GetClusterDefaultMemoryOverCommit());
            model.MemoryOverCommit.Value = DataProvider.GetClusterDefaultMemoryOverCommit();
            // The data center is fixed: the only option is this Entity, and changing it is
            // disallowed.
            model.StoragePool.Options = new storage_pool[] { Entity };
            model.StoragePool.Value = Entity;
            model.StoragePool.IsChangeAllowed = false;
            model.SetIsOpen(true);
            model.SetCommands(new UICommand[] { new UICommand(OnAddCluster) { Title = "OK", IsDefault = true },
                                                new UICommand(Cancel) { Title = "Cancel", IsCancel = true } });
        }

        private void OnAddCluster()
        {
            ClusterModel model = (ClusterModel)Window;
            // The cluster is filled from the dialog only after validation; the data center id
            // comes from the locked StoragePool value.
            VDSGroup cluster = new VDSGroup();
            if (!model.Validate())
            {
                return;
            }

            cluster.name = model.Name.ValueAs<string>();
            cluster.description = model.Description.ValueAs<string>();
            cluster.storage_pool_id = model.StoragePool.ValueAs<storage_pool>().id;
            cluster.cpu_name = model.CPU.ValueAs<ServerCpu>().CpuName;
            cluster.max_vds_memory_over_commit = model.MemoryOverCommit.ValueAsInt32();
            cluster.compatibility_version = model.Version.ValueAs<Version>();

            var response = Frontend.RunAction(VdcActionType.AddVdsGroup, new VdsGroupOperationParameters(cluster));
            // Closes and refreshes only when AddVdsGroup succeeded; otherwise the dialog stays
            // open.
            if (response != null && response.Succeeded)
            {
                Cancel();
                PostAction();
            }
        }

        private void SelectHost()
        {
            WindowDecorator.SetIsOpen(this, false);
            // The move dialog offers this data center's clusters with the first preselected, or
            // null when there are none.
            List<VDSGroup> clusters = DataProvider.GetClusterList(Entity.id).ToList();
            MoveHost model = Container.Resolve<MoveHost>();
            model.Title = "Select Host";
            Window = model;
            model.Cluster.Options = clusters;
            model.Cluster.Value = clusters.FirstOrDefault();
            model.SetIsOpen(true);
            model.SetCommands(new UICommand[] { new UICommand(OnSelectHost) { Title = "OK", IsDefault = true },
                                                new UICommand(Cancel) { Title = "Cancel", IsCancel = true } });
        }

        private void OnSelectHost()
        {
            MoveHost model = (MoveHost)Window;
            if (!model.Validate())
            {
                return;
            }

            // Each selected host has its cluster id set and is sent through UpdateVds with
            // ForceSynconized. A host in PendingApproval is then approved, after its update. The
            // dialog closes and the options refresh regardless of the results.
            List<VDS> hosts = model.Items.Cast<EntityModel>().Where(Selector.GetIsSelected).Select(a => (VDS)a.Entity).ToList();
            VDSGroup cluster = (VDSGroup)model.Cluster.Value;
            foreach (VDS host in hosts)
            {
                host.vds_group_id = cluster.ID;
                Frontend.RunAction(VdcActionType.UpdateVds,
                    new UpdateVdsActionParameters(host.StaticData, string.Empty, false, host.VdsFencingOptions) { ForceSynconized = true });
                if (host.status == VDSStatus.PendingApproval)
                {
                    Frontend.RunAction(VdcActionType.ApproveVds, new ApproveVdsParameters(host.vds_id));
                }
            }
            Cancel();
            PostAction();
        }

        private void AddHost()
        {
            WindowDecorator.SetIsOpen(this, false);
            HostModel model = Container.Resolve<HostModel>();
            Window = model;
            model.Title = "New Host";
            model.IsNew = true;
            model.SubnetMask.IsAvailable = false;
            model.Port.Value = 54321;
            // Only this data center's clusters are offered. The action is executable only when at
            // least one exists, so the first one is normally preselected.
            List<VDSGroup> clusters = DataProvider.GetClusterList(Entity.id).ToList();
            model.Cluster.Options = clusters;
            model.Cluster.Value = clusters.FirstOrDefault();
            model.SetIsOpen(true);
            model.SetCommands(new UICommand[] { new UICommand(OnAddHost) { Title = "OK", IsDefault = true },
                                                new UICommand(Cancel) { Title = "Cancel", IsCancel = true } });
        }

        private void OnAddHost()
        {
            HostModel model = (HostModel)Window;
            if (!model.Validate())
            {
                return;
            }

            // The power management user, password and type are sent only when IsPm is true;
            // otherwise they are null.
            var response = Frontend.RunAction(VdcActionType.AddVds,
                new AddVdsActionParameters(
                    new VdsStatic
                    {
                        vds_name = (string)model.Name.Value,
                        host_name = (string)model.Host.Value,
                        ManagmentIp = (string)model.ManagementIp.Value,
                        port = model.Port.ValueAsInt32(),
                        subnet_mask = (string)model.SubnetMask.Value,
                        vds_group_id = model.Cluster.ValueAs<VDSGroup>().ID,
                        pm_enabled = model.IsPm.ValueAsBoolean(),
                        pm_user = model.IsPm.ValueAsBoolean() ? model.PmUserName.ValueAs<string>() : null,
                        pm_password = model.IsPm.ValueAsBoolean() ? model.PmPassword.ValueAs<string>() : null,
                        pm_type = model.IsPm.ValueAsBoolean() ? model.PmType.ValueAs<string>() : null,
                    }, model.RootPassword.ValueAs<string>(), model.GetFencingOptions())
                );
            if (response != null && response.Succeeded)
            {
                Cancel();
                PostAction();
            }
        }

        /// <summary>
        /// Reopens the guide and rebuilds both lists, since the completed action can change which
        /// steps are compulsory, available or executable.
        /// </summary>
        private void PostAction()
        {
            WindowDecorator.SetIsOpen(this, true);
            UpdateOptions();
        }

        /// <summary>
        /// Does nothing when no dialog is open. Otherwise it closes the dialog, clears Window so
        /// the next opener starts fresh, and shows the guide again.
        /// </summary>
        protected void Cancel()
        {
            if (Window != null)
            {
                WindowDecorator.SetIsOpen(Window, false);
                Window = null;
                WindowDecorator.SetIsOpen(this, true);
            }
        }
    }
}
