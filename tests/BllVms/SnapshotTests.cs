using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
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
    /// Snapshots of a VM's two disks through Backend.RunAction: taken (new volumes on the host agent
    /// stand-in by async tasks), tried back and restored, merged; the snapshot the VM runs on is
    /// refused as a try-back target and for a merge.
    /// </summary>
    [Collection("BllVms")]
    public class SnapshotTests
    {
        private readonly VmStand _stand;

        public SnapshotTests(VmStand stand)
        {
            _stand = stand;
        }

        private static List<Guid> SnapshotIds(Guid vm)
        {
            return DbFacade.Instance.GetImagesByVmGuid(vm).Select(d => d.vm_snapshot_id.Value).Distinct().ToList();
        }

        private Guid TakeSnapshot(Guid vm, string description)
        {
            VdcReturnValueBase taken = _stand.Run(VdcActionType.CreateAllSnapshotsFromVm, new CreateAllSnapshotsFromVmParameters(vm, description));
            Assert.True(taken.Succeeded, HostTests.Why(taken));
            Assert.Equal(VMStatus.Down, VmStand.WaitFor(vm, VMStatus.Down));
            List<Guid> ids = SnapshotIds(vm);
            Assert.Single(ids);
            return ids[0];
        }

        [Fact]
        public void SnapshotsAreTakenAndTriedBack()
        {
            Guid vm = _stand.AddVm(BackendSession.Name("snap"));
            // each disk was added on its own: two ids; a snapshot puts both disks under one
            Assert.Equal(2, SnapshotIds(vm).Count);
            Guid first = TakeSnapshot(vm, "first");
            Guid second = TakeSnapshot(vm, "second");
            Assert.NotEqual(first, second);
            // both disks' images of the first snapshot stay under the second
            Assert.Equal(2, DbFacade.Instance.GetSnapshotsByVmSnapshotId(first).Count);

            // the VM runs on the new snapshot: it is not tried back to
            VdcReturnValueBase current = _stand.Run(VdcActionType.TryBackToAllSnapshotsOfVm, new TryBackToAllSnapshotsOfVmParameters(vm, second));
            Assert.False(current.CanDoAction);
            Assert.Contains(VdcBllMessages.ACTION_TYPE_FAILED_SNAPSHOT_IS_CURRENT.ToString(), current.CanDoActionMessages);

            VdcReturnValueBase tried = _stand.Run(VdcActionType.TryBackToAllSnapshotsOfVm, new TryBackToAllSnapshotsOfVmParameters(vm, first));
            Assert.True(tried.Succeeded, HostTests.Why(tried));
            Assert.Equal(VMStatus.Down, VmStand.WaitFor(vm, VMStatus.Down));
            // the preview runs on new volumes over the first snapshot; the images it left stay mapped, inactive
            Assert.Equal(4, DbFacade.Instance.GetImagesByVmGuid(vm).Count);
            // the child action on a drive already in preview takes no new volume and reports no success
            DiskImage snapped = DbFacade.Instance.GetSnapshotsByVmSnapshotId(first)[0];
            Assert.False(Backend.Instance.RunAction(VdcActionType.TryBackToSnapshot, new ImagesContainterParametersBase(snapped.image_guid, snapped.internal_drive_mapping, vm)).Succeeded);
            Assert.Equal(4, DbFacade.Instance.GetImagesByVmGuid(vm).Count);

            // restored: the VM keeps the preview; the second snapshot and the images above the first go
            VdcReturnValueBase restored = _stand.Run(VdcActionType.RestoreAllSnapshots, new RestoreAllSnapshotsParameters(vm, first));
            Assert.True(restored.Succeeded, HostTests.Why(restored));
            Assert.Equal(VMStatus.Down, VmStand.WaitFor(vm, VMStatus.Down));
            List<DiskImage> disks = DbFacade.Instance.GetImagesByVmGuid(vm);
            Assert.Equal(2, disks.Count);
            Assert.All(disks, d => Assert.Equal(true, d.active));
            Assert.All(disks, d => Assert.Equal(first, DbFacade.Instance.GetSnapshotById(d.ParentId).vm_snapshot_id));
            Assert.Empty(DbFacade.Instance.GetSnapshotsByVmSnapshotId(second));
        }

        [Fact]
        public void ImagesTheHostLostAreReportedForEachVm()
        {
            // two VMs of one disk with a snapshot each; the top images are missing from the host, the
            // snapshots below them are there: each VM's chain is walked down to its snapshot
            List<Guid> vms = new List<Guid>();
            for (int i = 0; i < 2; i++)
            {
                VmStatic vm = VmStand.NewVm(BackendSession.Name("lost"), _stand.Cluster);
                VdcReturnValueBase added = _stand.Run(VdcActionType.AddVmFromScratch, new AddVmFromScratchParameters(vm, new List<DiskImageBase> { VmStand.NewDisk(1) }, _stand.DataDomain));
                Assert.True(added.Succeeded, HostTests.Why(added));
                Assert.Equal(VMStatus.Down, VmStand.WaitFor(vm.vm_guid, VMStatus.Down));
                TakeSnapshot(vm.vm_guid, "lost");
                vms.Add(vm.vm_guid);
            }
            List<image_vm_map> tops = vms.Select(vm => DbFacade.Instance.GetImageVmMapByImageId(DbFacade.Instance.GetImagesByVmGuid(vm).Single().image_guid)).ToList();
            DateTime before = DateTime.Now.AddSeconds(-1);

            typeof(global::VdcBLL.Backend).Assembly.GetType("VdcBLL.ImagesSyncronizer", true).GetMethod("ProceedVmsNotFoundInIrs", BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, new object[] { tops, new List<Guid>() });
            List<AuditLog> events = DbFacade.Instance.GetAuditLogLaterThenDate(before);
            foreach (Guid vm in vms)
            {
                Assert.Single(events, l => l.vm_id == vm && l.log_type == AuditLogType.IRS_IMAGE_STATUS_ILLEGAL_DESKTOP);
            }
        }

        [Fact]
        public void SnapshotIsMergedAndTheOneInUseIsRefused()
        {
            Guid vm = _stand.AddVm(BackendSession.Name("merge"));
            Guid first = TakeSnapshot(vm, "first");
            Guid second = TakeSnapshot(vm, "second");

            // the images the VM runs on are not merged away
            VdcReturnValueBase inUse = _stand.Run(VdcActionType.MergeSnapshot, new MergeSnapshotParamenters(second, null, vm));
            Assert.False(inUse.CanDoAction);
            Assert.Contains(VdcBllMessages.ERROR_CANNOT_MERGE_SNAPSHOT_IN_USE.ToString(), inUse.CanDoActionMessages);

            // the first snapshot is merged into the images above it, which take its parent
            List<Guid> parents = DbFacade.Instance.GetSnapshotsByVmSnapshotId(first).Select(d => d.ParentId).ToList();
            string name = DbFacade.Instance.GetSnapshotsByVmSnapshotId(first)[0].description;
            DateTime before = DateTime.Now.AddSeconds(-1);
            VdcReturnValueBase merged = _stand.Run(VdcActionType.MergeSnapshot, new MergeSnapshotParamenters(first, null, vm));
            Assert.True(merged.Succeeded, HostTests.Why(merged));
            Assert.Equal(VMStatus.Down, VmStand.WaitFor(vm, VMStatus.Down));
            Assert.Empty(DbFacade.Instance.GetSnapshotsByVmSnapshotId(first));
            Assert.Equal(parents.OrderBy(g => g), DbFacade.Instance.GetImagesByVmGuid(vm).Select(d => d.ParentId).OrderBy(g => g));
            // the audit log records the merge, by the name the snapshot's images carry
            Assert.Contains(DbFacade.Instance.GetAuditLogLaterThenDate(before), l => l.vm_id == vm && l.log_type == AuditLogType.USER_MERGE_SNAPSHOT && l.message.Contains("snapshot " + name + ","));
        }
    }
}
