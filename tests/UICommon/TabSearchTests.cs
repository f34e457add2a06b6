using System;
using System.Linq;
using UI.Common;
using Unity;
using VdcDAL;
using VdcDAL.DbBroker;
using Xunit;

namespace Tests.UICommon
{
    /// <summary>
    /// Each tab's list model, resolved from the container as the main screen (CommonModel) resolves
    /// it, loads its items by search through the frontend (local mode) and the backend's search. The
    /// rows are made with unique names in the database and removed at the end.
    /// </summary>
    [Collection("UICommonLocalFrontend")]
    public class TabSearchTests
    {
        private readonly LocalFrontendSession _session;

        public TabSearchTests(LocalFrontendSession session)
        {
            _session = session;
        }

        /// <summary>
        /// The assertions read Items right after Execute, so the search must have filled them by
        /// the time it returns.
        /// </summary>
        private static T Search<T>(string searchString) where T : SearchableListModel
        {
            T list = LocalFrontendSession.NewContainer().Resolve<T>();
            list.SearchString = searchString;
            list.SearchCommand.Execute();
            return list;
        }

        private static VDSGroup AddCluster()
        {
            // The cluster's name is unique, and the host, VM and template tests reuse it as their
            // own name so that a search by it matches only their row.
            VDSGroup cluster = new VDSGroup { name = LocalFrontendSession.Name("uicl"), compatibility_version = new Version(2, 2), high_utilization = 75, max_vds_memory_over_commit = 100 };
            DbFacade.Instance.AddVDSGroups(cluster);
            return cluster;
        }

        /// <summary>
        /// The main screen routes a typed search to the tab it names, and without a licence with
        /// desktops it shows no pool tab.
        /// </summary>
        [Fact]
        public void MainScreenSearchGoesToTheTabItNamesAndShowsNoPoolTab()
        {
            _session.Run(() =>
            {
                VDSGroup cluster = AddCluster();
                // The finally removes the cluster even when an assertion fails.
                try
                {
                    var main = LocalFrontendSession.NewContainer().Resolve<CommonModel>();
                    main.SearchString = "Cluster: name = " + cluster.name;
                    main.SearchCommand.Execute();

                    // IsType checks the exact type and returns the cast model.
                    var active = Assert.IsType<ClusterListModel>(main.ActiveListModel);
                    Assert.Equal(cluster.ID, Assert.Single(active.Items.Cast<VDSGroup>()).ID);
                    // There is no desktop licence, so the main screen offers no pool tab.
                    Assert.DoesNotContain(main.ListModels, m => m is PoolListModel);
                }
                finally
                {
                    DbFacade.Instance.RemoveVDSGroups(cluster.ID);
                }
            });
        }

        [Fact]
        public void DataCentresTabFindsADataCentreByName()
        {
            _session.Run(() =>
            {
                // A fresh id and unique name, so the search by name can find only this data
                // centre.
                var dc = new storage_pool { id = Guid.NewGuid(), name = LocalFrontendSession.Name("uidc"), description = "ui", storage_pool_type = StorageType.NFS, status = StoragePoolStatus.Uninitialized, compatibility_version = new Version(2, 2) };
                DbFacade.Instance.AddStoragePool(dc);
                try
                {
                    var list = Search<DataCenterListModel>("DataCenter: name = " + dc.name);
                    Assert.Equal(dc.id, Assert.Single(list.Items.Cast<storage_pool>()).id);
                }
                finally
                {
                    DbFacade.Instance.RemoveStoragePool(dc.id);
                }
            });
        }

        [Fact]
        public void ClustersTabFindsAClusterByName()
        {
            _session.Run(() =>
            {
                VDSGroup cluster = AddCluster();
                try
                {
                    var list = Search<ClusterListModel>("Cluster: name = " + cluster.name);
                    Assert.Equal(cluster.ID, Assert.Single(list.Items.Cast<VDSGroup>()).ID);
                }
                finally
                {
                    DbFacade.Instance.RemoveVDSGroups(cluster.ID);
                }
            });
        }

        [Fact]
        public void HostsTabFindsAHostByName()
        {
            _session.Run(() =>
            {
                VDSGroup cluster = AddCluster();
                VdsStatic host = new VdsStatic { vds_name = cluster.name, host_name = "127.0.0.1", ManagmentIp = "127.0.0.1", port = 54321, vds_group_id = cluster.ID, vds_type = VDSType.VDS };
                DbFacade.Instance.AddVdsStatic(host);
                // The host is added with its dynamic and statistics rows. They are removed in
                // reverse order, with the cluster last, since each row refers to the one added
                // before it.
                DbFacade.Instance.AddVdsDynamic(new VdsDynamic { vds_id = host.vds_id, status = VDSStatus.Maintenance });
                DbFacade.Instance.AddVdsStatistics(new VdsStatistics { vds_id = host.vds_id });
                try
                {
                    var list = Search<HostListModel>("Host: name = " + host.vds_name);
                    Assert.Equal(host.vds_id, Assert.Single(list.Items.Cast<VDS>()).vds_id);
                }
                finally
                {
                    DbFacade.Instance.RemoveVdsStatistics(host.vds_id);
                    DbFacade.Instance.RemoveVdsDynamic(host.vds_id);
                    DbFacade.Instance.RemoveVdsStatic(host.vds_id);
                    DbFacade.Instance.RemoveVDSGroups(cluster.ID);
                }
            });
        }

        [Fact]
        public void StorageTabFindsAStorageDomainByName()
        {
            _session.Run(() =>
            {
                var domain = new storage_domain_static(Guid.NewGuid(), "127.0.0.1:/exports/ui", (int)StorageDomainType.Data, LocalFrontendSession.Name("uisd")) { storage_type = StorageType.NFS };
                DbFacade.Instance.AddStorageDomain(domain);
                try
                {
                    var list = Search<StorageListModel>("Storage: name = " + domain.storage_name);
                    Assert.Equal(domain.id, Assert.Single(list.Items.Cast<storage_domains>()).id);
                }
                finally
                {
                    DbFacade.Instance.RemoveStorageDomain(domain.id);
                }
            });
        }

        [Fact]
        public void VmsTabFindsAVmByName()
        {
            _session.Run(() =>
            {
                VDSGroup cluster = AddCluster();
                Guid vmId = Guid.NewGuid();
                DbFacade.Instance.AddVmStatic(new VmStatic { vm_guid = vmId, vm_name = cluster.name, vds_group_id = cluster.ID, vmt_guid = Guid.Empty, mem_size_mb = 256, num_of_monitors = 1, num_of_sockets = 1, cpu_per_socket = 1, creation_date = DateTime.Now });
                DbFacade.Instance.AddVmDynamic(new VmDynamic { vm_guid = vmId, status = VMStatus.Down });
                DbFacade.Instance.AddVmStatistics(new VmStatistics { vm_guid = vmId });
                try
                {
                    var list = Search<VmListModel>("Vms: name = " + cluster.name);
                    Assert.Equal(vmId, Assert.Single(list.Items.Cast<VM>()).vm_guid);
                    // the VM's network interfaces subtab loads its (no) interfaces
                    var nics = LocalFrontendSession.NewContainer().Resolve<VmInterfaceListModel>();
                    // Setting Entity loads that VM's interfaces, and they are read right after.
                    nics.Entity = list.Items.Cast<VM>().Single();
                    Assert.Empty(nics.Items.Cast<Interface>());
                }
                finally
                {
                    // Reverse order of creation, with the cluster last because the VM refers to
                    // it.
                    DbFacade.Instance.RemoveVmStatistics(vmId);
                    DbFacade.Instance.RemoveVmDynamic(vmId);
                    DbFacade.Instance.RemoveVmStatic(vmId);
                    DbFacade.Instance.RemoveVDSGroups(cluster.ID);
                }
            });
        }

        [Fact]
        public void TemplatesTabFindsATemplateByName()
        {
            _session.Run(() =>
            {
                VDSGroup cluster = AddCluster();
                var template = new VmTemplate { vmt_guid = Guid.NewGuid(), name = cluster.name, vds_group_id = cluster.ID, mem_size_mb = 256, num_of_sockets = 1, cpu_per_socket = 1, num_of_monitors = 1, creation_date = DateTime.Now };
                DbFacade.Instance.addVmTemplate(template);
                try
                {
                    var list = Search<TemplateListModel>("Template: name = " + template.name);
                    Assert.Equal(template.vmt_guid, Assert.Single(list.Items.Cast<VmTemplate>()).vmt_guid);
                }
                finally
                {
                    DbFacade.Instance.removeVmTemplate(template.vmt_guid);
                    DbFacade.Instance.RemoveVDSGroups(cluster.ID);
                }
            });
        }

        /// <summary>
        /// The licence stays in force: the backend's search offers pools only under a licence with
        /// desktops (SearchQuery's syntax checker), and there is no licence, so the pool tab's search
        /// answers with no rows even for a pool that is there (the main screen hides the tab too).
        /// </summary>
        [Fact]
        public void PoolsTabFindsNoPoolWithoutADesktopLicence()
        {
            _session.Run(() =>
            {
                VDSGroup cluster = AddCluster();
                // The pool takes the cluster's unique name.
                var pool = new vm_pools("ui", 0, cluster.name, VmPoolType.Automatic, cluster.ID);
                int poolId = DbFacade.Instance.AddVmPool(pool);
                try
                {
                    var list = Search<PoolListModel>("Pools: name = " + pool.vm_pool_name);
                    // The search returns no rows even though the pool exists.
                    Assert.Empty(list.Items.Cast<vm_pools>());
                    // The pool row does exist, so the empty search result cannot come from a
                    // failed insert.
                    Assert.Contains(DbFacade.Instance.GetAllVmPools(), p => p.vm_pool_id == poolId);
                }
                finally
                {
                    DbFacade.Instance.RemoveVmPool(poolId);
                    DbFacade.Instance.RemoveVDSGroups(cluster.ID);
                }
            });
        }

        [Fact]
        public void UsersTabFindsAUserByName()
        {
            _session.Run(() =>
            {
                var user = new DbUser { user_id = Guid.NewGuid(), username = LocalFrontendSession.Name("uius"), domain = "vdc.local", groups = "", role = "" };
                // The search below matches on name, so it is set to the unique username.
                user.name = user.username;
                DbFacade.Instance.AddDbUser(user);
                try
                {
                    var list = Search<UserListModel>("Users: name = " + user.name);
                    Assert.Equal(user.user_id, Assert.Single(list.Items.Cast<DbUser>()).user_id);
                }
                finally
                {
                    DbFacade.Instance.RemoveDbUser(user.user_id);
                }
            });
        }

        [Fact]
        public void EventsTabFindsAnEventByMessage()
        {
            _session.Run(() =>
            {
                string message = LocalFrontendSession.Name("uiev");
                DbFacade.Instance.AddAuditLog(new AuditLog { log_type = AuditLogType.USER_ADD_BOOKMARK, severity = AuditLogSeverity.Normal, message = message, log_time = DateTime.Now });

                var list = Search<EventListModel>("Events: message = " + message);

                // Single fails if the search finds no event or several. In either case the row is
                // not removed.
                AuditLog found = Assert.Single(list.Items.Cast<AuditLog>());
                // The event is removed before its message is checked, so a mismatch still leaves
                // no row behind.
                DbFacade.Instance.RemoveAuditLog((int)found.audit_log_id);
                Assert.Equal(message, found.message);
            });
        }
    }
}
