using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Tests.BllHosts;
using VdcCommon.VdcAction;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcFrontend;
using Xunit;

namespace Tests.UICommon
{
    /// <summary>
    /// The Up data centre the main dialogs (new VM, template, pool, storage) need, built inside the
    /// local-mode domain through the frontend and the backend it runs there, as an administrator
    /// builds it (and as tests/BllVms/VmStand.cs does): a data centre and cluster, a host (the host
    /// agent stand-in on a free port) approved and Up as SPM, an NFS data domain attached (the master:
    /// the data centre goes Up) and an NFS ISO domain attached and Active. Built once per domain when a
    /// dialog test first asks for it; taken down by LocalFrontendSession's Stop.
    /// </summary>
    internal sealed class UpDataCentre
    {
        private static UpDataCentre _instance;
        private static string _failure;

        public static UpDataCentre Get()
        {
            Assert.True(_failure == null, "the stand could not be built: " + _failure);
            if (_instance == null)
            {
                var stand = new UpDataCentre();
                try
                {
                    stand.Build();
                    _instance = stand;
                }
                catch (Exception ex)
                {
                    _failure = ex.ToString();
                    stand.Remove();
                    throw;
                }
            }
            return _instance;
        }

        public static void Release()
        {
            if (_instance != null)
            {
                _instance.Remove();
                _instance = null;
            }
        }

        private HostAgentProcess _agent;
        private string _dataConnection;
        private string _isoConnection;

        public storage_pool DataCentre { get; private set; }
        public VDSGroup Cluster { get; private set; }
        public int Host { get; private set; }
        public Guid DataDomain { get; private set; }
        public Guid IsoDomain { get; private set; }

        private void Build()
        {
            DataCentre = new storage_pool { name = LocalFrontendSession.Name("uidc"), storage_pool_type = StorageType.NFS, compatibility_version = new Version(2, 2) };
            DataCentre.id = (Guid)Run(VdcActionType.AddEmptyStoragePool, new StoragePoolManagementParameter(DataCentre)).ActionReturnValue;
            Cluster = new VDSGroup { name = LocalFrontendSession.Name("uicl"), description = "ui", cpu_name = "intel-qemu64", compatibility_version = new Version(2, 2), storage_pool_id = DataCentre.id, high_utilization = 75, max_vds_memory_over_commit = 100 };
            Cluster.ID = (int)Run(VdcActionType.AddVdsGroup, new VdsGroupOperationParameters(Cluster)).ActionReturnValue;

            _agent = new HostAgentProcess("telvatix");
            // 127.0.0.1 written short (the broker's URL reaches 127.0.0.1): host names are unique,
            // and another run's host may hold the name 127.0.0.1 in the shared database
            VdsStatic host = new VdsStatic { vds_name = LocalFrontendSession.Name("uihost"), host_name = "127.1", ManagmentIp = "", port = _agent.Port, vds_group_id = Cluster.ID, vds_type = VDSType.oVirtNode };
            Run(VdcActionType.AddVds, new AddVdsActionParameters(host, null, null) { AddPending = true });
            Host = host.vds_id;
            Run(VdcActionType.ApproveVds, new ApproveVdsParameters(Host));
            Assert.Equal(VDSStatus.Up, HostAgentProcess.WaitFor(Host, VDSStatus.Up));

            DataDomain = AddNfsDomain(StorageDomainType.Data, out _dataConnection);
            Run(VdcActionType.AttachStorageDomainToPool, new StorageDomainPoolParametersBase(DataDomain, DataCentre.id));
            IsoDomain = AddNfsDomain(StorageDomainType.ISO, out _isoConnection);
            Run(VdcActionType.AttachStorageDomainToPool, new StorageDomainPoolParametersBase(IsoDomain, DataCentre.id));
            Run(VdcActionType.ActivateStorageDomain, new StorageDomainPoolParametersBase(IsoDomain, DataCentre.id));
            Assert.Equal(StoragePoolStatus.Up, DbFacade.Instance.GetStoragePoolById(DataCentre.id).status);
        }

        /// <summary>A path of the stand-in's NFS server, then a domain on it (as the new domain dialog does).</summary>
        private Guid AddNfsDomain(StorageDomainType type, out string connectionId)
        {
            storage_server_connections connection = new storage_server_connections { connection = "127.0.0.1:/exports/" + LocalFrontendSession.Name("ui"), storage_type = StorageType.NFS };
            connectionId = (string)Run(VdcActionType.AddStorageServerConnection, new StorageServerConnectionParametersBase(connection, Host)).ActionReturnValue;
            storage_domain_static domain = new storage_domain_static { storage = connectionId, storage_domain_type = type, storage_type = StorageType.NFS, storage_name = LocalFrontendSession.Name("uisd") };
            return (Guid)Run(VdcActionType.AddNFSStorageDomain, new StorageDomainManagementParameter(domain) { VdsId = Host }).ActionReturnValue;
        }

        /// <summary>Runs an action through the frontend; a refusal or failure fails the caller.</summary>
        public static VdcReturnValueBase Run(VdcActionType type, VdcActionParametersBase parameters)
        {
            VdcReturnValueBase r = Frontend.RunAction(type, parameters);
            Assert.True(r != null && r.Succeeded, type + ": " + (r == null ? "no answer" : string.Join(",", r.CanDoActionMessages) + " " + (r.Fault != null ? r.Fault.Message : "")) + "; " + string.Join("; ", LocalFrontendSession.Reported));
            return r;
        }

        /// <summary>A VM (from the blank template) with one disk on the data domain, Down once its disk is made.</summary>
        public Guid AddVmWithDisk(string name)
        {
            VmStatic vm = new VmStatic { vm_name = name, description = "ui", vds_group_id = Cluster.ID, vmt_guid = Guid.Empty, mem_size_mb = 256, num_of_sockets = 1, cpu_per_socket = 1, num_of_monitors = 1, os = VmOsType.OtherLinux, vm_type = VmType.Server };
            Guid id = (Guid)Run(VdcActionType.AddVmFromScratch, new AddVmFromScratchParameters(vm, new List<DiskImageBase>(), DataDomain)).ActionReturnValue;
            DiskImageBase disk = new DiskImageBase { size = 1024L * 1024 * 1024, volume_type = VolumeType.Sparse, volume_format = VolumeFormat.COW, disk_type = DiskType.System, disk_interface = DiskInterface.IDE, propagate_errors = PropagateErrors.Off, boot = true };
            Run(VdcActionType.AddDiskToVm, new AddDiskToVmParameters(id, disk) { StorageDomainId = DataDomain });
            Assert.True(WaitUntil(() => DbFacade.Instance.GetVmDynamicById(id).status == VMStatus.Down), "the VM's disk was not made");
            return id;
        }

        /// <summary>A template of the VM, OK once its disks are copied.</summary>
        public Guid AddTemplate(Guid vm, string name)
        {
            Run(VdcActionType.AddVmTemplate, new AddVmTemplateParameters(DbFacade.Instance.GetVmStaticById(vm), name, "ui"));
            return WaitForTemplate(name);
        }

        /// <summary>Waits until the template of that name is OK (its disks copied); its id.</summary>
        public static Guid WaitForTemplate(string name)
        {
            VmTemplate template = null;
            Assert.True(WaitUntil(() => (template = DbFacade.Instance.getAllFromVmTemplates().FirstOrDefault(t => t.name == name)) != null && template.status == VmTemplateStatus.OK), "template " + name + " is not OK");
            return template.vmt_guid;
        }

        /// <summary>
        /// Removes a VM through the backend, asking again while it is refused (its disks still being
        /// made, the SPM being chosen) and waiting for its disks' tasks; else its rows.
        /// </summary>
        public static void RemoveVm(Guid vm)
        {
            RemoveThroughBackend(() => Frontend.RunAction(VdcActionType.RemoveVm, new RemoveVmParameters(vm, true)), () => DbFacade.Instance.GetVmStaticById(vm) == null);
            Try(() => DbFacade.Instance.RemoveVM(vm));
        }

        /// <summary>Removes a template as RemoveVm removes a VM.</summary>
        public static void RemoveTemplate(Guid template)
        {
            RemoveThroughBackend(() => Frontend.RunAction(VdcActionType.RemoveVmTemplate, new VmTemplateParametersBase(template)), () => DbFacade.Instance.getVmTemplateByVmtGuid(template) == null);
            Try(() => DbFacade.Instance.removeVmTemplate(template));
        }

        private static void RemoveThroughBackend(Func<VdcReturnValueBase> remove, Func<bool> gone)
        {
            for (int i = 0; i < 12 && !gone(); i++)
            {
                VdcReturnValueBase r = null;
                Try(() => r = remove());
                for (int j = 0; j < 20 && !gone() && r != null && r.CanDoAction; j++)
                {
                    Thread.Sleep(500);
                }
                if (!gone())
                {
                    Thread.Sleep(5000);
                }
            }
        }

        /// <summary>
        /// Waits (up to a minute) until the condition holds (the end of an action's tasks on the host).
        /// </summary>
        public static bool WaitUntil(Func<bool> condition)
        {
            for (int i = 0; i < 120; i++)
            {
                if (condition())
                {
                    return true;
                }
                Thread.Sleep(500);
            }
            return false;
        }

        /// <summary>
        /// The host goes first (as VmStand removes it: no backend monitors a host whose agent is
        /// gone), then the rows of the domains, cluster and data centre.
        /// </summary>
        private void Remove()
        {
            Try(() =>
            {
                if (Host != 0 && DbFacade.Instance.GetVdsStaticById(Host) != null)
                {
                    foreach (Interface nic in DbFacade.Instance.getInterfacesByVdsId(Host))
                    {
                        DbFacade.Instance.RemoveVdsInterfaceById(nic.id);
                    }
                    DbFacade.Instance.Removevds_spm_id_map(Host);
                    global::VdcBLL.Backend.Instance.ResourceManager.RunVdsCommand(global::VdcCommon.VDSCommands.VDSCommandType.RemoveVds, new global::VdcCommon.VDSCommands.RemoveVdsVDSCommandParameters(Host));
                    DbFacade.Instance.RemoveVdsStatistics(Host);
                    DbFacade.Instance.RemoveVdsDynamic(Host);
                    DbFacade.Instance.RemoveVdsStatic(Host);
                }
            });
            if (_agent != null)
            {
                _agent.Dispose();
            }
            foreach (Guid domain in new[] { IsoDomain, DataDomain })
            {
                if (domain != Guid.Empty)
                {
                    Try(() => DbFacade.Instance.RemoveStoragePoolIsoMap(DataCentre.id, domain));
                    Try(() => DbFacade.Instance.RemoveStorageDomain(domain));
                    Try(() => DbFacade.Instance.RemoveStorageDomainDynamic(domain));
                }
            }
            foreach (string connection in new[] { _isoConnection, _dataConnection })
            {
                if (connection != null)
                {
                    Try(() => DbFacade.Instance.RemoveStorageServerConnection(connection));
                }
            }
            List<network> networks = DataCentre != null && DataCentre.id != Guid.Empty ? DbFacade.Instance.GetNetworksByStoragePoolId(DataCentre.id) : new List<network>();
            if (Cluster != null && Cluster.ID != 0)
            {
                networks.ForEach(n => Try(() => DbFacade.Instance.DetachNetworkToCluster(Cluster.ID, n.id)));
                Try(() => DbFacade.Instance.RemoveVDSGroups(Cluster.ID));
            }
            networks.ForEach(n => Try(() => DbFacade.Instance.removeNetwork(n.id)));
            if (DataCentre != null && DataCentre.id != Guid.Empty)
            {
                Try(() => DbFacade.Instance.RemoveStoragePool(DataCentre.id));
            }
        }

        private static void Try(Action step)
        {
            try
            {
                step();
            }
            catch (Exception)
            {
            }
        }
    }
}
