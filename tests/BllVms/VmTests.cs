/*
 * Exercises VM actions against the shared stand: adding VMs with disks and NICs, running,
 * migrating and stopping them, and the checks that refuse bad requests. Each test makes its own VM
 * under a fresh name, so tests in the collection do not depend on one another's VMs. Actions that
 * start disk tasks are followed by a wait for Down, because the images are made asynchronously.
 * Refusals are checked through CanDoAction and its messages, so no task is started for them.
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
using Xunit;

namespace Tests.BllVms
{
    /// <summary>
    /// A VM through Backend.RunAction/RunQuery on the stand's Active data domain: added with two disks
    /// (images made on the host agent stand-in by async tasks the task manager polls) and two NICs, run
    /// and seen Up by the monitoring, refused a migration with no other host, stopped.
    /// </summary>
    [Collection("BllVms")]
    public class VmTests
    {
        /// <summary>
        /// The stand is made once for the whole collection and passed in by xUnit; the tests only
        /// add to it.
        /// </summary>
        private readonly VmStand _stand;

        public VmTests(VmStand stand)
        {
            _stand = stand;
        }

        [Fact]
        public void VmWithTwoDisksAndTwoNicsRunsIsUpIsNotMigratedAndStops()
        {
            // AddVm returns only after both disk tasks have finished and the VM is Down again.
            Guid vm = _stand.AddVm(BackendSession.Name("vm"));
            // The query returns an untyped value that is cast to the list type here.
            Assert.Equal(2, ((List<DiskImage>)_stand.Query(VdcQueryType.GetAllDisksByVmId, new GetAllDisksByVmIdParameters(vm))).Count);
            Assert.Equal(2, DbFacade.Instance.getIterfacesByVmId(vm).Count);
            // a third disk on the free drive the user asks for, not on the lowest free one
            DiskImageBase third = VmStand.NewDisk(1);
            // Drives 1 and 2 are taken by AddVm, so the lowest free drive would be 3; asking for 4
            // must give 4, which makes the expected set 1, 2, 4.
            third.internal_drive_mapping = "4";
            VdcReturnValueBase d = _stand.Run(VdcActionType.AddDiskToVm, new AddDiskToVmParameters(vm, third) { StorageDomainId = _stand.DataDomain });
            Assert.True(d.Succeeded, HostTests.Why(d));
            // The new disk's task must end before the mappings are read.
            Assert.Equal(VMStatus.Down, VmStand.WaitFor(vm, VMStatus.Down));
            // The mappings are strings sorted in ordinal order, which matches numeric order for
            // single digits.
            Assert.Equal(new[] { "1", "2", "4" }, DbFacade.Instance.GetImagesByVmGuid(vm).Select(i => i.internal_drive_mapping).OrderBy(m => m));

            VdcReturnValueBase run = _stand.Run(VdcActionType.RunVm, new RunVmParams(vm));
            Assert.True(run.Succeeded, HostTests.Why(run));
            Assert.Equal(VMStatus.Up, VmStand.WaitFor(vm, VMStatus.Up));
            // The stand's host is the only one in the cluster, so the VM must run there.
            Assert.Equal(_stand.Host, DbFacade.Instance.GetVmDynamicById(vm).run_on_vds);

            // one host in the cluster: nowhere to migrate to
            VdcReturnValueBase migrate = _stand.Run(VdcActionType.MigrateVm, new MigrateVmParameters(false, vm));
            // Only the failure is checked, not its message.
            Assert.False(migrate.Succeeded);

            VdcReturnValueBase stop = _stand.Run(VdcActionType.StopVm, new StopVmParameters(vm, StopVmTypeEnum.NORMAL));
            Assert.True(stop.Succeeded, HostTests.Why(stop));
            // Stopping is asynchronous as well, so the test waits for the monitoring to report
            // Down.
            Assert.Equal(VMStatus.Down, VmStand.WaitFor(vm, VMStatus.Down));
        }

        [Fact]
        public void NicWithNoTypeIsAdded()
        {
            VmStatic vm = VmStand.NewVm(BackendSession.Name("untyped"), _stand.Cluster);
            // No disks are passed, so there is no task to wait for before adding the NIC.
            VdcReturnValueBase added = _stand.Run(VdcActionType.AddVmFromScratch, new AddVmFromScratchParameters(vm, null, _stand.DataDomain));
            Assert.True(added.Succeeded, HostTests.Why(added));
            Interface nic = new Interface { name = "nic1", network_name = HostTests.AddVdsGroupCommandDefaultNetwork, type = null };
            VdcReturnValueBase n = _stand.Run(VdcActionType.AddVmInterface, new AddVmInterfaceParameters(vm.vm_guid, nic));
            Assert.True(n.Succeeded, HostTests.Why(n));
            // Exactly one NIC must exist, the one just added with a null type.
            Assert.Single(DbFacade.Instance.getIterfacesByVmId(vm.vm_guid));
        }

        [Fact]
        public void VmFromScratchGetsItsTwoDisksInOneAction()
        {
            VmStatic vm = VmStand.NewVm(BackendSession.Name("scratch"), _stand.Cluster);
            List<DiskImageBase> disks = new List<DiskImageBase> { VmStand.NewDisk(1), VmStand.NewDisk(2) };
            disks[0].boot = true;
            // Both disks are made by one action; the first one is bootable.
            VdcReturnValueBase added = _stand.Run(VdcActionType.AddVmFromScratch, new AddVmFromScratchParameters(vm, disks, _stand.DataDomain));
            Assert.True(added.Succeeded, HostTests.Why(added));
            // The wait covers both disk tasks, which keep the VM out of Down until they end.
            Assert.Equal(VMStatus.Down, VmStand.WaitFor(vm.vm_guid, VMStatus.Down));
            List<DiskImage> made = DbFacade.Instance.GetImagesByVmGuid(vm.vm_guid);
            // The two disks get drives 1 and 2 in the order they were given.
            Assert.Equal(new[] { "1", "2" }, made.Select(d => d.internal_drive_mapping).OrderBy(m => m));
            // Each image must read OK once its task has ended.
            Assert.All(made, d => Assert.Equal(ImageStatus.OK, d.imageStatus));
        }

        [Fact]
        public void VmFromScratchForAUserGetsItsDisk()
        {
            VmStatic vm = VmStand.NewVm(BackendSession.Name("foruser"), _stand.Cluster);
            DiskImageBase disk = VmStand.NewDisk(1);
            disk.boot = true;
            // The session's own user id is passed as the user the VM is attached to.
            VdcReturnValueBase added = _stand.Run(VdcActionType.AddVmAndAttachToUser, new AddVmAndAttachToUserParameters(vm, new List<DiskImageBase> { disk }, true, _stand.Session.UserId, _stand.DataDomain));
            Assert.True(added.Succeeded, HostTests.Why(added));
            Assert.Equal(VMStatus.Down, VmStand.WaitFor(vm.vm_guid, VMStatus.Down));
            // The single disk takes drive 1.
            Assert.Equal(new[] { "1" }, DbFacade.Instance.GetImagesByVmGuid(vm.vm_guid).Select(d => d.internal_drive_mapping));
        }

        [Fact]
        public void VmNameInUseAndDiskOnADomainNotActiveAreRefused()
        {
            string name = BackendSession.Name("vm");
            Guid vm = _stand.AddVm(name);
            // The same name is reused with an empty disk list and an empty domain id, and the
            // action must be refused before anything is created.
            VdcReturnValueBase twin = _stand.Run(VdcActionType.AddVmFromScratch, new AddVmFromScratchParameters(VmStand.NewVm(name, _stand.Cluster), new List<DiskImageBase>(), Guid.Empty));
            Assert.False(twin.CanDoAction);
            Assert.Contains(VdcBllMessages.ACTION_TYPE_FAILED_VM_IS_BEING_CREATED.ToString(), twin.CanDoActionMessages);

            // the VM boots from its first disk: no second disk is made bootable, added or updated
            DiskImageBase boot = VmStand.NewDisk(1);
            boot.boot = true;
            VdcReturnValueBase bootAdded = _stand.Run(VdcActionType.AddDiskToVm, new AddDiskToVmParameters(vm, boot) { StorageDomainId = _stand.DataDomain });
            Assert.False(bootAdded.CanDoAction);
            Assert.Contains(VdcBllMessages.ACTION_TYPE_FAILED_DISK_BOOT_IN_USE.ToString(), bootAdded.CanDoActionMessages);
            // AddVm made one bootable disk and one that is not, so Single finds the second disk
            // and throws on any other count.
            DiskImage other = DbFacade.Instance.GetImagesByVmGuid(vm).Single(i => !i.boot);
            other.boot = true;
            // Updating the second disk to be bootable is refused for the same reason as adding a
            // new bootable disk.
            VdcReturnValueBase bootUpdated = _stand.Run(VdcActionType.UpdateVmDisk, new UpdateVmDiskParameters(vm, other.image_guid, other));
            Assert.False(bootUpdated.CanDoAction);
            Assert.Contains(VdcBllMessages.ACTION_TYPE_FAILED_DISK_BOOT_IN_USE.ToString(), bootUpdated.CanDoActionMessages);

            // a domain added but not attached to the data centre
            Guid loose = _stand.AddNfsDomain("loose", StorageDomainType.Data);
            VdcReturnValueBase disk = _stand.Run(VdcActionType.AddDiskToVm, new AddDiskToVmParameters(vm, VmStand.NewDisk(1)) { StorageDomainId = loose });
            // Only CanDoAction is checked here; no message is asserted.
            Assert.False(disk.CanDoAction);
        }
    }
}
