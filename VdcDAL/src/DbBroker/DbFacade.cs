/*
 * Exposes the data layer as one process-wide object that forwards calls to repositories. The
 * static field initializer builds the single instance, which first waits for the configured
 * database and then creates one repository per table or view, all bound to the same connection
 * name. Nearly every public method passes its arguments to a single repository call and returns
 * the result unchanged, at times casting an enum to its integer value or reordering arguments to
 * fit the repository signature. A few methods combine calls: loading a VM with its sorted
 * interfaces, removing a VM's image links, finding a pool's master storage domain, filtering LUN
 * maps in memory, and logging a stack trace before saving an async task. The repository fields are
 * the only state, assigned in the constructor and only read afterwards.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using VdcUtils;
using VdcCommon;
using VdcCommon.VdcAction;
using System.Configuration;
using System.Data.SqlClient;

namespace VdcDAL.DbBroker
{

    /// <summary>
    /// Single shared entry point that forwards each call to one repository. Apart from the few
    /// methods that combine calls, it adds no caching or transactions of its own.
    /// </summary>
    public class DbFacade
    {
        /// <summary>
        /// Configured database entry name, read once in the constructor. The same string is the key
        /// that testDbConnection looks up in the connectionStrings section and the argument every
        /// repository is built with.
        /// </summary>
        private string _connectionName;
        private static object syncObj = new object();

        /// <summary>
        /// These repository fields are assigned only in the constructor, and no other method in
        /// this class reassigns them. What a facade method does therefore depends only on which
        /// repository method it forwards to.
        /// </summary>
        private VDSRepository _vdsRepo;
        private VdsStaticRepository _vdsStaticRepo;
        private VdsDynamicRepository _vdsDynamicRepo;
        private VdsStatisticsRepository _vdsStatisticsRepo;
        /// <summary>
        /// VMRepository answers the VM queries and handles AddVM and RemoveVM. The static, dynamic
        /// and statistics repositories each read and write only their own type.
        /// </summary>
        private VMRepository _vmsRepo;
        private VmStaticRepository _vmStaticRepo;
        private VmDynamicRepository _vmDynamicRepo;
        private VmStatisticsRepository _vmStatisticsRepo;

        /// <summary>
        /// Serves disk images and snapshots. The image-to-VM links live in _imageVmMapRepository,
        /// and that is the repository RemoveImagesByVmGuid writes to.
        /// </summary>
        private DiskImageRepository _diskRepo;

        private VmTemplateRepository _vmTemplateRepo;
        private DiskImageTemplateRepository _diskImageTemplateRepository;
        private AuditLogRepository _auditLogRepo;
        private VDSGroupRepository _vdsGroupRepo;
        private DbUserRepository _dbUserRep;
        private vm_pool_mapRepository _vmPoolMapRep;
        private vm_poolsRepository _vmPoolsRep;
        private bookmarksRepository _bookmarksRep;
        private ad_groupsRepository _adGroupsRep;
        private image_vm_pool_mapRepository _imageVmPoolMapRepository;
        private custom_actionsRepository _customActionsRepository;
        private tagsRepository _tagsRep;
        private tags_vm_mapRepository _tagsVmMapRep;
        private tags_vds_mapRepository _tagsVdsMapRep;
        private tags_user_group_mapRepository _tagsUserGroupMapRep;
        private tags_user_mapRepository _tagsUserMapRep;
        private time_lease_vm_pool_mapRepository _timeLeaseVmPoolMapRep;
        private image_vm_mapRepository _imageVmMapRepository;
        private VdcOptionRepository _vdcOptionRepository;
        private user_sessionsRepository _userSessionsRepository;
        private stateless_vm_image_mapRepository _statelessVmImageMapRepository;

        /// <summary>
        /// Backs the permission methods near the middle of the class: permissions, roles, role
        /// relations, role actions, tag-to-permission links and per-user action lists.
        /// </summary>
        private permissionsRepository _permissionsRepository;
        private rolesRepository _rolesRepository;
        private roles_relationsRepository _rolesRelationsRepository;
        private roles_actionsRepository _rolesActionsRepository;
        private tags_permissions_mapRepository _tagsPermissionMapRepository;
        private user_action_mapRepository _userActionMapRepository;
        /// <summary>
        /// Storage repositories: pools, static and dynamic domain rows, lookups of domains by pool,
        /// LUNs, server connections and the pool-to-ISO-domain map. IsStoragePoolMasterUp and
        /// GetMasterStorageDomainByPoolId read through _storageDomainsRepository, not the static
        /// one.
        /// </summary>
        private storage_poolRepository _storagePoolRepository;
        private storage_domain_staticRepository _storage_domain_staticRepository;
        private storage_domain_dynamicRepository _storageDomainDynamicRepository;
        private storage_domainsRepository _storageDomainsRepository;
        private LUNsRepository _LUNSRepository;
        private storage_server_connectionsRepository _storageServerConnectionsRepository;
        private storage_pool_iso_mapRepository _storage_pool_iso_mapRepository;
        private DiskImageDynamicRepository _diskImageDynamicRepository;
        private networkRepository _networkRepository;
        private network_clusterRepository _networkClusterRepository;
        /// <summary>
        /// Interface writes for both hosts and VMs go through this repository, while interface
        /// reads go through _interfaceRepository. Adding an interface and reading it back therefore
        /// use two different repositories.
        /// </summary>
        private interface_dynamicRepository _interfaceDynamicReposity;
        private interface_statisticsRepository _interfaceStatisticsRepository;
        private InterfaceRepository _interfaceRepository;
        private LUN_storage_server_connection_mapRepository _lunsStorageServerConnectionMapRepository;
        private async_tasksRepository _asyncTasksRepository;


        /// <summary>
        /// Event notification repositories. The catalog of notification events is not read from any
        /// of them; GetNotificationEvents takes it from VdcEventNotificationUtils.
        /// </summary>
        private event_mapRepository _eventMapRepository;
        private event_notification_methodsRepository _eventNotificationMethodsRepository;
        private event_audit_log_subscriberRepository _eventAuditLogSubscriberRepository;
        private event_subscriberRepository _eventSubscriberRepository;
        private event_notification_histRepository _eventNotificationHistRepository;
        private license_usageRepository _license_usageRepository;
        private vds_spm_id_mapRepository _vds_spm_id_mapRepository;
        private vds_tools_version_mapRepository _vds_tools_version_mapRepository;
        private SystemStatisticsRepository _systemStatisticsRepository;
        private tags_vm_pool_mapRepository _tagsVmPoolMapRepository;
        private image_group_storage_domain_mapRepository _image_group_storage_domain_mapRepository;
        private action_version_mapRepository _action_version_mapRepository;

        /// <summary>
        /// Built eagerly when the type is first used, so the startup database wait and every
        /// repository's construction run inside the type initializer. An exception thrown there
        /// surfaces as a TypeInitializationException on every later access.
        /// </summary>
        private static DbFacade instance = new DbFacade();

        /// <summary>
        /// The constructor is private, so this property is the only way to reach the facade from
        /// outside the class, and all callers share one set of repositories.
        /// </summary>
        public static DbFacade Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Order matters: the connection name must be read before the database wait, and the wait
        /// runs before any repository is created. Every repository gets the same connection name,
        /// and nothing is swapped after this point.
        /// </summary>
        private DbFacade()
        {
            // Config.GetValue reads the database name from the application's configuration values.
            // The string is used unchanged as the connection-string key in testDbConnection and as
            // the name for each repository.
            _connectionName = Config.GetValue<string>(ConfigValues.DefaultDataBaseName);
            // Blocks the thread running the type initializer until the database answers or three
            // attempts have failed. Nothing below waits again, so after three failures the
            // repositories are built anyway and meet the database in whatever state it is in when
            // they are first used.
            testDbConnection();
            // From here on each repository is built from the name string alone. None receives the
            // test connection, which is already closed by this point.
            _vdsRepo = new VDSRepository(_connectionName);
            _vdsStaticRepo = new VdsStaticRepository(_connectionName);
            _vdsDynamicRepo = new VdsDynamicRepository(_connectionName);
            _vdsStatisticsRepo = new VdsStatisticsRepository(_connectionName);
            _vmsRepo = new VMRepository(_connectionName);
            _vmStaticRepo = new VmStaticRepository(_connectionName);
            _vmDynamicRepo = new VmDynamicRepository(_connectionName);
            _vmStatisticsRepo = new VmStatisticsRepository(_connectionName);
            _diskRepo = new DiskImageRepository(_connectionName);
            _vmTemplateRepo = new VmTemplateRepository(_connectionName);
            _diskImageTemplateRepository = new DiskImageTemplateRepository(_connectionName);
            _auditLogRepo = new AuditLogRepository(_connectionName);
            _vdsGroupRepo = new VDSGroupRepository(_connectionName);
            _dbUserRep = new DbUserRepository(_connectionName);
            _vmPoolMapRep = new vm_pool_mapRepository(_connectionName);
            _vmPoolsRep = new vm_poolsRepository(_connectionName);
            _bookmarksRep = new bookmarksRepository(_connectionName);
            _adGroupsRep = new ad_groupsRepository(_connectionName);
            _imageVmPoolMapRepository = new image_vm_pool_mapRepository(_connectionName);
            _customActionsRepository = new custom_actionsRepository(_connectionName);
            _tagsRep = new tagsRepository(_connectionName);
            _tagsVdsMapRep = new tags_vds_mapRepository(_connectionName);
            _tagsUserGroupMapRep = new tags_user_group_mapRepository(_connectionName);
            _tagsVmMapRep = new tags_vm_mapRepository(_connectionName);
            _tagsUserMapRep = new tags_user_mapRepository(_connectionName);
            _timeLeaseVmPoolMapRep = new time_lease_vm_pool_mapRepository(_connectionName);
            _imageVmMapRepository = new image_vm_mapRepository(_connectionName);
            _vdcOptionRepository = new VdcOptionRepository(_connectionName);
            _userSessionsRepository = new user_sessionsRepository(_connectionName);
            _permissionsRepository = new permissionsRepository(_connectionName);
            _rolesRepository = new rolesRepository(_connectionName);
            _rolesRelationsRepository = new roles_relationsRepository(_connectionName);
            _rolesActionsRepository = new roles_actionsRepository(_connectionName);
            _userActionMapRepository = new user_action_mapRepository(_connectionName);
            _tagsPermissionMapRepository = new tags_permissions_mapRepository(_connectionName);
            _statelessVmImageMapRepository = new stateless_vm_image_mapRepository(_connectionName);
            _storagePoolRepository = new storage_poolRepository(_connectionName);
            _storage_domain_staticRepository = new storage_domain_staticRepository(_connectionName);
            _storageDomainDynamicRepository = new storage_domain_dynamicRepository(_connectionName);
            _storageDomainsRepository = new storage_domainsRepository(_connectionName);
            _LUNSRepository = new LUNsRepository(_connectionName);
            _storageServerConnectionsRepository = new storage_server_connectionsRepository(_connectionName);
            _storage_pool_iso_mapRepository = new storage_pool_iso_mapRepository(_connectionName);
            _lunsStorageServerConnectionMapRepository = new LUN_storage_server_connection_mapRepository(_connectionName);
            _networkRepository = new networkRepository(_connectionName);
            _networkClusterRepository = new network_clusterRepository(_connectionName);
            _interfaceDynamicReposity = new interface_dynamicRepository(_connectionName);
            _interfaceStatisticsRepository = new interface_statisticsRepository(_connectionName);
            _interfaceRepository = new InterfaceRepository(_connectionName);
            _eventMapRepository = new event_mapRepository(_connectionName);
            _eventNotificationMethodsRepository = new event_notification_methodsRepository(_connectionName);
            _eventAuditLogSubscriberRepository = new event_audit_log_subscriberRepository(_connectionName);
            _eventSubscriberRepository = new event_subscriberRepository(_connectionName);
            _eventNotificationHistRepository = new event_notification_histRepository(_connectionName);
            _license_usageRepository = new license_usageRepository(_connectionName);
            _vds_spm_id_mapRepository = new vds_spm_id_mapRepository(_connectionName);
            _vds_tools_version_mapRepository = new vds_tools_version_mapRepository(_connectionName);
            _systemStatisticsRepository = new SystemStatisticsRepository(_connectionName);
            _asyncTasksRepository = new async_tasksRepository(_connectionName);
            _diskImageDynamicRepository = new DiskImageDynamicRepository(_connectionName);
            _tagsVmPoolMapRepository = new tags_vm_pool_mapRepository(_connectionName);
            _image_group_storage_domain_mapRepository = new image_group_storage_domain_mapRepository(_connectionName);
            _action_version_mapRepository = new action_version_mapRepository(_connectionName);
        }

        /// <summary>
        /// Tries to open and close one connection to the configured database, up to three attempts
        /// with a 30 second pause after each failure, so the server can start before the database
        /// is reachable. On success it returns at once; after the third failure the loop ends
        /// without throwing, and the constructor goes on building the repositories.
        /// </summary>
        private void testDbConnection()
        {
            // Counts failed attempts only. With the test i < 3, the loop allows three failures
            // before it gives up.
            int i = 0;
            // The connection name read from the configuration values must also exist in the
            // application's connectionStrings section. Otherwise the indexer returns null and
            // reading ConnectionString throws before any retry.
            string connectionString = System.Configuration.ConfigurationManager.
                ConnectionStrings[_connectionName].ConnectionString;
            // The counter grows only in the catch block, so a successful open never counts as an
            // attempt. Worst case is three failures and about 90 seconds of sleeping, all on the
            // thread that first touches DbFacade.
            while (i < 3)
            {
                try
                {
                    // The connection exists only to prove the database is reachable; disposing it
                    // right after the open returns it to the pool.
                    using (System.Data.Common.DbConnection conn = DatabaseFactory.CreateDatabase(_connectionName).CreateConnection())
                    {
                        // Any exception from CreateDatabase, CreateConnection or Open lands in the
                        // catch below. A bad configuration entry is therefore retried the same way
                        // as an unreachable server.
                        conn.Open();
                    }
                }
                catch (System.Exception)
                {
                    // The pre-increment makes the logged attempt number start at 1.
                    QLogger.Instance.WarnFormat("could not connect to the database, attempt {0}", ++i);
                    // The pause also runs after the third failure, before the loop test ends the
                    // loop. A dead database thus delays startup by the whole third pause, not only
                    // by the first two.
                    Thread.Sleep(30000);
                    // Skips the break below and sends control back to the loop test. Without it,
                    // the first failure would end the loop.
                    continue;
                }
                // Reached only when Open succeeded; leaves the retry loop.
                break;
            }
        }

        /// <summary>
        /// Makes the same repository call as GetAllVdss. Both return every host row, with no
        /// filtering in the facade.
        /// </summary>
        public List<VDS> GetAllFrom_vds()
        {
            return _vdsRepo.GetAllFromVds();
        }

        public VDS GetVdsByVdsId(int vds_id)
        {
            return _vdsRepo.GetVdsByVdsId(vds_id);
        }

        /// <summary>
        /// Runs one repository query per type and concatenates the results in the order of the
        /// array. An empty array gives an empty list, and a type listed twice puts its hosts in
        /// twice.
        /// </summary>
        public List<VDS> GetVdsByType(VDSType[] types)
        {
            // A fresh list owned by the caller. The repository results are only copied into it
            // with AddRange.
            List<VDS> vdsList = new List<VDS>();

            foreach (VDSType type in types)
            { 
                // Each enum value is sent as its integer. For types {X, Y, X} this runs three
                // queries and returns X's hosts, then Y's, then X's again.
                vdsList.AddRange(_vdsRepo.GetVdsByType((int)type));
            }

            return vdsList;
        }

        public List<VDS> GetVdsWithoutMigratingVmsByVdsGroupId(int vds_group_id)
        {
            // Takes the integer cluster id. Which hosts count as having migrating VMs is decided
            // by the repository query, not here.
            return _vdsRepo.GetVdsWithoutMigratingVmsByVdsGroupId(vds_group_id);
        }

        public List<VDS> GetVdssBySql(string query)
        {
            // The query text goes to the repository unchanged. The facade adds no checking or
            // wrapping, and the same holds for the other BySql methods in this class.
            return _vdsRepo.GetVdssBySql(query);
        }

        public List<VDS> GetAllVdss()
        {
            // Identical to GetAllFrom_vds. Both names reach the same repository method.
            return _vdsRepo.GetAllFromVds();
        }

        /// <summary>
        /// This is a GUI required query; do not use in backend code
        /// </summary>
        public VdsStatic GetVdsStaticByName(string name)
        {
            // Forwards to GetVdsStaticByVdsName, which matches on the host's name.
            // GetVdsStaticByHost below matches through a different repository method that takes a
            // host name.
            return _vdsStaticRepo.GetVdsStaticByVdsName(name);
        }

        /// <summary>
        /// This is a GUI required query; do not use in backend code
        /// </summary>
        public List<VDS> GetVdsByName(string name)
        {
            return _vdsRepo.GetVdsByName(name);
        }

        public List<VDS> GetVdsByHost(string hostName)
        {
            // Returns a list, so callers must handle zero hosts or several hosts for one host
            // name.
            return _vdsRepo.GetVdsByHostName(hostName);
        }

        public List<VdsStatic> GetVdsStaticByHost(string hostName)
        {
            return _vdsStaticRepo.GetVdsStaticByHostName(hostName);
        }

        public List<VdsStatic> GetVdsStaticByIp(string ipName)
        {
            // Returns static rows by IP. GetVdsByIp below passes the same argument to the VDS
            // repository and gets full host objects instead.
            return _vdsStaticRepo.GetVdsStaticByIp(ipName);
        }

        public List<VDS> GetVdsByIp(string ipName)
        {
            return _vdsRepo.GetVdsByIp(ipName);
        }

        public List<VDS> GetVdsByUniqueId(string id)
        {
            // The unique id is a string here, unlike the integer vds id used by most host lookups.
            return _vdsRepo.GetVdsByUniqueId(id);
        }

        public VdsStatic GetVdsStaticById(int id)
        {
            // A host's static, dynamic and statistics parts are each read by the same integer id
            // through their own repository. A caller that needs all three makes three separate
            // queries.
            return _vdsStaticRepo.GetVdsStaticByVdsId(id);
        }

        public VdsDynamic GetVdsDynamicById(int id)
        {
            return _vdsDynamicRepo.GetVdsDynamicByVdsId(id);
        }

        public VdsStatistics GetVdsStatisticsById(int id)
        {
            return _vdsStatisticsRepo.GetVdsStatisticsByVdsId(id);
        }

        public void AddVdsStatic(VdsStatic vds)
        {
            // Adds only the static row. AddVdsDynamic and AddVdsStatistics are separate calls, and
            // this method does not make them.
            _vdsStaticRepo.Add(vds);
        }

        public void UpdateVdsStatic(VdsStatic vds)
        {
              // Update in the facade's names maps to the repository's Save here, as it does for
              // the other Update methods in this class.
              _vdsStaticRepo.Save(vds);
        }

        /// <summary>
        /// No need to remove child rows because of use of reference cursor
        /// </summary>
        public void RemoveVdsStatic(int vdsId)
        {
            _vdsStaticRepo.Remove(vdsId);
        }

        public void AddVdsDynamic(VdsDynamic vds)
        {
            _vdsDynamicRepo.Add(vds);
        }

        public void RemoveVdsDynamic(int vdsId)
        {
            // Removes only the dynamic row. The static and statistics rows have their own Remove
            // methods.
            _vdsDynamicRepo.Remove(vdsId);
        }

        public void AddVdsStatistics(VdsStatistics vds)
        {
            _vdsStatisticsRepo.Add(vds);
        }

        public void RemoveVdsStatistics(int vdsId)
        {
            _vdsStatisticsRepo.Remove(vdsId);
        }

        public List<VdsStatic> getVdsStaticByVdsGroupId(int vdsGroupId)
        {
            // Lists the static rows of all hosts whose cluster matches the integer cluster id.
            return _vdsStaticRepo.GetVdsStaticByVdsGroupId(vdsGroupId);
        }

        /// <summary>
        /// Also loads the network interfaces, sorted by MAC, so a VM fetched here carries its
        /// interfaces. A VM that is not found comes back as null, and no interface query is made
        /// for it.
        /// </summary>
        public VM GetvmsBy_vm_guid(Guid guid)
        {
            VM vm = _vmsRepo.GetVmByVmGuid(guid);
            if (vm != null)
            {
                // The interfaces come from getIterfacesByVmId in this class, so they are sorted by
                // MAC before being attached. This adds a second query for each VM that is found.
                vm.Interfaces = getIterfacesByVmId(vm.vm_guid);
            }
            return vm;
        }


        public List<VM> GetAllFrom_vms()
        {
            // Unlike GetvmsBy_vm_guid, this method does not set the Interfaces of the VMs it
            // returns.
            return _vmsRepo.GetAllFromVms();
        }


        public List<VM> GetVmsBySql(string query)
        {
            return _vmsRepo.GetVmsBySql(query);
        }

        /// <summary>
        /// This is a GUI retrieval method, and should only be used by the GUI.
        /// </summary>
        public List<VM> GetVmsByVmTemplateId(Guid vmTemplateId)
        {
            // Makes the same repository call as GetVmsByVmTemplateGuid below; only the method
            // names differ.
            return _vmsRepo.GetVmsByVmTemplateGuid(vmTemplateId);
        }


        public List<VM> GetvmsBy_user_id(Guid user_id)
        {
            // Returns a list of VMs for one user guid, passed unchanged to the repository.
            return _vmsRepo.GetVmsByUserId(user_id);
        }

        public List<VM> GetVmsDedicatedToPowerClientByVdsId(int dedicated_forVds)
        {
            // The host id is an integer, and the repository decides which VMs count as dedicated
            // to it.
            return _vmsRepo.GetVmsDedicatedToPowerClientByVdsId(dedicated_forVds);
        }

        public List<VM> Getvms_running_on_vds(int vds_id)
        {
            // Returns full VM objects for one host id. GetvmsDynamic_running_on_vds does the same
            // kind of lookup but returns only the dynamic parts.
            return _vmsRepo.GetVmsRunningOnVds(vds_id);
        }

        /// <summary>
        /// Keyed by vm_guid. ToDictionary throws if the query returns the same VM twice.
        /// </summary>
        public Dictionary<Guid, VM> Getvms_running_on_vdsByVmId(int vds_id)
        {
            return Getvms_running_on_vds(vds_id).ToDictionary(a => a.vm_guid);
        }


        /// <summary>
        /// This is a GUI retrieval method, and should only be used by the GUI.
        /// </summary>
        public List<VM> GetVmsByVmTemplateGuid(Guid vmt_guid)
        {
            return _vmsRepo.GetVmsByVmTemplateGuid(vmt_guid);
        }

        public void AddVM(VM vm)
        {
            // Adds through VMRepository, not through the static, dynamic or statistics
            // repositories. Whether those rows are also written depends on that repository's Add.
            _vmsRepo.Add(vm);
        }

        /// <summary>
        /// No need to remove child rows because of use of reference cursor.
        /// </summary>
        public void RemoveVM(Guid vm_guid)
        {
            _vmsRepo.Remove(vm_guid);
        }

        public List<VmStatic> getVmStaticByName(string name)
        {
            // Returns a list, so callers must handle no match or several VMs with the same name.
            return _vmStaticRepo.GetVmStaticByName(name);
        }

        public List<VM> getVmsByAdGroupNames(string adGroupNames)
        {
            // All group names arrive as one string and go on unchanged. Any splitting of the
            // string is left to the repository.
            return _vmsRepo.GetVmsByAdGroupNames(adGroupNames);
        }

        public List<VmStatic> getVmsByGroupIdAndNetworkName(int groupId, string networkName)
        {
            // The cluster id and network name go to the repository in parameter order. The result
            // holds static rows, not full VM objects.
            return _vmStaticRepo.GetvmStaticByGroupIdAndNetwork(groupId, networkName);
        }

        public VM GetVmByImageId(Guid image_guid)
        {
            // Looks up one VM by a single image id. GetVmByImageGroupId below takes an image group
            // id instead.
            return _vmsRepo.GetVmByImageId(image_guid);
        }

        public VM GetVmByImageGroupId(Guid image_group_id)
        {
            return _vmsRepo.GetVmByImageGroupId(image_group_id);
        }

        /// <summary>
        /// The image id is passed to the repository as its string form.
        /// </summary>
        public VM GetVmByHibernationImageId(Guid image_id)
        {
            return _vmsRepo.GetVmByHibernationImageId(image_id.ToString());
        }

        public List<VM> GetRunningVmsByStorageDomainId(Guid storage_domain_id)
        {
            // Returns only the VMs the repository treats as running. GetVmsByStorageDomainId below
            // takes the same guid without that filter.
            return _vmsRepo.GetRunningVmsByStorageDomainId(storage_domain_id);
        }

        public List<VM> GetVmsByStorageDomainId(Guid storage_domain_id)
        {
            return _vmsRepo.GetVmsByStorageDomainId(storage_domain_id);
        }

        public void SaveVmStatic(VmStatic vmStatic)
        {
            // Writes the whole static object through Save. The dynamic and statistics parts are
            // saved by SaveVmDynamic and SaveVmStatistics.
            _vmStaticRepo.Save(vmStatic);
        }

        public void AddVmStatic(VmStatic vmStatic)
        {
            _vmStaticRepo.Add(vmStatic);
        }

        /// <summary>
        /// No need to remove child rows because of use of reference cursor.
        /// </summary>
        public void RemoveVmStatic(Guid id)
        {
            _vmStaticRepo.Remove(id);
        }

        public VmStatic GetVmStaticById(Guid id)
        {
            // Returns only the static part for the VM guid. Use GetvmsBy_vm_guid for the full VM
            // with its interfaces.
            return _vmStaticRepo.GetVmStaticByVmGuid(id);
        }

        public List<VmStatic> getVmStaticByVdsGroupId(int vdsGroupId)
        {
            return _vmStaticRepo.GetVmStaticByVdsGroup(vdsGroupId);
        }

        public List<VmStatic> GetVmStaticWithFailbackByVdsId(int vdsId)
        {
            // The host id is an integer. The repository decides which static rows count as having
            // failback to that host.
            return _vmStaticRepo.GetVmStaticWithFailbackByVdsId(vdsId);
        }

        public void SaveVmDynamic(VmDynamic vmDynamic)
        {
            // Writes the dynamic part only; the other two parts of the VM are left as they are.
            _vmDynamicRepo.Save(vmDynamic);
        }

        public void AddVmDynamic(VmDynamic vmDynamic)
        {
            _vmDynamicRepo.Add(vmDynamic);
        }

        public void RemoveVmDynamic(Guid id)
        {
            _vmDynamicRepo.Remove(id);
        }

        public VmDynamic GetVmDynamicById(Guid id)
        {
            // Reads one dynamic row by VM guid. Compare GetVmStaticById and GetVmStatisticsById,
            // which read the other two parts the same way.
            return _vmDynamicRepo.GetVmDynamicByVmGuid(id);
        }

        public List<VmDynamic> GetvmsDynamic_running_on_vds(int vds_id)
        {
            // Returns dynamic rows, not full VMs, for VMs running on the integer host id.
            return _vmDynamicRepo.GetVmsDynamicRunningOnVds(vds_id);
        }

        public void SaveVmStatistics(VmStatistics vmStatistics)
        {
            // Saves the statistics part only, through the statistics repository.
            _vmStatisticsRepo.Save(vmStatistics);
        }

        public void AddVmStatistics(VmStatistics vmStatistics)
        {
            _vmStatisticsRepo.Add(vmStatistics);
        }

        /// <summary>
        /// No need to remove child rows because of use of reference cursor.
        /// </summary>
        public void RemoveVmStatistics(Guid id)
        {
            _vmStatisticsRepo.Remove(id);
        }

        public VmStatistics GetVmStatisticsById(Guid id)
        {
            // Reads the statistics row for one VM guid.
            return _vmStatisticsRepo.GetVmStatisticsByVmGuid(id);
        }
        /// <summary>
        /// This call is far from THE OPTIMAL CALL!!! all places that uses this query should be modified to accept list 
        /// of images and not a single image.
        /// </summary>

        public List<DiskImage> GetImagesByVmGuid(Guid vmId)
        {
            // RemoveImagesByVmGuid iterates over this list, so anything that changes what this
            // returns also changes which mappings that method removes.
            return _diskRepo.GetImagesByVmGuid(vmId);
        }

        public List<DiskImage> GetAllFromImages()
        {
            // Returns every disk image row, with no filtering in the facade.
            return _diskRepo.GetAllFromImages();
        }

        public void AddDiskImage(DiskImage image)
        {
            _diskRepo.Add(image);
        }

        public void SaveDiskImage(DiskImage image)
        {
            // Saves the disk image object through the disk repository. Its image-to-VM links are
            // written separately through UpdateImageVmMap.
            _diskRepo.Save(image);
        }

        public void RemoveDiskImage(Guid imageId)
        {
            // Removes the disk image row by image id. RemoveImagesByVmGuid, by contrast, removes
            // only mapping rows and leaves the images.
            _diskRepo.Remove(imageId);
        }

        /// <summary>
        /// Collects the ids first and only then removes the mappings, so no mapping is deleted
        /// while the query result is still being read. Only the image-to-VM map rows for this VM
        /// go; the disk image rows themselves are untouched. A VM with no images does nothing.
        /// </summary>
        public void RemoveImagesByVmGuid(Guid vmId)
        {
            // remove the images associated with this vm - which should be one image and it's snapshots
            List<Guid> imageIdsToRemove = new List<Guid>();

            // The image query runs once, before any removal starts, and its result is copied into
            // the id list.
            foreach (DiskImage image in GetImagesByVmGuid(vmId))
            {
                imageIdsToRemove.Add(image.image_guid);
            }
            foreach (Guid imageId in imageIdsToRemove)
            {
                // Each removal is its own repository call, and the facade opens no transaction
                // around them. If one throws, the mappings removed before it stay removed and the
                // remaining ones are not attempted.
                RemoveImageVmMap(imageId, vmId);
            }
        }

        public DiskImage GetImageByImageId(Guid imageGuid)
        {
            // Calls a different repository method from GetSnapshotById, although both take an
            // image guid. Switching between the two changes which query runs.
            return _diskRepo.GetImageByImageGuid(imageGuid);
        }

        public DiskImage GetSnapshotById(Guid imageGuid)
        {
            return _diskRepo.GetSnapshotByGuid(imageGuid);
        }

        public List<DiskImage> GetSnapshotByParentId(Guid imageGuid)
        {
            // Returns the images whose parent guid matches the argument, as a list; the image with
            // that guid is not included.
            return _diskRepo.GetImagesByParentGuid(imageGuid);
        }

        public List<DiskImage> GetSnapshotsByStorageDomainId(Guid storageDomainId)
        {
            return _diskRepo.GetSnapshotsByStorageDomainId(storageDomainId);
        }

        public List<DiskImage> GetSnapshotsByVmSnapshotId(Guid vmSnapshotId)
        {
            // Snapshots are looked up here by VM snapshot id; the two methods around this one take
            // a storage domain id or an image group id instead.
            return _diskRepo.GetSnapshotsByVmSnapshotId(vmSnapshotId);
        }

        public List<DiskImage> GetSnapshotsByImageGroupId(Guid imageGroupId)
        {
            return _diskRepo.GetSnapshotsByImageGroupId(imageGroupId);
        }

        public void AddImageVmMap(image_vm_map map)
        {
            // Add and Update take a whole image_vm_map object.
            _imageVmMapRepository.Add(map);
        }

        public void UpdateImageVmMap(image_vm_map map)
        {
            _imageVmMapRepository.Save(map);
        }

        public void RemoveImageVmMap(Guid imageGuid, Guid vmGuid)
        {
            // Removal needs both the image guid and the VM guid, passed in that order.
            _imageVmMapRepository.Remove(imageGuid, vmGuid);
        }

        public List<image_vm_map> GetImageVmMapByVmId(Guid vmId)
        {
            return _imageVmMapRepository.Getimage_vm_mapByvm_id(vmId); ;
        }

        public image_vm_map GetImageVmMapByImageId(Guid imageId)
        {
            // Returns a single map for an image id. GetImageVmMapByVmId above returns a list for a
            // VM id.
            return _imageVmMapRepository.Getimage_vm_mapByimage_id(imageId);
        }

        public List<image_vm_map> GetAllFromImageVmMap()
        {
            return _imageVmMapRepository.GetAllFromimage_vm_map();
        }

        public List<DiskImageDynamic> GetAllFromDiskImageDynamic()
        {
            // Returns every DiskImageDynamic row.
            return _diskImageDynamicRepository.GetAllFromdisk_image_dynamic();
        }

        public DiskImageDynamic GetDiskImageDynamicByImageId(Guid image_id)
        {
            // DiskImageDynamic rows are keyed by image id. Get and Remove take that id directly,
            // while Add and Save take the whole object.
            return _diskImageDynamicRepository.Getdisk_image_dynamicByimage_id(image_id);
        }

        public void AddDiskImageDynamic(DiskImageDynamic diskImageDynamic)
        {
            _diskImageDynamicRepository.Add(diskImageDynamic);
        }

        public void RemoveDiskImageDynamic(Guid image_id)
        {
            _diskImageDynamicRepository.Remove(image_id);
        }

        public void SaveDiskImageDynamic(DiskImageDynamic diskImageDynamic)
        {
            _diskImageDynamicRepository.Save(diskImageDynamic);
        }


        public List<VmTemplate> getAllFromVmTemplates()
        {
            // Returns every template row, with no filtering in the facade.
            return _vmTemplateRepo.GetAllFromVmTemplates();
        }

        public List<VmTemplate> getVmTemplatesBySql(string query)
        {
            return _vmTemplateRepo.GetVmTemplatesBySql(query);
        }

        public List<VmTemplate> getVmTemplatesByStorageDomainId(Guid storageDomainId)
        {
            // Returns a list although the repository method's name is singular, so one storage
            // domain can give several templates.
            return _vmTemplateRepo.GetVmTemplateByStorageDomainId(storageDomainId);
        }

        public VmTemplate getVmTemplateByVmtGuid(Guid vmt_guid)
        {
            // Looks up a single template by its guid.
            return _vmTemplateRepo.GetVmTemplateByVmtGuid(vmt_guid);
        }

        public void addVmTemplate(VmTemplate vmTemplate)
        {
            _vmTemplateRepo.Add(vmTemplate);
        }

        public void saveVmTemplate(VmTemplate vmTemplate)
        {
            _vmTemplateRepo.Save(vmTemplate);
        }

        /// <summary>
        /// This saves us from dealing with FK errors
        /// </summary>
        public void removeVmTemplate(Guid vmt_guid)
        {
            _vmTemplateRepo.Remove(vmt_guid);
        }

        public List<VmTemplate> getVmTemplateByVdsGroupId(int vdsGroupId)
        {
            // Takes an integer cluster id, like the other VDS group lookups in this class.
            return _vmTemplateRepo.GetVmTemplateByVdsGroupId(vdsGroupId);
        }


        /// <summary>
        /// This is a GUI retrieval method, and should only be used by the GUI.
        /// </summary>
        public VmTemplate GetVmTemplateByImageId(Guid image_guid)
        {
            return _vmTemplateRepo.GetVmTemplateByImageId(image_guid);
        }


        /// <summary>
        /// This is a GUI retrieval method, and should only be used by the GUI.
        /// </summary>
        public List<DiskImageTemplate> GetVmTemplateDisks(Guid vmt_guid)
        {
            // Makes the same repository call as getImageTemplateByVmt below.
            return _diskImageTemplateRepository.GetVmTemplateDisksByVmtGuid(vmt_guid);
        }

        public DiskImageTemplate GetDiskImageTemplateById(Guid it_guid)
        {
            // Looks up a single disk template by its own guid, with no template guid.
            return _diskImageTemplateRepository.GetVmTemplateDiskByItGuid(it_guid);
        }

        public void saveVmTemplateDIsk(DiskImageTemplate dit)
        {
            _diskImageTemplateRepository.Save(dit);
        }

        public void addVmTemplateDisk(DiskImageTemplate dit)
        {
            // Adds the disk template object as given. The template row itself is written
            // separately through addVmTemplate.
            _diskImageTemplateRepository.Add(dit);

        }

        public void removeVmTemplateDisk(Guid it_guid, Guid vmt_guid)
        {
            // Both guids go to the repository in parameter order: the disk template id first, then
            // the template id.
            _diskImageTemplateRepository.Remove(it_guid, vmt_guid);
        }

        public DiskImageTemplate getImageTemplate(Guid vmt_guid, Guid it_guid)
        {
            // The parameters come in as template id then disk id, but the repository receives the
            // disk id first and the template id second.
            return _diskImageTemplateRepository.GetVmTemplateDiskByVmtGuidAndItGuid(it_guid, vmt_guid);

        }

        public List<DiskImageTemplate> getImageTemplateByVmt(Guid vmt_guid)
        {
            return _diskImageTemplateRepository.GetVmTemplateDisksByVmtGuid(vmt_guid);
        }

        public void AddAuditLog(AuditLog auditLog)
        {
            // Inserts one audit log entry as given.
            _auditLogRepo.Add(auditLog);
        }

        public List<AuditLog> GetAllFromAuditLog()
        {
            return _auditLogRepo.GetAllFromAuditLog();
        }

        public List<AuditLog> GetAuditLogsBySql(string query)
        {
            // The text goes to the repository unchanged, as with the other BySql methods.
            return _auditLogRepo.GetAuditLogsBySql(query);
        }

        public List<AuditLog> GetAuditLogLaterThenDate(DateTime date)
        {
            // The DateTime is passed on exactly as received; the facade does no time zone
            // conversion.
            return _auditLogRepo.GetAuditLogLaterThenDate(date);
        }

        public AuditLog GetAuditLogByAuditLogId(int al_id)
        {
            // Audit log ids are integers, unlike the guid ids used for VMs and users.
            return _auditLogRepo.GetAuditLogByAuditLogId(al_id);
        }

        public void SaveAuditLog(AuditLog auditLog)
        {
            _auditLogRepo.Save(auditLog);
        }

        public void RemoveAuditLog(int al_id)
        {
            _auditLogRepo.Remove(al_id);
        }

        public void RemoveAuditLogOlderThenDateTime(DateTime date)
        {
            // Deletes by date through one repository call. The facade does not count or report the
            // removed rows.
            _auditLogRepo.RemoveAuditLogOlderThenDateTime(date);
        }

        public void RemoveAuditAlertLogByVdsIDAndType(int vds_id, int log_type)
        {
            // log_type is a plain int here, unlike methods that take an enum and cast it.
            _auditLogRepo.RemoveAuditAlertLogByVdsIDAndType(vds_id, log_type);
        }

        public void RemoveAuditLogAlertsByVdsID(int vds_id, bool removeConfigAlerts)
        {
            // The removeConfigAlerts flag goes to the repository unchanged. This facade method
            // does not read it.
            _auditLogRepo.RemoveAuditLogAlertsByVdsID(vds_id, removeConfigAlerts);
        }




        public List<DbUser> GetAllFromUsers()
        {
            // Returns every user row.
            return _dbUserRep.GetAllFromUsers();
        }

        public DbUser GetUserByUserId(Guid user_id)
        {
            // Looks up one user by guid.
            return _dbUserRep.GetUserByUserId(user_id);
        }

        public List<DbUser> GetUsersByVmGuid(Guid vm_guid)
        {
            // Returns the users tied to one VM guid, as a list.
            return _dbUserRep.GetUsersByVmGuid(vm_guid);
        }

        public void AddDbUser(DbUser dbUser)
        {
            _dbUserRep.Add(dbUser);
        }

        public void SaveDbUser(DbUser dbUser)
        {
            _dbUserRep.Save(dbUser);
        }

        public void RemoveDbUser(Guid user_id)
        {
            _dbUserRep.Remove(user_id);
        }

        public List<DbUser> GetUsersBySql(string query)
        {
            return _dbUserRep.GetUsersBySql(query);
        }

        public List<DbUser> getTimeLeasedUsersVmPoolId(int vmPoolId)
        {
            // Takes an integer pool id and returns users as DbUser objects.
            return _dbUserRep.Gettime_leasedusers_by_vm_pool_id(vmPoolId);
        }

        public DbUser getUserByUserName(string userName)
        {
            // Looks up a single user by user name; a name string rather than a guid is the key.
            return _dbUserRep.GetUserByUserName(userName);
        }




        public List<VDSGroup> GetAllVDSGroups()
        {
            // Returns every cluster row, read through the VDS group repository.
            return _vdsGroupRepo.GetAllFromVdsGroup();
        }

        public VDSGroup GetVDSGroupsByGroupId(int vdsGroupId)
        {
            // Cluster ids are integers. Storage pool ids are guids, as GetVDSGroupsByStoragePoolId
            // below shows.
            return _vdsGroupRepo.GetVdsGroupByVdsGroupId(vdsGroupId);
        }

        public VDSGroup GetVdsGroupByGroupName(string groupName)
        {
            return _vdsGroupRepo.GetVdsGroupByVdsGroupName(groupName);
        }

        public void AddVDSGroups(VDSGroup vdsGroup)
        {
            _vdsGroupRepo.Add(vdsGroup);
        }

        public void SaveVDSGroups(VDSGroup vdsGroup)
        {
            _vdsGroupRepo.Save(vdsGroup);
        }

        public void RemoveVDSGroups(int vdsGroupId)
        {
            _vdsGroupRepo.Remove(vdsGroupId);
        }

        public List<VDSGroup> GetVDSGroupsByStoragePoolId(Guid storage_pool_id)
        {
            return _vdsGroupRepo.GetVdsGroupsByStoragePoolId(storage_pool_id);
        }

        public List<VDSGroup> GetClusterBySql(string query)
        {
            // Named for clusters but served by the VDS group repository; the facade uses the two
            // terms for the same rows.
            return _vdsGroupRepo.GetVdsGroupsBySql(query);
        }





        public List<vm_pools> GetPoolsBySql(string query)
        {
            // The pool query text goes to the repository unchanged.
            return _vmPoolsRep.GetPoolsBySql(query);
        }

        /// <summary>
        /// GUI retrieval method only! Do not use in backend!
        /// </summary>
        public List<vm_pools> GetAllVmPools()
        {
            return _vmPoolsRep.GetAllFromVm_pool();
        }

        /// <summary>
        /// Returns the pool id read back from the object after Add, so the caller gets whatever id
        /// the repository sets on it during the insert.
        /// </summary>
        public int AddVmPool(vm_pools vmPool)
        {
            _vmPoolsRep.Add(vmPool);
            return vmPool.vm_pool_id;
        }

        public void RemoveVmPool(int vmPoolId)
        {
            // Removes the pool row by integer id. VM-to-pool links are removed through
            // RemoveVmFromPool.
            _vmPoolsRep.Remove(vmPoolId);
        }

        public void UpdateVmPool(vm_pools vmPool)
        {
            // Saves the whole pool object.
            _vmPoolsRep.Save(vmPool);
        }




        public void AddVmToPool(Guid vmId, int poolId)
        {
            // Builds the map object here from the two ids. The pool's own row is not touched.
            _vmPoolMapRep.Add(new vm_pool_map(vmId, poolId));
        }

        public vm_pools GetVmPoolByVmPoolId(int vmPoolId)
        {
            return _vmPoolsRep.GetVm_poolsByVm_pool_id(vmPoolId);
        }

        public vm_pools GetVmPoolByVmPoolName(string vmPoolName)
        {
            return _vmPoolsRep.GetVm_poolsByVmPool_name(vmPoolName);
        }

        public void RemoveVmFromPool(Guid vmId)
        {
            // Takes only the VM id. Nothing passed here limits the removal to a particular pool.
            _vmPoolMapRep.Remove(vmId);
        }

        /// <summary>
        /// GUI retrieval method only! Do not use in backend!
        /// </summary>
        public List<vm_pool_map> GetVmPoolsMapByVmPoolId(int vmPoolId)
        {
            return _vmPoolMapRep.GetVm_pool_mapByvm_pool_id(vmPoolId);
        }

        public vm_pool_map GetVmPoolsMapByVmGuid(Guid vmId)
        {
            // Returns a single map for a VM guid. GetVmPoolsMapByVmPoolId above returns a list for
            // a pool.
            return _vmPoolMapRep.GetVm_pool_mapByvm_guid(vmId);
        }

        /// <summary>
        /// This is a GUI retrieval method and should only be used by the GUI.
        /// </summary>
        public List<vm_pools> GetAllVmPoolsByUserId(Guid userId)
        {
            return _vmPoolsRep.GetAllVm_poolsByUser_id(userId);
        }

        public List<vm_pools> getVmPoolsByAdGroupId(Guid adGroupId)
        {
            // Looks up pools by one AD group guid. getVmPoolsByAdGroupNames below takes names as
            // one string instead.
            return _vmPoolsRep.GetAllVm_poolsByAdGroup_id(adGroupId);
        }



        public List<vm_pools> getVmPoolsByAdGroupNames(string names)
        {
            return _vmPoolsRep.GetAllVm_poolsByAdGroup_names(names);
        }

        public void AddImageVmPoolMap(image_vm_pool_map map)
        {
            // Adds one image-to-pool map object as given.
            _imageVmPoolMapRepository.Add(map);
        }

        /// <summary>
        /// No need to remove child rows because of use of reference cursor
        /// </summary>
        public void RemoveImageVmPoolMap(Guid imageId)
        {
            _imageVmPoolMapRepository.Remove(imageId);
        }

        public image_vm_pool_map GetImageVmPoolMapByImageId(Guid imageId)
        {
            // Returns one map for an image guid. GetImageVmPoolMapByVmId below returns a list for
            // a VM guid.
            return _imageVmPoolMapRepository.Getimage_vm_pool_mapByimage_guid(imageId);
        }

        public List<image_vm_pool_map> GetImageVmPoolMapByVmId(Guid vmId)
        {
            return _imageVmPoolMapRepository.Getimage_vm_pool_mapByvm_guid(vmId);
        }

        public void addTimeLeasedVmPoolMap(time_lease_vm_pool_map map)
        {
            // Adds one lease map row as given.
            _timeLeaseVmPoolMapRep.Add(map);
        }

        public void removeTimeLeasedVmPoolMap(Guid id, int vmPoolId)
        {
            // Removal takes a guid and an integer pool id, passed on in that order.
            _timeLeaseVmPoolMapRep.Remove(id, vmPoolId);
        }

        public List<time_lease_vm_pool_map> GetAllFromTimeLeasedVmPoolMap()
        {
            // Returns every lease map row. The two GUI methods below ask the repository for
            // narrower sets.
            return _timeLeaseVmPoolMapRep.GetAllFromtime_lease_vm_pool_map();
        }

        /// <summary>
        /// This is a GUI retrieval method, and should only be used by the GUI
        /// </summary>
        public List<time_lease_vm_pool_map> GetAllUsersTimeLeasedVmPooolMap()
        {
            return _timeLeaseVmPoolMapRep.GetAllUsersFromtime_lease_vm_pool_map();
        }

        /// <summary>
        /// This is a GUI retrieval method, and should only be used by the GUI
        /// </summary>
        public List<time_lease_vm_pool_map> GetAllAdGroupsTimeLeasedVmPoolMap()
        {
            return _timeLeaseVmPoolMapRep.GetAllGroupsFromtime_lease_vm_pool_map();
        }

        public time_lease_vm_pool_map getTimeLeasedVmPoolMapByIdAndVmPoolId(Guid id, int vmPoolId)
        {
            // Looks up one lease row by the same guid and pool id pair used to remove it.
            return _timeLeaseVmPoolMapRep.Gettime_lease_vm_pool_mapByidAndByvm_pool_id(id, vmPoolId);
        }

        public void updateTimeLeasedVmPoolMap(time_lease_vm_pool_map map)
        {
            // Saves the whole lease map object.
            _timeLeaseVmPoolMapRep.Save(map);
        }





        public List<tags_vm_map> getTimeLeasedUserVmsByAdGroupAndVmPoolId(Guid adGroupId, int vmPoolId)
        {
            // Returns tags_vm_map rows, so it goes through the tag-to-VM repository even though
            // its name speaks of time leases and pools.
            return _tagsVmMapRep.GetTimeLeasedUsersVmsByGroupIdAndPoolId(adGroupId, vmPoolId);
        }




        public void AddBookmark(bookmarks bookmark)
        {
            // Inserts the bookmark object as given.
            _bookmarksRep.Add(bookmark);
        }

        public void RemoveBookmark(int bookmarkId)
        {
            // Bookmarks are removed by integer id.
            _bookmarksRep.Remove(bookmarkId);
        }

        public void UpdateBookmark(bookmarks bookmark)
        {
            _bookmarksRep.Save(bookmark);
        }

        public bookmarks GetBookmarkById(int bookmarkId)
        {
            // Bookmarks can be read by integer id or by name; each method calls its own repository
            // method.
            return _bookmarksRep.GetBookmarkBybookmark_id(bookmarkId);
        }

        public bookmarks GetBookmarkByName(string bookmarkName)
        {
            return _bookmarksRep.GetBookmarkBybookmark_name(bookmarkName);
        }

        public List<bookmarks> GetAllBookmarks()
        {
            return _bookmarksRep.GetAllFromBookmarks();
        }

        public void AddCustomAction(custom_actions customAction)
        {
            // Adds the custom action object as given.
            _customActionsRepository.Add(customAction);
        }

        public void RemoveCustomAction(int customId)
        {
            // Custom actions are removed by integer id.
            _customActionsRepository.Remove(customId);
        }

        public void UpdateCustomAction(custom_actions customAction)
        {
            _customActionsRepository.Save(customAction);
        }

        public List<custom_actions> GetAllCustomActions()
        {
            return _customActionsRepository.GetAllFromcustom_actions();
        }

        public custom_actions GetCustomActionById(int customId)
        {
            return _customActionsRepository.Getcustom_actionsByaction_id(customId);
        }

        public List<custom_actions> GetCustomActionsByTab(TabType tab)
        {
            // The TabType value goes to the repository as the enum itself, not cast to int as most
            // enum arguments in this class are.
            return _customActionsRepository.Getcustom_actionsByTab_id(tab);
        }

        public custom_actions GetcustomActionsByNameAndTab(string action_name, TabType tab)
        {
            // The name and tab together select one action.
            return _customActionsRepository.Getcustom_actionsByNameAndTab(action_name, tab);
        }

        public void addAdGroup(ad_groups group)
        {
            // Adds the AD group object as given.
            _adGroupsRep.Add(group);
        }

        /// <summary>
        /// Cascade Delete performed via TimeLeasedVmPoolMap.sql. If this trigger is removed any leaseses for this group 
        /// will block the deletion and an error will return.
        /// </summary>
        public void removeAdGroup(Guid id)
        {
            _adGroupsRep.Remove(id);
        }

        public void updateAdGroup(ad_groups group)
        {
            // Saves the whole group object.
            _adGroupsRep.Save(group);
        }

        public ad_groups getAdGroup(Guid id)
        {
            // AD groups are read by guid or by name, each through its own repository method.
            return _adGroupsRep.Getad_groupsByid(id);
        }

        public ad_groups getAdGroupByName(string name)
        {
            return _adGroupsRep.Getad_groupsByName(name);
        }

        public List<ad_groups> getAllAdGroups()
        {
            return _adGroupsRep.GetAllFromad_groups();
        }

        public List<ad_groups> GetTimeLeasedAdGroupsByPoolId(int vm_poolId)
        {
            // Takes an integer pool id and returns groups, not lease rows.
            return _adGroupsRep.Gettime_leasedad_groups_by_vm_pool_id(vm_poolId);
        }

        public void AddTag(tags tag)
        {
            // Inserts the tag object as given.
            _tagsRep.Add(tag);
        }

        public void RemoveTag(int tagId)
        {
            // Tags are removed by integer id.
            _tagsRep.Remove(tagId);
        }

        public void UpdateTag(tags tag)
        {
            // Saves the whole tag object.
            _tagsRep.Save(tag);
        }

        public List<tags> GetAllTags()
        {
            // Returns every tag row.
            return _tagsRep.GetAllFromtags();
        }

        public tags GetTagByTagName(string tagName)
        {
            return _tagsRep.GettagsBytag_name(tagName);
        }

        public tags GetTagByTagId(int tagId)
        {
            // Tags are keyed by integer id, while users, VMs and permissions are keyed by guids.
            return _tagsRep.GettagsBytag_id(tagId);
        }

        public List<tags> GetTagsByUserGroupId(string groupIds)
        {
            // The ids arrive as one string and go on unchanged. The facade does no splitting or
            // checking, so the string must be in whatever form the repository expects; the same
            // holds for the other string-id tag lookups here.
            return _tagsRep.GetTagsByUserGroupId(groupIds);
        }

        public List<tags> GetTagsByUserId(string userIds)
        {
            return _tagsRep.GetTagsByUserId(userIds);
        }

        public List<tags> GetTagsByAdElementId(string elementId)
        {
            return _tagsRep.GetTagsByAdElementId(elementId);
        }

        public List<tags> GetTagsByVdsId(string vdsIds)
        {
            return _tagsRep.GetTagsByVdsId(vdsIds);
        }

        public List<tags> GetTagsByVmId(string vmIds)
        {
            return _tagsRep.GetTagsByVmId(vmIds);
        }

        public List<tags> GetTagsByParentId(int parentId)
        {
            // Returns the direct children of one tag, selected by integer parent id.
            return _tagsRep.GettagsByparent_id(parentId);
        }

        public List<tags> GetUserTagsByTagIds(string tagIds)
        {
            return _tagsRep.GetUserTagsByTagIds(tagIds);
        }

        public List<tags> GetUserGroupTagsByTagIds(string tagIds)
        {
            return _tagsRep.GetUserGroupTagsByTagIds(tagIds);
        }

        public List<tags> GetVmTagsByTagIds(string tagIds)
        {
            // Forwards to a repository method named in the singular, GetVmTagsByTagId, although
            // the string may carry several ids.
            return _tagsRep.GetVmTagsByTagId(tagIds);
        }

        public List<tags> GetVdsTagsByTagIds(string tagIds)
        {
            return _tagsRep.GetVdsTagsByTagIds(tagIds);
        }


        public List<tags> GetTagsByAdElementAndTagType(Guid adId, TagsType tagType)
        {
            // The tag type is sent as its integer value.
            return _tagsRep.GettagsByAdElementAndTagType(adId, (int)tagType);
        }

        /// <summary>
        /// Returns the first general tag of the element, or null when it has none. If there are
        /// several, the repository's order decides which one wins.
        /// </summary>
        public tags GetAdElementTagByAdElement(Guid adId)
        {
            List<tags> tags = GetTagsByAdElementAndTagType(adId, TagsType.GeneralTag);
            // Reads tags.Count directly, so this relies on the query returning a list, empty when
            // nothing matches.
            if (tags.Count > 0)
            {
                return tags[0];
            }
            else
            {
                return null;
            }
        }

        public void AttachUserToTag(tags_user_map tagUserMap)
        {
            // Adds the user-to-tag map object as given.
            _tagsUserMapRep.Add(tagUserMap);
        }

        public void DetachUserFromTag(int tagId, Guid userId)
        {
            // Passes tagId, then userId, in parameter order.
            _tagsUserMapRep.Remove(tagId, userId);
        }

        public List<tags_user_map> GetTagUserMapByTagName(string tagName)
        {
            // Returns the user maps for a tag name as a list.
            return _tagsUserMapRep.Gettags_user_mapByTagName(tagName);
        }

        public tags_user_map GetTagUserByTagIdAndByuserId(int tagId, Guid userId)
        {
            return _tagsUserMapRep.GetTagUserByTagIdAndByuserId(tagId, userId);
        }

        public void AttachUserGroupToTag(tags_user_group_map tagUserGroupMap)
        {
            _tagsUserGroupMapRep.Add(tagUserGroupMap);
        }

        public void DetachUserGroupFromTag(int tagId, Guid groupId)
        {
            // The parameters come in as tag id then group id, but the repository receives the
            // group id first.
            _tagsUserGroupMapRep.Remove(groupId, tagId);
        }

        public List<tags_user_group_map> GetTagUserGroupMapByTagName(string tagName)
        {
            return _tagsUserGroupMapRep.Gettags_user_group_mapByTagName(tagName);
        }

        public tags_user_group_map GetTagUserGroupByGroupIdAndByTagId(int tagId, Guid groupId)
        {
            // Takes tagId first despite the method name, and the repository receives groupId
            // first, then tagId.
            return _tagsUserGroupMapRep.GetTagUserGroupByGroupIdAndByTagId(groupId, tagId);
        }


        public void AttachVmToTag(tags_vm_map tagVmMap)
        {
            // Adds the VM-to-tag map object as given.
            _tagsVmMapRep.Add(tagVmMap);
        }

        public void DetachVmFromTag(int tagId, Guid vmId)
        {
            // Passes tagId, then vmId, in parameter order.
            _tagsVmMapRep.Remove(tagId, vmId);
        }

        public void UpdateTagsVmDefaultDisplayType(tags_vm_map tagsVmMap)
        {
            // Saves the whole tags_vm_map object; every field it carries goes to the repository,
            // not only the display type.
            _tagsVmMapRep.Save(tagsVmMap);
        }

        public List<tags_vm_map> GetTagVmMapByTagName(string tagName)
        {
            return _tagsVmMapRep.Gettags_vm_mapByTagName(tagName);
        }

        public List<tags_vm_map> GetTagVmMapByAdElementId(Guid id)
        {
            return _tagsVmMapRep.Gettags_vm_mapByAdElementId(id);
        }

        public List<tags_vm_map> GetTagVmMapByVmId(Guid vmid)
        {
            // Both by-VM lookups take the same guid. The second asks the repository for
            // default-tag rows only.
            return _tagsVmMapRep.GetTagVmByVmId(vmid);
        }

        public List<tags_vm_map> GetTagVmMapByVmIdAndDefaultTag(Guid vmid)
        {
            return _tagsVmMapRep.GetTagVmByVmIdAndDefaultTag(vmid);
        }

        public tags_vm_map GetTagVmByTagIdAndByvmId(int tagId, Guid vmId)
        {
            // Looks up a single VM-to-tag map by tag id and VM id.
            return _tagsVmMapRep.GetTagVmByTagIdAndByvmId(tagId, vmId);
        }

        public tags_vm_map GetVmTagsByVmIdAndAdElementId(Guid ad_id, Guid vm_id)
        {
            // The parameters are ad_id then vm_id, the reverse of the order in the method name,
            // and they reach the repository in that same order.
            return _tagsVmMapRep.GetVmTagsByVmIdAndAdElementId(ad_id, vm_id);
        }

        public void AttachVdsToTag(tags_vds_map tagVdsMap)
        {
            // Adds the host-to-tag map object as given.
            _tagsVdsMapRep.Add(tagVdsMap);
        }

        public void DetachVdsFromTag(int tagId, int vdsId)
        {
            // Host ids here are integers, unlike the guid ids for VMs and users.
            _tagsVdsMapRep.Remove(tagId, vdsId);
        }

        public List<tags_vds_map> GetTagVdsMapByTagName(string tagName)
        {
            return _tagsVdsMapRep.Gettags_vds_mapByTagName(tagName);
        }

        public tags_vds_map GetTagVdsBytagIdAndByVdsId(int tagId, int vdsId)
        {
            // Looks up a single host-to-tag map by tag id and host id.
            return _tagsVdsMapRep.GetTagVdsBytagIdAndByVdsId(tagId, vdsId);    
        }

        public List<tags> GetTagsByPermissionId(Guid permissionId)
        {
            // Returns the tags linked to one permission guid.
            return _tagsRep.GettagsByPermissionId(permissionId);
        }

        public List<tags> GetTagsByVmPoolId(string vmPoolIds)
        {
            // Pool ids arrive as one string, as with the other multi-id tag lookups.
            return _tagsRep.GetTagsByVmpoolId(vmPoolIds);
        }


        /// <summary>
        /// GUI retrieval method only! Do not use in backend!
        /// </summary>
        public void saveVdsDynamic(VdsDynamic vds)
        {
            // Writes the host's dynamic object through Save; nothing is read back.
            _vdsDynamicRepo.Save(vds);
        }



        /// <summary>
        /// GUI retrieval method only! Do not use in backend!
        /// </summary>
        public List<network> getAllNetworks()
        {
            // Returns every network row, with no filtering in the facade.
            List<network> networks = _networkRepository.GetAllFromnetwork();
            return networks;
        }

        public List<network> GetNetworksByStoragePoolId(Guid storagePoolId)
        {
            // Looks up networks by storage pool guid. getNetworksByClusterId below uses the
            // integer cluster id.
            return _networkRepository.GetAllNetworkByStoragePoolId(storagePoolId);
        }

        /// <summary>
        /// GUI retrieval method only! Do not use in backend!
        /// </summary>
        public network getNetworkByName(string name)
        {
            // Looks up a single network by name.
            return _networkRepository.GetnetworkByName(name);
        }

        public void addNetwork(network net)
        {
            // Adds the network object as given.
            _networkRepository.Add(net);
        }

        public void updateNetwork(network nic)
        {
            // The parameter is named nic but is a network object, saved whole.
            _networkRepository.Save(nic);
        }

        public void removeNetwork(Guid net_id)
        {
            // Networks are removed by guid.
            _networkRepository.Remove(net_id);
        }

        /// <summary>
        /// The network status is stored as its integer value.
        /// </summary>
        public void AttachNetworkToCluster(network network, int clusterId, NetworkStatus status, bool isDisplay)
        {
            // Only network.id is taken from the network argument. The cluster id, status value and
            // display flag complete the new row.
            network_cluster nc = new network_cluster(clusterId, network.id, (int)status, isDisplay);
             _networkClusterRepository.Add(nc);
        }

        public void UpdateNetworkToCluster(network_cluster nc)
        {
           
            // Saves the whole network_cluster object. Its key fields come from the object, not
            // from separate arguments.
            _networkClusterRepository.Save(nc);
        }

        public void DetachNetworkToCluster(int clusterId, Guid net_id)
        {
            // Removal needs the integer cluster id and the network guid, in that order.
            _networkClusterRepository.Remove(clusterId,net_id);
        }

        public List<network_cluster> GetAllNetworkToCluster()
        {
            // Returns every network-to-cluster row.
            return _networkClusterRepository.GetAllFromnetwork_cluster();
        }

        public List<network_cluster> GetAllNetworkToClusterByClusterId(int clusterId)
        {
 
            // Looks up by integer cluster id.
            return _networkClusterRepository.GetAllFromnetwork_clusterByClusterId(clusterId);
        }

        public List<network_cluster> GetAllNetworkToClusterByNetworkId(Guid id)
        {
            // Looks up by network guid.
            return _networkClusterRepository.GetAllFromnetwork_clusterByNetworkIdByNetworkId(id);
        }


        /// <summary>
        /// GUI retrieval method only! Do not use in backend!
        /// </summary>
        public List<network> getNetworksByClusterId(int clusterId)
        {
             // Takes the integer cluster id and returns the networks themselves, not the link
             // rows.
             List<network> networksList = _networkRepository.GetAllNetworkByClusterId(clusterId);
             return networksList;
        }

        public List<Interface> getInterfacesByVdsId(int vdsid)
        {
            // Reads host interfaces through _interfaceRepository, while host interfaces are
            // written through _interfaceDynamicReposity.
            return _interfaceRepository.Getinterface_viewByvds_id(vdsid);

        }

        public void addVdsInterface(interface_dynamic iface)
        {
            // Host and VM interfaces share the same repository but use separate methods: AddVds
            // and SaveVds here, AddVm and SaveVm below.
            _interfaceDynamicReposity.AddVds(iface);
        }

        public void RemoveVdsInterfaceById(Guid guid)
        {
            // Removes a host interface by its guid.
            _interfaceDynamicReposity.RemoveVdsInterfaceById(guid);
        }

        public void updateVdsInterface(interface_dynamic iface)
        {
            _interfaceDynamicReposity.SaveVds(iface);
        }

        public void addVmInterface(interface_dynamic iface)
        {
            // Adds a VM interface through the VM-specific method of the shared repository.
            _interfaceDynamicReposity.AddVm(iface);
        }

        public void updateVmInterface(interface_dynamic iface)
        {
            // Saves a VM interface through the VM-specific method.
            _interfaceDynamicReposity.SaveVm(iface);
        }

        public void RemoveVmInterfaceById(Guid guid)
        {
            // Removes a VM interface by its guid.
            _interfaceDynamicReposity.RemoveVmInterfaceById(guid);
        }

        /// <summary>
        /// Sorted with InterfaceComparerByMAC, so callers see the interfaces in MAC order and not
        /// in database order.
        /// </summary>
        public List<Interface> getIterfacesByVmId(Guid vmid)
        {
            List<Interface> ifaces = _interfaceRepository.Getvm_interfacesByVmId(vmid);
            // List.Sort works in place and is not stable, so interfaces whose MACs compare equal
            // may come back in any order relative to each other.
            ifaces.Sort(new InterfaceComparerByMAC());
            return ifaces;
        }

        /// <summary>
        /// This call is for the GUI; please do not use it in the back end.
        /// </summary>
        public List<Interface> getIterfacesByTemplateId(Guid vmid)
        {
            // Not sorted, unlike getIterfacesByVmId, so template interfaces come back in the order
            // the repository gives.
            return _interfaceRepository.Getvm_interfacesByTemplateId(vmid);
        }

        public void addInterfaceStatistics(interface_statistics iface)
        {
            // Interface statistics are added, removed by guid and saved through their own
            // repository, apart from the interface rows.
            _interfaceStatisticsRepository.Add(iface);
        }

        public void RemoveInterfaceStatistics(Guid guid)
        {
            _interfaceStatisticsRepository.Remove(guid);
        }

        public void updateInterfaceStatistics(interface_statistics iface)
        {
            _interfaceStatisticsRepository.Save(iface);
        }

        public void saveVdsStatistics(VdsStatistics vds)
        {
            // Saves host statistics. This sits apart from AddVdsStatistics and RemoveVdsStatistics
            // but uses the same repository.
            _vdsStatisticsRepo.Save(vds);
        }






        public List<VdcOption> GetAllFrom_VdcOption()
        {
            // Returns every option row.
            return _vdcOptionRepository.GetAllFromVdcOption();
        }

        /// <summary>
        /// GUI retrieval method only! Do not use in backend!
        /// </summary>
        public VdcOption GetVdcOptionById(int option_id)
        {
            return _vdcOptionRepository.GetVdcOptionById(option_id);
        }

        public List<VdcOption> GetVdcOptionBySql(string query)
        {
            // The text goes to the repository unchanged, as with the other BySql methods.
            return _vdcOptionRepository.GetVdcOptionBySql(query);
        }

        public VdcOption GetVdcOptionByName(string name, string version)
        {
            // Both the option name and the version string go to the repository, so one name can
            // resolve to different rows for different versions.
            return _vdcOptionRepository.GetVdcOptionByName(name, version);
        }

        public void AddVdcOption(VdcOption vdcOption)
        {
            // Options are added and saved as whole objects and removed by integer id.
            _vdcOptionRepository.Add(vdcOption);
        }

        public void UpdateVdcOption(VdcOption vdcOption)
        {
            _vdcOptionRepository.Save(vdcOption);
        }

        public void RemoveVdcOption(int option_id)
        {
            _vdcOptionRepository.Remove(option_id);
        }




        public List<user_sessions> GetAllFromuser_sessions()
        {
            // Returns every session row.
            return _userSessionsRepository.GetAllFromuser_sessions();
        }


        public user_sessions Getuser_sessionsBysession_idAndByuser_id(string session_id, Guid user_id)
        {
            // A session is looked up with both its string id and the user guid.
            return _userSessionsRepository.Getuser_sessionsBysession_idAndByuser_id(session_id, user_id);
        }

        /// <summary>
        /// A session whose id equals string.Empty is skipped without an error. Any other id, null
        /// included, goes on to the repository.
        /// </summary>
        public void AddUserSession(user_sessions user_sessions)
        {
            if (user_sessions.session_id != string.Empty)
            {
                // Only calls the private helper. The empty-id check above is the one place where
                // AddUserSession decides anything.
                AddUserSession_internal(user_sessions);
            }
        }

        private void AddUserSession_internal(user_sessions user_sessions)
        {
            // Reached only through AddUserSession, after its empty-id check.
            _userSessionsRepository.Add(user_sessions);
        }

        public void RemoveUserSession(string session_id, Guid user_id)
        {
            // Removes one session, selected by session id and user id.
            _userSessionsRepository.Remove(session_id, user_id);
        }

        public void RemoveUserSessions(Guid user_id)
        {
            // Calls the one-argument Remove overload with only the user id, unlike
            // RemoveUserSession, which also passes a session id.
            _userSessionsRepository.Remove(user_id);
        }

        /// <summary>
        /// Removes every session of every user.
        /// </summary>
        public void RemoveAllUserSessions()
        {
            _userSessionsRepository.Remove();
        }

        public void AddPermission(permissions permission)
        {
            // Adds the permission object as given.
            _permissionsRepository.Add(permission);
        }

        public void RemovePermission(Guid permissionId)
        {
            // Permissions are removed by guid.
            _permissionsRepository.Remove(permissionId);
        }

        public void UpdatePermission(permissions permission)
        {
            // Saves the whole permission object.
            _permissionsRepository.Save(permission);
        }
        public permissions GetPermissionById(Guid permissionId)
        {
            // Looks up one permission by guid.
            return _permissionsRepository.GetPermissionsByid(permissionId);
        }

        /// <summary>
        /// For use by the GUI.
        /// </summary>
        public List<permissions> GetPermissionsByAdElementId(Guid adElementId)
        {
            return _permissionsRepository.GetPermissionsByAdElementId(adElementId);
        }

        /// <summary>
        /// For use by the GUI.
        /// </summary>
        public List<permissions> GetPermissionsByRoleId(Guid roleId)
        {
            return _permissionsRepository.GetPermissionsByRoleId(roleId);
        }

        /// <summary>
        /// For use by the GUI.
        /// </summary>
        public List<permissions> GetPermissionsByRoleIdAndNullTag(Guid roleId)
        {
            return _permissionsRepository.GetPermissionsByRoleIdAndNullTag(roleId);
        }

        /// <summary>
        /// For use by the GUI.
        /// </summary>
        public List<permissions> GetPermissionsByVmId(Guid VmId)
        {
            return _permissionsRepository.GetPermissionsByVmId(VmId);
        }

        /// <summary>
        /// For use by the GUI.
        /// </summary>
        public List<permissions> GetPermissionsByRoleIdAndAdElementId(Guid roleId, Guid adElementId)
        {
            // The parameters come in as role id then element id, but the repository receives the
            // element id first.
            return _permissionsRepository.GetPermissionsByRoleIdAndAdElementId(adElementId, roleId);
        }

        public List<permissions> GetPermissionByRoleId(Guid roleId)
        {
            // Calls GetPermissionByRoleId on the repository, a different method from the one
            // GetPermissionsByRoleId uses, despite the near-identical names.
            return _permissionsRepository.GetPermissionByRoleId(roleId);
        }

        public void AddRole(roles role)
        {
            // Adds the role object as given.
            _rolesRepository.Add(role);
        }

        public void RemoveRole(Guid roleId)
        {
            // Roles are removed by guid.
            _rolesRepository.Remove(roleId);
        }

        public void UpdateRole(roles roleId)
        {
            // The parameter named roleId is a whole roles object, which is saved.
            _rolesRepository.Save(roleId);
        }

        public roles GetRole(Guid roleId)
        {
            // Looks up one role by guid.
            return _rolesRepository.GetRolsByid(roleId);
        }

        public roles GetRoleByName(string name)
        {
            // Looks up one role by name.
            return _rolesRepository.GetRoleByName(name);
        }

        public List<roles> GetAllRoles()
        {
            // Returns every role.
            return _rolesRepository.GetAllFromRole();
        }

        /// <summary>
        /// For use by the GUI.
        /// </summary>
        public List<roles> GetRolesByAdElementId(Guid adElementId)
        {
            return _rolesRepository.GetRolesByAdElementId(adElementId);
        }

        /// <summary>
        /// For use by the GUI.
        /// </summary>
        public List<roles> GetRolesByAdElementIdAndNullTag(Guid adElementId)
        {
            return _rolesRepository.GetRolesByAdElementIdAndNullTag(adElementId);
        }

        public void AddRolesRelation(roles_relations relation)
        {
            // Adds the relation object as given.
            _rolesRelationsRepository.Add(relation);
        }

        public void RemoveRolesRelation(roles_relations relation)
        {
            // Only the container id and role id are taken from the relation, in that order, to
            // select the row to remove.
            _rolesRelationsRepository.Remove(relation.role_container_id, relation.role_id);
        }

        public List<roles_relations> GetRoles(Guid roleId)
        {
            // Returns the relation rows whose children belong to the given role, not roles
            // objects.
            return _rolesRelationsRepository.Getrole_children(roleId);
        }

        public void AddRoleAction(roles_actions roleAction)
        {
            // Adds the role action object as given.
            _rolesActionsRepository.Add(roleAction);
        }

        /// <summary>
        /// The action type is stored and matched as its integer value.
        /// </summary>
        public void RemoveRoleAction(VdcActionType actionId, Guid roleId)
        {
            _rolesActionsRepository.Remove((int)actionId, roleId);
        }

        public List<roles_actions> Getrole_actionsByByrole_id(Guid roleId)
        {
            // Returns the action rows for one role guid.
            return _rolesActionsRepository.Getrole_actionsByByrole_id(roleId);
        }

        public List<roles_actions> GetRolesByActionId(int actionId)
        {
            // Takes a plain int action id, while RemoveRoleAction and
            // GetRolesActionsByRoleIdAndActionId take the enum and cast it.
            return _rolesActionsRepository.Getroles_actionsByaction_id(actionId);
        }

        /// <summary>
        /// For use by the GUI.
        /// </summary>
        public List<roles_actions> GetRolesActionsByAdElementId(Guid id)
        {
            return _rolesActionsRepository.Getroles_actionsByAdElementId(id);
        }

        public roles_actions GetRolesActionsByRoleIdAndActionId(VdcActionType actionId, Guid roleId)
        {
            // The action enum is cast to int and passed before the role id.
            return _rolesActionsRepository.Getroles_actionsByaction_idAndByrole_id((int)actionId, roleId);
        }

        public void AddTagToPermission(tags_permissions_map tagPermission)
        {
            // Adds the tag-to-permission map object as given.
            _tagsPermissionMapRepository.Add(tagPermission);
        }

        public void RemoveTagFromPermission(tags_permissions_map map)
        {
            // Only permission_id and tag_id are read from the map, in that order.
            _tagsPermissionMapRepository.Remove(map.permission_id, map.tag_id);
        }

        public List<tags_permissions_map> GetTagsAttachedToPermissionByPermissionId(Guid permissionId)
        {
            // Two list lookups: one by permission guid, and one below by integer tag id.
            return _tagsPermissionMapRepository.Gettags_permissions_mapBypermission_id(permissionId);
        }

        public List<tags_permissions_map> GetTagsAttachedToPermissionByTagId(int tagId)
        {
            return _tagsPermissionMapRepository.Gettags_permissions_mapBytag_id(tagId);
        }

        public tags_permissions_map GetTagsByTagIdAndPermissionId(int tagId, Guid permissionId)
        {
            // The parameters come in as tag id then permission id; the repository receives the
            // permission id first.
            return _tagsPermissionMapRepository.Gettags_permissions_mapBypermission_idAndBytag_id(permissionId, tagId);
        }

        public List<user_action_map> GetActionsByUserId(Guid userId)
        {
            // Two user action lookups by user guid. The second asks the repository for the list
            // without AD element tags.
            return _userActionMapRepository.get_user_actions(userId);
        }

        public List<user_action_map> GetActionsWithoutAdTagByUserId(Guid userId)
        {
            return _userActionMapRepository.get_user_actions_without_adelement_tag(userId);
        }

        public void AddStatelessVmImageMap(stateless_vm_image_map map)
        {
            // Adds the stateless map object as given.
            _statelessVmImageMapRepository.Add(map);
        }

        /// <summary>
        /// No need to remove child rows because of use of reference cursor
        /// </summary>
        public void RemoveStatelessVmImageMap(Guid imageId)
        {
            _statelessVmImageMapRepository.Remove(imageId);
        }

        public stateless_vm_image_map GetStatelessVmImageMapByImageId(Guid imageId)
        {
            // Returns one map for an image guid. The method below returns a list for a VM guid.
            return _statelessVmImageMapRepository.Getstateless_vm_image_mapByimage_guid(imageId);
        }

        public List<stateless_vm_image_map> GetStatelessVmImageMapByVmId(Guid vmId)
        {
            return _statelessVmImageMapRepository.Getstateless_vm_image_mapByvm_guid(vmId);
        }

        /// <summary>
        /// Checks if the storage pool master domain is up.
        /// </summary>
        /// <param name="storagePoolId">The storage pool id.</param>
        /// <returns>true if the storage domain is active or locked (locked in return to active), else returns false.</returns>
        public bool IsStoragePoolMasterUp(Guid storagePoolId)
        {
            //Get the master storage domain
            storage_domains masterDomain = this.GetStorageDomainsByStoragePoolId(storagePoolId).Where(domain => domain.storage_domain_type == StorageDomainType.Master).FirstOrDefault();
            // FirstOrDefault takes the first master domain in repository order if there are
            // several. A pool with no master domain, or with no domains at all, goes to the false
            // return below.
            if (masterDomain != null)
            {
                // PreparingForMaintenance still counts as up.
                return masterDomain.status == StorageDomainStatus.Active || masterDomain.status == StorageDomainStatus.PreparingForMaintenance;
            }
            // Reached when no master domain was found.
            return false;
        }

        public void AddStoragePool(storage_pool storagePool)
        {
            // Adds the storage pool object as given.
            _storagePoolRepository.Add(storagePool);
        }

        public void UpdateStoragePool(storage_pool storage_pool)
        {
            // Saves the whole storage pool object.
            _storagePoolRepository.Save(storage_pool);
        }

        public void RemoveStoragePool(Guid storagePoolId)
        {
            // Storage pools are removed by guid.
            _storagePoolRepository.Remove(storagePoolId);
        }

        public storage_pool GetStoragePoolById(Guid storagePoolId)
        {
            // Storage pools are read by guid or by name, each through its own repository method.
            return _storagePoolRepository.Getstorage_poolByid(storagePoolId);
        }

        public storage_pool GetStoragePoolByName(string storagePoolName)
        {
            return _storagePoolRepository.Getstorage_poolByName(storagePoolName);
        }

        public List<storage_pool> GetStoragePoolsByType(StorageType type)
        {
            // The storage type is sent as its integer value.
            return _storagePoolRepository.Getstorage_poolsByType((int)type);
        }

        public List<storage_pool> GetStoragePoolsByStorageDomainId(Guid storageDomainId)
        {
            // Returns the pools linked to one storage domain guid.
            return _storagePoolRepository.Getstorage_poolsByStorageDomainId(storageDomainId);
        }

        public List<storage_pool> GetStoragePoolsBySql(string query)
        {
            // The text goes to the repository unchanged, as with the other BySql methods.
            return _storagePoolRepository.Getstorage_poolsBySql(query);
        }

        public List<storage_pool> GetAllFromStoragePool()
        {
            // Returns every storage pool.
            return _storagePoolRepository.GetAllFromstorage_pool();
        }

        public void AddStorageDomain(storage_domain_static storage)
        {
            // Adds and saves static domain rows. The dynamic part has its own methods further
            // down.
            _storage_domain_staticRepository.Add(storage);
        }

        public void UpdateStorageDomain(storage_domain_static storage)
        {
            _storage_domain_staticRepository.Save(storage);
        }

        /// <summary>
        /// No need to remove child rows because of use of reference cursor
        /// </summary>
        public void RemoveStorageDomain(Guid storageId)
        {
            _storage_domain_staticRepository.Remove(storageId);
        }

        public storage_domain_static GetStorageDomainStaticById(Guid storageId)
        {
            // Static domain rows are read by guid or by name.
            return _storage_domain_staticRepository.Getstorage_domain_staticByid(storageId);
        }

        public storage_domain_static GetStorageDomainStaticByName(string storageDomainName)
        {
            return _storage_domain_staticRepository.Getstorage_domain_staticByName(storageDomainName);
        }

        public List<storage_domain_static> GetStorageDomainsByStorageType(StorageDomainType type)
        {
            // The domain type is sent as its integer value.
            return _storage_domain_staticRepository.Getstorage_domain_staticBystorage_type((int)type);
        }

        public List<storage_domain_static> GetStorageDomainsByStoragePool(Guid storagePoolId)
        {
            // Returns the static rows for one pool guid. GetStorageDomainsByStoragePoolId below
            // returns storage_domains objects instead.
            return _storage_domain_staticRepository.Getstorage_domain_staticBystorage_pool_id(storagePoolId);
        }

        public List<storage_domain_static> GetStorageDomainssByStorageTypeAndStoragePoolId(StorageDomainType type, Guid storagePoolId)
        {
            // The repository receives the pool id first and the type as an int second, the reverse
            // of this method's parameters.
            return _storage_domain_staticRepository.Getstorage_domain_staticBystorage_type_and_storage_pool_id(storagePoolId, (int)type);
        }

        /// <summary>
        /// storagePoolId is nullable and is passed on to the repository as it is.
        /// </summary>
        public storage_domains GetStorageDomainsByIdAndStoragePoolId(Guid id, Guid? storagePoolId)
        {
            return _storageDomainsRepository.Getstorage_domains_By_id_and_storage_pool_id(id, storagePoolId);
        }

        public storage_domains GetStorageDomainsByIdWithoutStoragePool(Guid id)
        {
            // Looks up by domain guid alone, with no pool argument.
            return _storageDomainsRepository.Getstorage_domains_By_id(id);
        }

        public List<storage_domains> GetStorageDomainsByStoragePoolId(Guid storagePoolId)
        {
            // Both master-domain methods in this class read from this query.
            return _storageDomainsRepository.Getstorage_domains_By_storagePoolId(storagePoolId);
        }

        public List<storage_domains> GetStorageDomainsBySql(string query)
        {
            // The text goes to the repository unchanged, as with the other BySql methods.
            return _storageDomainsRepository.Getstorage_DomainsBySql(query);
        }

        public List<storage_domains> GetAllFromStorageDomains()
        {
            // Returns every storage_domains row.
            return _storageDomainsRepository.GetAllFromstorage_domains();
        }

        public void ForceRemoveStorageDomain(Guid storageDomainId)
        {
            // Calls the repository's ForceRemove, a separate method from the Remove used by
            // RemoveStorageDomain.
            _storage_domain_staticRepository.ForceRemove(storageDomainId);
        }

        /// <summary>
        /// Returns the Master storage domain which attached to a storage server
        /// </summary>
        public Guid GetMasterStorageDomainByPoolId(Guid storagePoolId)
        {
            // Guid.Empty is returned when no master domain is found, so callers must compare the
            // result with Guid.Empty rather than expect an exception.
            Guid returnValue = Guid.Empty;
            List<storage_domains> storageDomains = GetStorageDomainsByStoragePoolId(storagePoolId);

            // The domain status is not checked here, unlike in IsStoragePoolMasterUp. A master
            // domain in any state is returned.
            foreach (storage_domains storageDomain in storageDomains)
            {
                if (storageDomain.storage_domain_type == StorageDomainType.Master)
                {
                    // The first master in repository order wins, and break skips any later ones.
                    returnValue = storageDomain.id;
                    break;
                }
            }

            return returnValue;
        }

        public List<storage_domains> GetstorageDomainsByImageGroupId(Guid image_group_id, Guid stoagePoolId)
        {
            return _storageDomainsRepository.Getstorage_domains_By_imageGroupId(image_group_id);
        }

        public List<storage_domains> GetStorageDomainsListByStorageDomainId(Guid storageDomainId)
        {
            // Looks up a list of domains by one domain guid.
            return _storageDomainsRepository.GetStorageDomainsList_By_StorageDomainId(storageDomainId);
        }

        public void InsertStorageDomainDynamic(storage_domain_dynamic storageDomainDynamic)
        {
            // Inserts the dynamic domain row as given.
            _storageDomainDynamicRepository.Add(storageDomainDynamic);
        }

        /// <summary>
        /// No need to remove child rows because of use of reference cursor
        /// </summary>
        public void RemoveStorageDomainDynamic(Guid storageDomainId)
        {
            _storageDomainDynamicRepository.Remove(storageDomainId);
        }

        public void UpdateStorageDomainDynamyc(storage_domain_dynamic data)
        {
            // Saves the whole dynamic domain object.
            _storageDomainDynamicRepository.Save(data);
        }

        public storage_domain_dynamic GetStorageDomainDynamicById(Guid storageDomainId)
        {
            // Looks up one dynamic domain row by guid.
            return _storageDomainDynamicRepository.Getstorage_domain_dynamicByid(storageDomainId);
        }

        public void InsertStorageServerConnection(storage_server_connections connection)
        {
            // Inserts the connection object as given.
            _storageServerConnectionsRepository.Add(connection);
        }

        /// <summary>
        /// No need to remove child rows because of use of reference cursor
        /// </summary>
        public void RemoveStorageServerConnection(string id)
        {
            // Connection ids are strings, not guids.
            _storageServerConnectionsRepository.Remove(id);
        }

        public void UpdateStorageServerConnection(storage_server_connections connection)
        {
            // Saves the whole connection object.
            _storageServerConnectionsRepository.Save(connection);
        }

        public storage_server_connections GetStorageServerConnectionById(string storageServerConnectionId)
        {
            // Looks up one connection by its string id.
            return _storageServerConnectionsRepository.Getstorage_server_connectionsByid(storageServerConnectionId);
        }

        public List<storage_server_connections> GetStorageServerConnections()
        {
            // Returns every connection row.
            return _storageServerConnectionsRepository.GetAllFromstorage_server_connections();
        }

        public storage_server_connections GetStorageServerConnectionByIqn(string iqn)
        {
            // Looks up a single connection by iqn.
            return _storageServerConnectionsRepository.Getstorage_server_connectionsByIqn(iqn);
        }

        public List<storage_server_connections> GetStorageServerConnectionsByStoragePoolId(Guid storagePoolId)
        {
            // Two pool lookups by guid. The second asks the repository for NFS connections only.
            return _storageServerConnectionsRepository.Getstorage_server_connectionsByStoragePoolId(storagePoolId);
        }

        public List<storage_server_connections> GetNfsStorageServerConnectionsByStoragePoolId(Guid storagePoolId)
        {
            return _storageServerConnectionsRepository.GetNFSstorage_server_connectionsByStoragePoolId(storagePoolId);
        }

        public List<storage_server_connections> GetStorageServerConnectionsByStorageType(StorageType type)
        {
            // The storage type is sent as its integer value.
            return _storageServerConnectionsRepository.Getstorage_server_connectionsByStorageType((int)type);
        }

        public List<storage_server_connections> GetStorageServerConnectionsByVolumeGroup(string volumeGroupId)
        {
            // Volume group ids are strings.
            return _storageServerConnectionsRepository.Getstorage_server_connectionsByVolumeGroupId(volumeGroupId);
        }

        public List<storage_server_connections> GetStorageServerConnectionByStorage(string storage)
        {
            // Matches on the connection string and returns a list.
            return _storageServerConnectionsRepository.Getstorage_server_connectionsByConnection(storage);
        }

        public List<storage_server_connections> GetStorageServerConnection(storage_server_connections connection)
        {
            // Matches on all six connection fields, password included, so two connections that
            // differ only in credentials are different keys.
            return _storageServerConnectionsRepository.Getstorage_server_connectionsByKey(connection.connection, connection.iqn, connection.password, connection.port, connection.portal, connection.user_name);
        }

        public void AddLUN(LUNs lun)
        {
            // Adds the LUN object as given.
            _LUNSRepository.Add(lun);
        }

        /// <summary>
        /// No need to remove child rows because of use of reference cursor
        /// </summary>
        public void RemoveLun(string LunId)
        {
            // LUN ids are strings.
            _LUNSRepository.Remove(LunId);
        }

        public void UpdateLun(LUNs lun)
        {
            // Saves the whole LUN object.
            _LUNSRepository.Save(lun);
        }

        public LUNs GetLunByLunId(string lunId)
        {
            // Looks up one LUN by its string id.
            return _LUNSRepository.GetLUNByLUNId(lunId);
        }

        public List<LUNs> GetLunsByStorageServerConnection(string storageServerConnectionId)
        {
            // Returns the LUNs for one connection id.
            return _LUNSRepository.GetLUNsBystorage_server_connection(storageServerConnectionId);
        }

        public List<LUNs> GetLunsByVGId(string vgId)
        {
            // Returns the LUNs for one volume group id.
            return _LUNSRepository.GetLUNsByVolumeGroupId(vgId);
        }

        public List<LUNs> GetAllFromLuns()
        {
            // Returns every LUN.
            return _LUNSRepository.GetAllFromLUNs();
        }

        public void AddLunsStorageMap(LUN_storage_server_connection_map map)
        {
            // Adds the LUN-to-connection map as given.
            _lunsStorageServerConnectionMapRepository.Add(map);
        }

        /// <summary>
        /// No need to remove child rows because of use of reference cursor
        /// </summary>
        public void RemoveLunsStorageMap(string map_lun_id, string map_storage_server_connection)
        {
            // Removal needs the LUN id and the connection id, in that order.
            _lunsStorageServerConnectionMapRepository.Remove(map_lun_id, map_storage_server_connection);
        }

        public LUN_storage_server_connection_map GetLunsStorageMapByLunIdAndStorageServerConnection(string lunId, string storageServerConnection)
        {
            // Looks up one map by LUN id and connection.
            return _lunsStorageServerConnectionMapRepository.GetLUN_storage_server_connection_mapByLUN_idAndBystorage_server_connection(lunId, storageServerConnection);
        }

        public List<LUN_storage_server_connection_map> GetLunsStorageMapByLunId(string lunId)
        {
            // Loads the whole map table and filters it in memory. The cost grows with the size of
            // the table, not with the number of matches, and the LUN id comparison is an exact
            // ordinal string match.
            return _lunsStorageServerConnectionMapRepository.GetAllFromLUN_storage_server_connection_map().Where(a => a.LUN_id == lunId).ToList();
        }

        public void AddStoragePoolIsoMap(storage_pool_iso_map map)
        {
            // Adds the pool-to-ISO map as given.
            _storage_pool_iso_mapRepository.Add(map);
        }

        /// <summary>
        /// No need to remove child rows because of use of reference cursor
        /// </summary>
        public void RemoveStoragePoolIsoMap(Guid storagePoolId, Guid isoDomainId)
        {
            // The parameters come in as pool id then ISO domain id; the repository receives the
            // ISO domain id first.
            _storage_pool_iso_mapRepository.Remove(isoDomainId, storagePoolId);
        }

        public void UpdateStoragePoolIsoMap(storage_pool_iso_map storage_pool_iso_map)
        {
            // Saves the whole pool-to-ISO map object.
            _storage_pool_iso_mapRepository.Save(storage_pool_iso_map);
        }

        public List<storage_pool_iso_map> GetStoragePoolIsoMapByStoragePoolId(Guid storagePoolId)
        {
            // Passes Guid.Empty as the storage id, together with the pool id, to the repository
            // query.
            return _storage_pool_iso_mapRepository.Getstorage_pool_iso_mapsByBystorage_pool_id(Guid.Empty, storagePoolId);
        }

        public List<storage_pool_iso_map> GetStoragePoolIsoMapByIsoId(Guid isoId)
        {
            // Returns the maps for one ISO domain guid.
            return _storage_pool_iso_mapRepository.Getstorage_pool_iso_mapsBystorage_id(isoId);
        }

        public storage_pool_iso_map GetStoragePoolIsoMapByIsoIdAndStoragePoolId(Guid isoId, Guid storagePoolId)
        {
            // Passes the ISO id then the pool id, in parameter order.
            return _storage_pool_iso_mapRepository.Getstorage_pool_iso_mapBystorage_idAndBystorage_pool_id(isoId,storagePoolId);
        }

        #region Event Notification

        public List<event_map> GetAllFromevent_map()
        {
            // Returns every event map row.
            return _eventMapRepository.GetAllFromevent_map();
        }

        public List<event_notification_methods> GetAllFromevent_notification_methods()
        {
            return _eventNotificationMethodsRepository.GetAllFromevent_notification_methods();
        }

        public List<event_notification_methods> GetEventNotificationMethodsById(int method_id)
        {
            // Returns a list even though it looks up by one integer method id.
            return _eventNotificationMethodsRepository.Getevent_notification_methodsBymethod_id(method_id);
        }

        public List<event_notification_methods> GetEventNotificationMethodsByType(string method_type)
        {
            // Looks up by method type string.
            return _eventNotificationMethodsRepository.Getevent_notification_methodsBymethod_type(method_type);
        }

        public List<event_audit_log_subscriber> GetAllFromevent_audit_log_subscriber()
        {
            // Returns every audit log subscriber row.
            return _eventAuditLogSubscriberRepository.GetAllFromevent_audit_log_subscriber();
        }

        public List<event_subscriber> GetAllFromevent_subscriber()
        {
            // Returns every event subscriber row.
            return _eventSubscriberRepository.GetAllFromevent_subscriber();
        }

        public List<event_subscriber> Getevent_subscribersBySubscriberId(Guid subscriberId)
        {
            // Returns every subscription of one subscriber guid.
            return _eventSubscriberRepository.Getevent_subscribersBySubscriberId(subscriberId);
        }

        public void AddEventSubscriber(event_subscriber event_subscriber)
        {
            // Adds the subscriber object as given.
            _eventSubscriberRepository.Add(event_subscriber);
        }

        /// <summary>
        /// No need to remove child rows because of use of reference cursor
        /// </summary>
        public void RemoveEventSubscriber(event_subscriber event_subscriber)
        {
            // Four fields of the subscriber select the row: the event name, method id, subscriber
            // id and tag name.
            _eventSubscriberRepository.Remove(event_subscriber.event_up_name, event_subscriber.method_id, event_subscriber.subscriber_id, event_subscriber.tag_name);
        }

        public void UpdateEventSubscriber(event_subscriber event_subscriber)
        {
            // Saves the whole subscriber object.
            _eventSubscriberRepository.Save(event_subscriber);
        }

        public void AddEventNotificationHistory(event_notification_hist event_notification_hist)
        {
            // Appends one notification history row.
            _eventNotificationHistRepository.Add(event_notification_hist);
        }

        public List<event_map> GetEventMapByName(string event_up_name)
        {
            // Returns the map rows for one event name.
            return _eventMapRepository.Getevent_mapByevent_name(event_up_name);
        }

        /// <summary>
        /// Comes from VdcEventNotificationUtils, not from the database.
        /// </summary>
        public IDictionary<EventNotificationEntity, HashSet<AuditLogType>> GetNotificationEvents()
        {
            return VdcEventNotificationUtils.GetNotificationEvents();
        }

        public IDictionary<EventNotificationEntity, HashSet<AuditLogType>> GetNotificationEventsByType(EventNotificationEntity entity)
        {
            // Also served by VdcEventNotificationUtils, filtered to one entity, with no database
            // call.
            return VdcEventNotificationUtils.GetNotificationEventsByType(entity);
        }

        #endregion

        public void AddLicenseUsage(license_usage license_usage)
        {
            // Inserts one license usage row. It is the only license method in this class.
            _license_usageRepository.Add(license_usage);
        }

        #region DbAsyncTasks

        /// <summary>
        /// Only for diagnostics. When action_parameters is null it logs every frame of the current
        /// call stack as an error, and it never changes the task or throws.
        /// </summary>
        private void  TraceNullParameters(async_tasks task)
        {
            // This is a trace to see why action_parameters is null sometimes
            if (task.action_parameters == null)
            {
                // The message starts with a fixed header line, and one tab-indented line is added
                // for each frame.
                StringBuilder sb = new StringBuilder("Null action_parameters:\n");
                // Passing true asks for file and line information as well; only the method of each
                // frame is written.
                StackTrace stack = new StackTrace(true);
                // Frame 0 is TraceNullParameters itself and frame 1 is UpdateAsyncTask, so the
                // caller of interest shows up from frame 2 on.
                for (int i = 0; i < stack.FrameCount; ++i)
                {
                    StackFrame frame = stack.GetFrame(i);
                    // Only the method of each frame is formatted; file and line numbers are not
                    // written even when available.
                    sb.AppendFormat("\tMethod: {0}\n", frame.GetMethod());
                }
                // Logged at error level as one multi-line message.
                QLogger.Instance.Error(sb.ToString());
            }     
        }

        public void AddAsyncTask (async_tasks task)
        {
            // Inserts the task as given, with no null-parameter trace.
            _asyncTasksRepository.Add(task);
        }

        public void RemoveAsyncTask (Guid taskId)
        {
            // Removes a task by guid.
            _asyncTasksRepository.Remove(taskId);
        }

        /// <summary>
        /// The null check runs before the save, so the stack trace is logged even if the save then
        /// fails. AddAsyncTask does not run this check.
        /// </summary>
        public void UpdateAsyncTask (async_tasks task)
        {
            TraceNullParameters(task);
            // Runs whether or not a trace was logged. The trace never stops the save.
            UpdateAsyncTaskInternal(task);           
        }

        private  void UpdateAsyncTaskInternal(async_tasks task)
        {
            // Reached only from UpdateAsyncTask, after the trace check.
            _asyncTasksRepository.Save(task);
        }

        public async_tasks GetAsyncTaskById (Guid taskId)
        {
            // Looks up one task by guid.
            return _asyncTasksRepository.Getasync_tasksBytask_id(taskId);
        }

        public List<async_tasks> GetAllFromAsyncTasks ()
        {
            // Returns every task row.
            return _asyncTasksRepository.GetAllFromasync_tasks();
        }


        #endregion


        public List<vds_spm_id_map> GetAllvds_spm_id_map()
        {
            // Returns every host-to-SPM-id row.
            return _vds_spm_id_mapRepository.GetAllFromvds_spm_id_map();
        }

        public List<vds_spm_id_map> Getvds_spm_id_mapByStoragePoolId(Guid storagePoolId)
        {
            // Returns the rows for one pool guid.
            return _vds_spm_id_mapRepository.Getvds_spm_id_mapBystorage_pool_id(storagePoolId);
        }

        public vds_spm_id_map Getvds_spm_id_mapByStoragePoolIdandVdsSPMId(Guid storagePoolId, int VdsSPMId)
        { 
            // Looks up one row by pool guid and integer SPM id.
            return _vds_spm_id_mapRepository.Getvds_spm_id_mapBystorage_pool_idAndByvds_spm_id(storagePoolId, VdsSPMId);
        }

        public vds_spm_id_map Getvds_spm_id_mapByVdsId(int vdsId)
        {
            // Looks up one row by integer host id.
            return _vds_spm_id_mapRepository.Getvds_spm_id_mapByvds_id(vdsId);
        }

        public void Addvds_spm_id_map(vds_spm_id_map vds_spm_id_map)
        {
            // Adds the map object as given.
            _vds_spm_id_mapRepository.Add(vds_spm_id_map);
        }

        public void Removevds_spm_id_map(int vdsId)
        {
            // Removal takes only the host id; no pool id is passed.
            _vds_spm_id_mapRepository.Remove(vdsId);
        }

        public List<vds_tools_version_map> GetAllVdsToolsVersionMap()
        {
            // Returns every tools version map row.
            return _vds_tools_version_mapRepository.GetAllFromvds_tools_version_map();
        }

        public List<vds_tools_version_map> GetVdsToolsVersionMapByStorageDomainId(Guid storageDomainId)
        {
            // Returns the rows for one storage domain guid.
            return _vds_tools_version_mapRepository.Getvds_tools_version_mapBystorage_domain_id(storageDomainId);
        }

        /// <summary>
        /// The first argument is passed where the repository takes the storage domain id.
        /// </summary>
        public vds_tools_version_map GetVdsToolsVersionMapByStorageDomainIdAndByToolsVersionAndByClusterVersion(Guid storagePoolId, int toolsVersion, Version clusterVersion)
        {
            return _vds_tools_version_mapRepository.Getvds_tools_version_mapBystorage_domain_idAndBytools_versionAndBycluster_version(storagePoolId, toolsVersion, clusterVersion);
        }

        public void AddVdsToolsVersionMap(vds_tools_version_map vds_tools_version_map)
        {
            // Adds the map object as given.
            _vds_tools_version_mapRepository.Add(vds_tools_version_map);
        }

        public void RemoveVdsToolsVersionMap(Guid storagePoolId, int toolsVersion, Version clusterVersion)
        {
            // The first argument, named storagePoolId, goes where the repository's Get method
            // above takes the storage domain id; the tools version and cluster version follow.
            _vds_tools_version_mapRepository.Remove(storagePoolId, toolsVersion, clusterVersion);
        }

        // required by reporting
        public int GetSystemStatisticsValue(string entity, string status)
        {
            // Returns the integer from the repository unchanged for the given entity and status
            // strings.
            return _systemStatisticsRepository.GetSystemStatistics(entity, status);
        }

        public void AddTagsVmPoolMap(tags_vm_pool_map map)
        {
            // Adds the tag-to-pool map as given.
            _tagsVmPoolMapRepository.Add(map);
        }

        public void RemoveTagsVmPoolMap(int tagId, int vmPoolId)
        {
            // Removal needs the tag id and the pool id, in that order.
            _tagsVmPoolMapRepository.Remove(tagId, vmPoolId);
        }

        public void UpdateTagsVmPoolMap(tags_vm_pool_map map)
        {
            // Saves the whole tag-to-pool map object.
            _tagsVmPoolMapRepository.Save(map);
        }

        public tags_vm_pool_map GetTagsVmPoolMapByTagIdAndVmPoolId(int tagId, int vmPoolId)
        {
            // Looks up one row by tag id and pool id.
            return _tagsVmPoolMapRepository.Gettags_vm_pool_mapBytag_idAndByvm_pool_id(tagId, vmPoolId);
        }

        public List<tags_vm_pool_map> GetTagsVmPoolMapByAdElementId(Guid adElementId)
        {
            // Returns the pool tag rows for one AD element guid.
            return _tagsVmPoolMapRepository.GetVmPoolTagsByAdElementId(adElementId);
        }

        public List<tags_vm_pool_map> GetVmPoolTagsByVmPoolIdAndAdElementId(int vmPoolId, Guid adElementId)
        {
            // The parameters come in as pool id then element id, but the repository receives the
            // element id first.
            return _tagsVmPoolMapRepository.GetVmPoolTagsByVmPoolIdAndAdElementId(adElementId, vmPoolId);
        }

        public List<tags_vm_pool_map> GetVmPoolTagsByVmPoolIdAndDefaultTag(int vmPoolId)
        {
            // Returns the default-tag rows for one integer pool id.
            return _tagsVmPoolMapRepository.GetVmPoolTagsByVmPoolIdAndDefaultTag(vmPoolId);
        }

        public List<image_group_storage_domain_map> GetAllFromimage_group_storage_domain_map()
        {
            // Returns every image group to storage domain row.
            return _image_group_storage_domain_mapRepository.GetAllFromimage_group_storage_domain_map();
        }

        public List<image_group_storage_domain_map> Getimage_group_storage_domain_mapByimage_group_id(Guid image_group_id)
        {
            // Two list lookups: one by image group guid, and one below by storage domain guid.
            return _image_group_storage_domain_mapRepository.Getimage_group_storage_domain_mapByimage_group_id(image_group_id);
        }

        public List<image_group_storage_domain_map> Getimage_group_storage_domain_mapBystorage_domain_id(Guid storage_domain_id)
        {
            return _image_group_storage_domain_mapRepository.Getimage_group_storage_domain_mapBystorage_domain_id(storage_domain_id);
        }

        public image_group_storage_domain_map Getimage_group_storage_domain_mapByImageGroupAndStorageDomain(image_group_storage_domain_map image_group_storage_domain_map)
        {
            // The whole map object is the lookup key. The facade does not pick out which of its
            // fields are used.
            return _image_group_storage_domain_mapRepository.Getimage_group_storage_domain_mapByImageGroupAndStorageDomain(image_group_storage_domain_map);
        }

        public void Addimage_group_storage_domain_map(image_group_storage_domain_map image_group_storage_domain_map)
        {
            // Adds the map object as given.
            _image_group_storage_domain_mapRepository.Add(image_group_storage_domain_map);
        }

        public void Removeimage_group_storage_domain_map(image_group_storage_domain_map image_group_storage_domain_map)
        {
            // Removal also takes the whole map object rather than separate ids.
            _image_group_storage_domain_mapRepository.Remove(image_group_storage_domain_map);
        }

        public List<action_version_map> GetAllaction_version_map()
        {
            // Returns every action version row.
            return _action_version_mapRepository.GetAllFromaction_version_map();
        }

        public action_version_map Getaction_version_mapByaction_type(VdcActionType action_type)
        {
            // The action enum is cast to int for the lookup.
            return _action_version_mapRepository.Getaction_version_mapByaction_type((int)action_type);
        }

        public void Addaction_version_map(action_version_map action_version_map)
        {
            // Adds the map object as given.
            _action_version_mapRepository.Add(action_version_map);
        }

        public void Removeaction_version_map(VdcActionType action_type)
        {
            // Removal is keyed by the action type alone, cast to int.
            _action_version_mapRepository.Remove((int)action_type);
        }
    }
}
