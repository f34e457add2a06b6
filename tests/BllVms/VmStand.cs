/*
 * Builds the environment the VM tests share and removes part of it again. The constructor seeds
 * the MAC pool option if it is empty and starts a host agent process. It then adds a data centre,
 * a cluster, a host that it approves and waits to see Up, and two NFS domains, all through the
 * backend. Every action goes through Run, which stamps the shared session id; each step asserts
 * success, so a failed build stops at the step that broke. Dispose removes the host's rows, stops
 * the agent, restores the MAC option and closes the session.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Tests.BllHosts;
using VdcBLL;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcDAL.DbBroker.Generic;
using VdcUtils;
using Xunit;

namespace Tests.BllVms
{
    /// <summary>
    /// The stand the VM jobs rest on, built through Backend.RunAction as an administrator builds it: a
    /// data centre and cluster, a host (the host agent stand-in) approved and Up, an NFS data domain
    /// and an NFS ISO domain attached and Active. Removed at the end as far as the rules let.
    /// </summary>
    public class VmStand : IDisposable
    {
        public VmStand()
        {
            // The session comes first because Run reads its id for every action, and Dispose
            // closes it last.
            Session = new BackendSession();
            // the administrator's MAC pool for the VMs' NICs (empty as installed), taken in as at a start
            _macOption = DbFacade.Instance.GetVdcOptionByName(ConfigValues.MacPoolRanges.ToString(), "general");
            // The value as read is kept so Dispose can write it back, whether or not it is changed
            // below.
            _macRanges = _macOption.option_value;
            if (string.IsNullOrEmpty(_macRanges))
            {
                // Only an empty option is filled; an administrator's existing ranges are used as
                // they are.
                _macOption.option_value = "00:1a:4a:16:84:00-00:1a:4a:16:87:ff";
                DbFacade.Instance.UpdateVdcOption(_macOption);
                // The config utilities are replaced and the pool manager is initialized only after
                // the write, so the pool is built from the value just stored.
                Config.ConfigUtils = new DBConfigUtils();
                MacPoolManager.Instance.initialize();
            }
            // The agent must be started before Build, because the host added there is given the
            // agent's port.
            Agent = new HostAgentProcess(HostTests.AddVdsGroupCommandDefaultNetwork);
            try
            {
                // A constructor that throws leaves no object for the fixture to dispose, so
                // whatever was built is torn down here before the exception is rethrown.
                Build();
            }
            catch
            {
                Dispose();
                throw;
            }
        }

        private void Build()
        {
            DataCentre = DataCentreAndClusterTests.AddDataCentre(Session);
            // The cluster is created in the data centre just added, so that the data centre exists
            // before the cluster refers to it.
            VdcReturnValueBase cluster = Run(VdcActionType.AddVdsGroup, new VdsGroupOperationParameters(DataCentreAndClusterTests.NewCluster(DataCentre)));
            Assert.True(cluster.Succeeded, HostTests.Why(cluster));
            // The action returns the new cluster's id boxed as an int; the cast throws if it is
            // not one.
            Cluster = (int)cluster.ActionReturnValue;
            VdsStatic host = new VdsStatic { vds_name = BackendSession.Name("host"), host_name = "127.0.0.1", ManagmentIp = "", port = Agent.Port, vds_group_id = Cluster, vds_type = VDSType.oVirtNode };
            // The host is added with AddPending set and approved in the next step; the wait for Up
            // comes only after approval.
            VdcReturnValueBase added = Run(VdcActionType.AddVds, new AddVdsActionParameters(host, null, null) { AddPending = true });
            Assert.True(added.Succeeded, HostTests.Why(added));
            // The id is read back from the object passed to AddVds, not from the action's return
            // value.
            Host = host.vds_id;
            VdcReturnValueBase approved = Run(VdcActionType.ApproveVds, new ApproveVdsParameters(Host));
            Assert.True(approved.Succeeded, HostTests.Why(approved));
            Assert.Equal(VDSStatus.Up, HostAgentProcess.WaitFor(Host, VDSStatus.Up));

            DataDomain = AddNfsDomain("data", StorageDomainType.Data);
            // The data domain is only attached here; unlike the ISO domain below, no separate
            // activation is run for it.
            VdcReturnValueBase attached = Run(VdcActionType.AttachStorageDomainToPool, new StorageDomainPoolParametersBase(DataDomain, DataCentre));
            Assert.True(attached.Succeeded, HostTests.Why(attached));
            IsoDomain = AddNfsDomain("iso", StorageDomainType.ISO);
            Attach(IsoDomain);
        }

        public BackendSession Session { get; private set; }
        public HostAgentProcess Agent { get; private set; }
        public Guid DataCentre { get; private set; }
        public int Cluster { get; private set; }
        public int Host { get; private set; }
        public Guid DataDomain { get; private set; }
        public Guid IsoDomain { get; set; }

        public VdcReturnValueBase Run(VdcActionType type, VdcActionParametersBase parameters)
        {
            // The caller's parameters object is changed in place, so any parameters passed in
            // carry this session's id afterwards.
            parameters.SessionId = Session.SessionId;
            return Backend.Instance.RunAction(type, parameters);
        }

        public object Query(VdcQueryType type, VdcQueryParametersBase parameters)
        {
            // Unlike Run, it sets no session id; a failed query fails the test with its exception
            // text, and callers cast the untyped result.
            VdcQueryReturnValue r = Backend.Instance.RunQuery(type, parameters);
            Assert.True(r.Succeeded, type + ": " + r.ExceptionString);
            return r.ReturnValue;
        }

        /// <summary>A connection to a path of the stand-in's NFS server, then a domain on it.</summary>
        public Guid AddNfsDomain(string kind, StorageDomainType type)
        {
            storage_server_connections connection = new storage_server_connections { connection = "127.0.0.1:/exports/" + BackendSession.Name(kind), storage_type = StorageType.NFS };
            // The connection is added through the stand's host, and its id comes back as a string.
            VdcReturnValueBase connected = Run(VdcActionType.AddStorageServerConnection, new StorageServerConnectionParametersBase(connection, Host));
            Assert.True(connected.Succeeded, HostTests.Why(connected));
            // The domain's storage field is the connection id returned above, which ties the
            // domain to that export path.
            storage_domain_static domain = new storage_domain_static { storage = (string)connected.ActionReturnValue, storage_domain_type = type, storage_type = StorageType.NFS, storage_name = BackendSession.Name(kind) };
            VdcReturnValueBase added = Run(VdcActionType.AddNFSStorageDomain, new StorageDomainManagementParameter(domain) { VdsId = Host });
            Assert.True(added.Succeeded, HostTests.Why(added));
            return (Guid)added.ActionReturnValue;
        }

        /// <summary>Attaches a domain to the data centre and activates it.</summary>
        public void Attach(Guid domain)
        {
            VdcReturnValueBase attached = Run(VdcActionType.AttachStorageDomainToPool, new StorageDomainPoolParametersBase(domain, DataCentre));
            Assert.True(attached.Succeeded, HostTests.Why(attached));
            // Activation must follow attachment: the domain must belong to the data centre before
            // it can be activated there.
            VdcReturnValueBase active = Run(VdcActionType.ActivateStorageDomain, new StorageDomainPoolParametersBase(domain, DataCentre));
            Assert.True(active.Succeeded, HostTests.Why(active));
        }

        public static VmStatic NewVm(string name, int cluster)
        {
            // One socket with one CPU and 256 MB keeps each VM small; the caller picks the
            // cluster.
            return new VmStatic { vm_name = name, description = "test", vds_group_id = cluster, vmt_guid = Guid.Empty, mem_size_mb = 256, num_of_sockets = 1, cpu_per_socket = 1, num_of_monitors = 1, os = VmOsType.OtherLinux, vm_type = VmType.Server };
        }

        public static DiskImageBase NewDisk(long gigabytes)
        {
            // The size is in bytes, computed in long arithmetic: 1 gives 1,073,741,824 and 2 gives
            // 2,147,483,648, which would overflow an int.
            return new DiskImageBase { size = gigabytes * 1024L * 1024 * 1024, volume_type = VolumeType.Sparse, volume_format = VolumeFormat.COW, disk_type = DiskType.Data, disk_interface = DiskInterface.IDE, propagate_errors = PropagateErrors.Off };
        }

        /// <summary>A VM with two disks (made by async tasks on the host) and two NICs on the default network.</summary>
        public Guid AddVm(string name)
        {
            // from the Blank template with no disk of its own, then the two disks one by one
            VmStatic vm = NewVm(name, Cluster);
            // No disks are passed here; the data domain id is still given to the action.
            VdcReturnValueBase added = Run(VdcActionType.AddVmFromScratch, new AddVmFromScratchParameters(vm, null, DataDomain));
            Assert.True(added.Succeeded, HostTests.Why(added));
            Guid id = vm.vm_guid;
            // Disks of 1 and 2 GB are added one at a time, and the loop waits for Down after each
            // one, because each disk's task leaves the VM out of Down until it ends.
            for (int i = 0; i < 2; i++)
            {
                DiskImageBase disk = NewDisk(1 + i);
                // Only the first disk is bootable; a second bootable disk is refused.
                disk.boot = i == 0;
                VdcReturnValueBase d = Run(VdcActionType.AddDiskToVm, new AddDiskToVmParameters(id, disk) { StorageDomainId = DataDomain });
                Assert.True(d.Succeeded, HostTests.Why(d));
                Assert.Equal(VMStatus.Down, WaitFor(id, VMStatus.Down));
            }
            for (int i = 0; i < 2; i++)
            {
                // The NICs are named nic1 and nic2 and both sit on the cluster's default network.
                Interface nic = new Interface { name = "nic" + (i + 1), network_name = HostTests.AddVdsGroupCommandDefaultNetwork, type = 3 };
                VdcReturnValueBase n = Run(VdcActionType.AddVmInterface, new AddVmInterfaceParameters(id, nic));
                Assert.True(n.Succeeded, HostTests.Why(n));
            }
            return id;
        }

        /// <summary>Waits (up to a minute) until the VM is in the status (monitoring, or the end of its tasks).</summary>
        public static VMStatus WaitFor(Guid vm, VMStatus status)
        {
            VMStatus now = VMStatus.Unassigned;
            // 120 polls 500 ms apart give the one-minute limit.
            for (int i = 0; i < 120; i++)
            {
                now = DbFacade.Instance.GetVmDynamicById(vm).status;
                if (now == status)
                {
                    break;
                }
                Thread.Sleep(500);
            }
            // The last status read is returned, so a caller's Assert.Equal shows the status
            // actually reached on a timeout.
            return now;
        }

        public StorageDomainStatus? DomainStatus(Guid domain)
        {
            storage_pool_iso_map map = DbFacade.Instance.GetStoragePoolIsoMapByIsoIdAndStoragePoolId(domain, DataCentre);
            // The result is null when the domain has no map row for this data centre, for example
            // when it is not attached.
            return map == null ? (StorageDomainStatus?)null : map.status;
        }

        /// <summary>The host's monitoring stopped and its rows gone.</summary>
        public static void RemoveHost(int host)
        {
            // Monitoring is stopped before the rows go; the static row is removed last, after the
            // statistics and dynamic rows.
            Backend.Instance.ResourceManager.RunVdsCommand(global::VdcCommon.VDSCommands.VDSCommandType.RemoveVds, new global::VdcCommon.VDSCommands.RemoveVdsVDSCommandParameters(host));
            DbFacade.Instance.RemoveVdsStatistics(host);
            DbFacade.Instance.RemoveVdsDynamic(host);
            DbFacade.Instance.RemoveVdsStatic(host);
        }

        private readonly VdcOption _macOption;
        private readonly string _macRanges;

        public void Dispose()
        {
            // the host goes (its VMs are down): no later backend monitors a host whose agent is gone
            try
            {
                // Host is 0 if Build failed before the host was added, and the row may already be
                // gone.
                if (Host != 0 && DbFacade.Instance.GetVdsStaticById(Host) != null)
                {
                    RemoveHost(Host);
                }
            }
            catch (Exception)
            {
            }
            // Errors in removing the host are swallowed above, so the agent, the MAC option and
            // the session are still dealt with here.
            Agent.Dispose();
            // The option is written back to the value read at start, even when that value was
            // empty.
            _macOption.option_value = _macRanges;
            DbFacade.Instance.UpdateVdcOption(_macOption);
            Session.Dispose();
        }
    }

    /// <summary>
    /// Every test class marked with this collection name shares one VmStand instance, and those
    /// classes do not run in parallel with each other.
    /// </summary>
    [CollectionDefinition("BllVms")]
    public class BllVmsCollection : ICollectionFixture<VmStand>
    {
    }
}
