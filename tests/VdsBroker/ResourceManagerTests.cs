using System;
using System.Threading;
using VdcCommon.Errors;
using VdcCommon.VDSCommands;
using VdcDAL;
using VdcDAL.DbBroker;
using Xunit;

namespace Tests.VdsBroker
{
    /// <summary>
    /// The resource manager loads every host of the database when it starts and polls them; run alone
    /// so that it meets only the host record of its fixture.
    /// </summary>
    [CollectionDefinition("VdsBroker", DisableParallelization = true)]
    public class VdsBrokerCollection
    {
    }

    /// <summary>
    /// Host commands run through the resource manager (ResourceManagerProxy, as the service hosts it)
    /// against the host agent stand-in, over XML-RPC on 127.0.0.1; the manager's monitoring polls the
    /// stand-in and writes what it finds into the database.
    /// </summary>
    [Collection("VdsBroker")]
    public class ResourceManagerTests : IClassFixture<HostAgentFixture>
    {
        private readonly HostAgentFixture _host;

        public ResourceManagerTests(HostAgentFixture host)
        {
            _host = host;
        }

        private VDSReturnValue Run(VDSCommandType type, VDSParametersBase parameters)
        {
            return _host.ResourceManager.RunVdsCommand(type, parameters);
        }

        /// <summary>
        /// Polls every 500 ms for up to 60 s. It returns the last value read even when not done, so
        /// the caller's assertion reports the failure.
        /// </summary>
        private static T WaitFor<T>(Func<T> read, Func<T, bool> done)
        {
            T value = read();
            DateTime until = DateTime.Now.AddSeconds(60);
            while (!done(value) && DateTime.Now < until)
            {
                Thread.Sleep(500);
                value = read();
            }
            return value;
        }

        [Fact]
        public void VmIsCreatedMonitoredAndDestroyed()
        {
            Guid vmId = _host.AddVm();
            VM vm = DbFacade.Instance.GetvmsBy_vm_guid(vmId);

            VDSReturnValue created = Run(VDSCommandType.CreateVm, new CreateVmVDSCommandParameters(_host.VdsId, vm));
            Assert.True(created.Succeeded, created.ExceptionString);
            // Creation only returns WaitForLaunch. Up arrives later, through monitoring.
            Assert.Equal(VMStatus.WaitForLaunch, created.ReturnValue);

            // the monitoring lists the host's VMs and writes what it finds
            VmDynamic running = WaitFor(() => DbFacade.Instance.GetVmDynamicById(vmId), d => d.status == VMStatus.Up);
            Assert.Equal(VMStatus.Up, running.status);
            Assert.Equal(_host.VdsId, running.run_on_vds);

            VDSReturnValue destroyed = Run(VDSCommandType.DestroyVm, new DestroyVmVDSCommandParameters(_host.VdsId, vmId, true, false, 0));
            Assert.True(destroyed.Succeeded, destroyed.ExceptionString);
            Assert.Equal(VMStatus.Down, destroyed.ReturnValue);
            // Checked at once, with no wait: destroy writes Down to the database itself.
            Assert.Equal(VMStatus.Down, DbFacade.Instance.GetVmDynamicById(vmId).status);
        }

        [Fact]
        public void FailureStatusOfTheHostBecomesTheVdsError()
        {
            // a VM the database knows and the host does not run
            Guid vmId = _host.AddVm();

            // The host reports a failure status, and it must surface as the noVM code.
            VDSReturnValue destroyed = Run(VDSCommandType.DestroyVm, new DestroyVmVDSCommandParameters(_host.VdsId, vmId, true, false, 0));

            Assert.False(destroyed.Succeeded);
            Assert.Equal(VdcBllErrors.noVM, destroyed.VdsError.Code);
        }

        [Fact]
        public void StorageDomainIsCreatedOnceOnTheHost()
        {
            storage_domain_static domain = new storage_domain_static
            {
                id = Guid.NewGuid(),
                storage_name = "broker-nfs",
                storage_type = StorageType.NFS,
                storage_domain_type = StorageDomainType.Data
            };
            // The export path carries the domain id (format "N", 32 hex digits), so each run uses
            // a new path.
            string export = "127.0.0.1:/exports/" + domain.id.ToString("N");

            VDSReturnValue created = Run(VDSCommandType.CreateStorageDomain, new CreateStorageDomainVDSCommandParameters(_host.VdsId, domain, export));
            Assert.True(created.Succeeded, created.ExceptionString);

            VDSReturnValue info = Run(VDSCommandType.HSMGetStorageDomainInfo, new HSMGetStorageDomainInfoVDSCommandParameters(_host.VdsId, domain.id));
            Assert.True(info.Succeeded, info.ExceptionString);
            storage_domain_static read = (storage_domain_static)info.ReturnValue;
            Assert.Equal("broker-nfs", read.storage_name);
            Assert.Equal(StorageDomainType.Data, read.storage_domain_type);
            Assert.Equal(StorageType.NFS, read.storage_type);

            // The same domain id a second time is refused with StorageDomainAlreadyExists.
            VDSReturnValue again = Run(VDSCommandType.CreateStorageDomain, new CreateStorageDomainVDSCommandParameters(_host.VdsId, domain, export));
            Assert.False(again.Succeeded);
            Assert.Equal(VdcBllErrors.StorageDomainAlreadyExists, again.VdsError.Code);
        }

        [Fact]
        public void MonitoringCycleWritesTheHostCapabilitiesAndStatsToItsRecord()
        {
            // The wait covers status, capabilities and stats together, so a record holding only
            // some of them does not end it early.
            VDS host = WaitFor(() => DbFacade.Instance.GetVdsByVdsId(_host.VdsId),
                v => v.status == VDSStatus.Up && v.cpu_cores == 4 && v.usage_mem_percent.HasValue);

            Assert.Equal(VDSStatus.Up, host.status);
            Assert.Equal(4, host.cpu_cores);
            Assert.Equal(8192, host.physical_mem_mb);
            Assert.Equal("Stand-in CPU", host.cpu_model);
            Assert.NotNull(host.usage_mem_percent);
        }
    }
}
