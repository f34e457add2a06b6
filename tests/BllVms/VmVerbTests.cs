using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Tests.BllHosts;
using VdcCommon.VdcAction;
using VdcDAL;
using VdcDAL.DbBroker;
using Xunit;

namespace Tests.BllVms
{
    /// <summary>
    /// The verbs of a running VM through Backend.RunAction on the host agent stand-in: run once from
    /// a CD, change CD and floppy, pause and go on, hibernate (its memory volumes made by async tasks)
    /// and resume, shut down; hibernating and changing the CD of a VM that is Down are refused.
    /// </summary>
    [Collection("BllVms")]
    public class VmVerbTests
    {
        private readonly VmStand _stand;

        public VmVerbTests(VmStand stand)
        {
            _stand = stand;
        }

        private void Expect(VMStatus status, Guid vm, VdcActionType type, VdcActionParametersBase parameters)
        {
            VdcReturnValueBase r = _stand.Run(type, parameters);
            Assert.True(r.Succeeded, type + ": " + HostTests.Why(r));
            Assert.Equal(status, VmStand.WaitFor(vm, status));
            // a monitoring cycle (2 s) begun before the command could still write the former status
            Thread.Sleep(2500);
            Assert.Equal(status, VmStand.WaitFor(vm, status));
        }

        [Fact]
        public void VmRunsOncePausesHibernatesResumesChangesDisksAndShutsDown()
        {
            Guid vm = _stand.AddVm(BackendSession.Name("verbs"));
            Expect(VMStatus.Up, vm, VdcActionType.RunVmOnce, new RunVmParams(BootSequence.DC, vm, "boot.iso", true, false, null, true, false, null, false));

            VdcReturnValueBase cd = _stand.Run(VdcActionType.ChangeDisk, new ChangeDiskCommandParameters(vm, "other.iso"));
            Assert.True(cd.Succeeded, HostTests.Why(cd));
            VdcReturnValueBase floppy = _stand.Run(VdcActionType.ChangeFloppy, new ChangeDiskCommandParameters(vm, "drivers.vfd"));
            Assert.True(floppy.Succeeded, HostTests.Why(floppy));

            Expect(VMStatus.Paused, vm, VdcActionType.PauseVm, new VmOperationParameterBase(vm));
            Expect(VMStatus.Up, vm, VdcActionType.RunVm, new RunVmParams(vm));

            // the memory and state volumes are made first, then the host saves the VM into them
            DateTime before = DateTime.Now.AddSeconds(-1);
            Expect(VMStatus.Suspended, vm, VdcActionType.HibernateVm, new HibernateVmParameters(vm));
            // the monitoring ends the suspension (its audit entry) right after the status: resume after it
            for (int i = 0; i < 60 && !DbFacade.Instance.GetAuditLogLaterThenDate(before).Any(l => l.vm_id == vm && l.log_type == AuditLogType.USER_SUSPEND_VM); i++)
            {
                Thread.Sleep(500);
            }
            Assert.False(string.IsNullOrEmpty(DbFacade.Instance.GetVmDynamicById(vm).hibernation_vol_handle));
            Expect(VMStatus.Up, vm, VdcActionType.RunVm, new RunVmParams(vm));
            // once it is seen Up the manager drops the memory volumes; a VM with them still is stopped as a suspended one
            for (int i = 0; i < 60 && !string.IsNullOrEmpty(DbFacade.Instance.GetVmDynamicById(vm).hibernation_vol_handle); i++)
            {
                Thread.Sleep(500);
            }
            Assert.True(string.IsNullOrEmpty(DbFacade.Instance.GetVmDynamicById(vm).hibernation_vol_handle));

            // a VM run with ACPI is shut down by its guest, and the audit log says so
            before = DateTime.Now.AddSeconds(-1);
            Expect(VMStatus.Down, vm, VdcActionType.ShutdownVm, new ShutdownVmParameters(vm, false));
            Assert.Contains(DbFacade.Instance.GetAuditLogLaterThenDate(before), l => l.vm_id == vm && l.log_type == AuditLogType.USER_INITIATED_SHUTDOWN_VM);
        }

        [Fact]
        public void VmThatIsDownIsNotHibernatedNorGivenACd()
        {
            VmStatic vm = VmStand.NewVm(BackendSession.Name("down"), _stand.Cluster);
            VdcReturnValueBase added = _stand.Run(VdcActionType.AddVmFromScratch, new AddVmFromScratchParameters(vm, null, _stand.DataDomain));
            Assert.True(added.Succeeded, HostTests.Why(added));

            VdcReturnValueBase hibernate = _stand.Run(VdcActionType.HibernateVm, new HibernateVmParameters(vm.vm_guid));
            Assert.False(hibernate.CanDoAction);
            Assert.Contains(VdcBllMessages.ERROR_CANNOT_SUSPEND_VM_MUST_BE_UP.ToString(), hibernate.CanDoActionMessages);

            VdcReturnValueBase cd = _stand.Run(VdcActionType.ChangeDisk, new ChangeDiskCommandParameters(vm.vm_guid, "other.iso"));
            Assert.False(cd.CanDoAction);
            Assert.Contains(VdcBllMessages.ACTION_TYPE_FAILED_DESKTOP_IS_NOT_IN_WRONG_STATUS.ToString(), cd.CanDoActionMessages);
        }
    }
}
