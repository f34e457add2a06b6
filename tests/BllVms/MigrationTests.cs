/*
 * Drives migration and maintenance scenarios against the shared BllVms stand, and checks the
 * internal even-distribution comparer's IsBetter directly through reflection. The scenario tests
 * start a second host agent process and register it with AddHost. RunVmOn places a fresh VM on a
 * chosen host. The tests then poll the database with WaitUpOn and WaitForEvent, each up to 120
 * rounds of 500 ms, because the backend moves the VM asynchronously. CleanUp runs in each finally
 * block, so a failed assertion does not leave an extra host or a running VM in the shared cluster.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using Tests.BllHosts;
using VdcCommon.VdcAction;
using VdcDAL;
using VdcDAL.DbBroker;
using Xunit;

namespace Tests.BllVms
{
    /// <summary>
    /// A second host (its own agent, named localhost) in the stand's cluster: a VM migrates to it and
    /// back through Backend.RunAction and the monitoring, a migration to a host whose agent is gone
    /// fails with the VM still Up, and a host put into maintenance hands its running VM on.
    /// </summary>
    [Collection("BllVms")]
    public class MigrationTests
    {
        /// <summary>
        /// The fixture is injected by xUnit for the BllVms collection and lives across tests, so
        /// the scenario tests undo what they add.
        /// </summary>
        private readonly VmStand _stand;

        public MigrationTests(VmStand stand)
        {
            _stand = stand;
        }

        [Fact]
        public void EvenDistributionTakesAHostWithNoCpuUsageYetForNeitherBetterNorWorse()
        {
            // The comparer type is internal. It is loaded by name from the backend's assembly,
            // which throws if the name is absent, and created with non-public constructors allowed
            // by the true argument.
            object comparer = Activator.CreateInstance(typeof(global::VdcBLL.Backend).Assembly.GetType("VdcBLL.EvenlyDistributeComparer", true), true);
            // IsBetter is a non-public instance method invoked as (first host, second host, vm).
            // Per the next test, it returns true when the second host carries the lower load.
            MethodInfo isBetter = comparer.GetType().GetMethod("IsBetter", BindingFlags.NonPublic | BindingFlags.Instance);
            VDS known = new VDS { cpu_cores = 4, usage_cpu_percent = 50 };
            // usage_cpu_percent is left unset on this host, unlike the 50 on the other.
            VDS unknown = new VDS { cpu_cores = 4 };
            // One socket with one core per socket makes the VM count as a single vCPU, the "+1" in
            // the next test's sums.
            VM vm = new VM { num_of_sockets = 1, cpu_per_socket = 1 };
            // False in both argument orders: a host with no usage reported yet wins neither way.
            Assert.False((bool)isBetter.Invoke(comparer, new object[] { known, unknown, vm }));
            Assert.False((bool)isBetter.Invoke(comparer, new object[] { unknown, known, vm }));
        }

        [Fact]
        public void EvenDistributionWeighsCpuUsageByTheVcpuShareAndTheSpmByItsVcpus()
        {
            object comparer = Activator.CreateInstance(typeof(global::VdcBLL.Backend).Assembly.GetType("VdcBLL.EvenlyDistributeComparer", true), true);
            MethodInfo isBetter = comparer.GetType().GetMethod("IsBetter", BindingFlags.NonPublic | BindingFlags.Instance);
            VM vm = new VM { num_of_sockets = 1, cpu_per_socket = 1 };
            // usage over the share a vCPU takes (VcpuConsumptionPercentage 10), plus vCPUs per core:
            // 30 / 10 + 1 / 4 = 3.25 is less load than 10 / 10 + 11 / 4 = 3.75
            VDS busyCpu = new VDS { cpu_cores = 4, usage_cpu_percent = 30, pending_vcpus_count = 0 };
            VDS manyVcpus = new VDS { cpu_cores = 4, usage_cpu_percent = 10, pending_vcpus_count = 10 };
            // busyCpu (3.25) is lighter than manyVcpus (3.75). So with busyCpu first the answer is
            // false, and with the two swapped it is true.
            Assert.False((bool)isBetter.Invoke(comparer, new object[] { busyCpu, manyVcpus, vm }));
            Assert.True((bool)isBetter.Invoke(comparer, new object[] { manyVcpus, busyCpu, vm }));
            // the SPM role adds its vCPUs (SpmVCpuConsumption 1): 30 / 10 + 2 / 4 = 3.5
            busyCpu.spm_status = VdsSpmStatus.SPM;
            // Even with the SPM share, busyCpu's 3.5 stays below 3.75, so the result does not
            // flip.
            Assert.False((bool)isBetter.Invoke(comparer, new object[] { busyCpu, manyVcpus, vm }));
        }

        [Fact]
        public void VmMigratesToTheSecondHostAndBackAndStaysUpWhenTheDestinationIsGone()
        {
            // The agent is created before the try, so the finally can always dispose it. CleanUp
            // reads second = 0 and vm = Guid.Empty as nothing to undo.
            HostAgentProcess agent = new HostAgentProcess(HostTests.AddVdsGroupCommandDefaultNetwork, "localhost");
            int second = 0;
            Guid vm = Guid.Empty;
            try
            {
                second = AddHost(agent);
                vm = RunVmOn(_stand.Host);
                // Audit entries are searched from one second before the action, so an event
                // written in the same second as the call still counts as later.
                DateTime before = DateTime.Now.AddSeconds(-1);
                // No destination is named, so this checks the backend's own choice of target,
                // which the test expects to be the second host.
                VdcReturnValueBase migrate = _stand.Run(VdcActionType.MigrateVm, new MigrateVmParameters(false, vm));
                Assert.True(migrate.Succeeded, HostTests.Why(migrate));
                // WaitUpOn returns the host the VM is Up on, so a migration to the wrong host
                // shows that host's id rather than only a timeout.
                Assert.Equal(second, WaitUpOn(vm, second));
                Assert.NotNull(WaitForEvent(before, vm, t => t == AuditLogType.VM_MIGRATION_DONE));

                VdcReturnValueBase back = _stand.Run(VdcActionType.MigrateVmToServer, new MigrateVmToServerParameters(vm, _stand.Host));
                Assert.True(back.Succeeded, HostTests.Why(back));
                Assert.Equal(_stand.Host, WaitUpOn(vm, _stand.Host));

                // the destination's agent stops: the source keeps the VM and the failure path runs
                agent.Dispose();
                before = DateTime.Now.AddSeconds(-1);
                // Both the command's result and the failure audit event for this VM are required.
                // WaitUpOn then shows the VM is still Up on the stand's host.
                Assert.False(_stand.Run(VdcActionType.MigrateVm, new MigrateVmParameters(false, vm)).Succeeded);
                Assert.NotNull(WaitForEvent(before, vm, t => t == AuditLogType.VM_MIGRATION_FAILED_FROM_VDS));
                Assert.Equal(_stand.Host, WaitUpOn(vm, _stand.Host));
            }
            finally
            {
                CleanUp(vm, second, agent);
            }
        }

        [Fact]
        public void HostToMaintenanceHandsItsRunningVmToTheOtherHost()
        {
            HostAgentProcess agent = new HostAgentProcess(HostTests.AddVdsGroupCommandDefaultNetwork, "localhost");
            int second = 0;
            Guid vm = Guid.Empty;
            try
            {
                second = AddHost(agent);
                // The VM is placed on the second host, so putting that host into maintenance has a
                // running VM to move.
                vm = RunVmOn(second);
                VdcReturnValueBase maintenance = _stand.Run(VdcActionType.MaintananceNumberOfVdss, new MaintananceNumberOfVdssParameters(new[] { second }, false));
                Assert.True(maintenance.Succeeded, HostTests.Why(maintenance));
                Assert.Equal(VDSStatus.Maintenance, HostAgentProcess.WaitFor(second, VDSStatus.Maintenance));
                // The VM must end Up on the stand's own host, where the maintenance moved it.
                Assert.Equal(_stand.Host, WaitUpOn(vm, _stand.Host));
            }
            finally
            {
                CleanUp(vm, second, agent);
            }
        }

        /// <summary>
        /// Registers the agent as a pending host in the stand's cluster, approves it and waits for
        /// Up before returning its id. vds_id is read back from the same VdsStatic object passed to
        /// AddVds, so the test relies on the command filling it in.
        /// </summary>
        private int AddHost(HostAgentProcess agent)
        {
            VdsStatic host = new VdsStatic { vds_name = BackendSession.Name("host"), host_name = agent.HostName, ManagmentIp = "", port = agent.Port, vds_group_id = _stand.Cluster, vds_type = VDSType.oVirtNode };
            VdcReturnValueBase added = _stand.Run(VdcActionType.AddVds, new AddVdsActionParameters(host, null, null) { AddPending = true });
            Assert.True(added.Succeeded, HostTests.Why(added));
            VdcReturnValueBase approved = _stand.Run(VdcActionType.ApproveVds, new ApproveVdsParameters(host.vds_id));
            Assert.True(approved.Succeeded, HostTests.Why(approved));
            Assert.Equal(VDSStatus.Up, HostAgentProcess.WaitFor(host.vds_id, VDSStatus.Up));
            return host.vds_id;
        }

        /// <summary>A new VM run, then migrated to the host when it came up on the other one.</summary>
        private Guid RunVmOn(int host)
        {
            Guid vm = _stand.AddVm(BackendSession.Name("mig"));
            VdcReturnValueBase run = _stand.Run(VdcActionType.RunVm, new RunVmParams(vm));
            Assert.True(run.Succeeded, HostTests.Why(run));
            Assert.Equal(VMStatus.Up, VmStand.WaitFor(vm, VMStatus.Up));
            // RunVm lets the backend choose where the VM starts. Only when that is not the wanted
            // host is an explicit migration run, and the WaitUpOn below covers both branches.
            if (DbFacade.Instance.GetVmDynamicById(vm).run_on_vds != host)
            {
                Assert.True(_stand.Run(VdcActionType.MigrateVmToServer, new MigrateVmToServerParameters(vm, host)).Succeeded);
            }
            Assert.Equal(host, WaitUpOn(vm, host));
            return vm;
        }

        /// <summary>Waits (up to a minute) until the VM is Up on the host; the host it runs on.</summary>
        private static int? WaitUpOn(Guid vm, int host)
        {
            VmDynamic now = null;
            // 120 rounds of 500 ms make the minute. The loop stops early once the VM is Up on the
            // wanted host.
            for (int i = 0; i < 120; i++)
            {
                now = DbFacade.Instance.GetVmDynamicById(vm);
                if (now.status == VMStatus.Up && now.run_on_vds == host)
                {
                    break;
                }
                Thread.Sleep(500);
            }
            // After a timeout the result is still the VM's current host if it is Up somewhere
            // else, so an equality assertion shows where it went. Any status other than Up gives
            // null.
            return now.status == VMStatus.Up ? now.run_on_vds : null;
        }

        /// <summary>
        /// Polls the audit log every 500 ms, up to 120 times, for the first entry of this VM after
        /// since whose type passes the predicate. Returns null when none appears, which callers
        /// assert against.
        /// </summary>
        private static AuditLog WaitForEvent(DateTime since, Guid vm, Func<AuditLogType, bool> type)
        {
            for (int i = 0; i < 120; i++)
            {
                AuditLog entry = DbFacade.Instance.GetAuditLogLaterThenDate(since).FirstOrDefault(l => l.vm_id == vm && type(l.log_type));
                if (entry != null)
                {
                    return entry;
                }
                Thread.Sleep(500);
            }
            return null;
        }

        /// <summary>The VM stopped, the second host gone (its VMs down, as the stand's host goes), its agent stopped.</summary>
        private void CleanUp(Guid vm, int host, HostAgentProcess agent)
        {
            // Only a VM the test created and that VM.isStatusUp counts as running is stopped. The
            // wait for Down comes before the host is removed.
            if (vm != Guid.Empty && VM.isStatusUp(DbFacade.Instance.GetVmDynamicById(vm).status))
            {
                _stand.Run(VdcActionType.StopVm, new StopVmParameters(vm, StopVmTypeEnum.NORMAL));
                VmStand.WaitFor(vm, VMStatus.Down);
            }
            // Host 0 means AddHost never returned an id, so there is no host to remove.
            if (host != 0)
            {
                VmStand.RemoveHost(host);
            }
            agent.Dispose();
        }
    }
}
