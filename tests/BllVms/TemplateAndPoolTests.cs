/*
 * Covers templates and the VM pools built on them, on the shared stand. AddTemplate is the common
 * path: it makes a template from a given or new master VM, waits through WaitForTemplate until the
 * template leaves Locked, waits for the master to be Down again, and checks that the template
 * holds two disks. Tests then build a VM, a pool or time-leased pool assignments on that template,
 * and check database rows, query results and audit log entries. The time-lease test also waits for
 * the lease manager's own timer, polling the database every 500 ms.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Tests.BllHosts;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcCommon.Users;
using Xunit;

namespace Tests.BllVms
{
    /// <summary>
    /// A template made from a VM with two disks (images copied on the host agent stand-in by async
    /// tasks), a VM made from it, and a pool of VMs from it, through Backend.RunAction.
    /// </summary>
    [Collection("BllVms")]
    public class TemplateAndPoolTests
    {
        private readonly VmStand _stand;

        public TemplateAndPoolTests(VmStand stand)
        {
            _stand = stand;
        }

        /// <summary>
        /// Reads the template's status up to 120 times, 500 ms apart, and stops at the first status
        /// other than Locked. It returns the last status read, which is still Locked after a
        /// timeout.
        /// </summary>
        private static VmTemplateStatus WaitForTemplate(Guid template)
        {
            // This initial value is overwritten by the read in the loop condition before it is
            // ever compared.
            VmTemplateStatus now = VmTemplateStatus.Locked;
            for (int i = 0; i < 120 && (now = DbFacade.Instance.getVmTemplateByVmtGuid(template).status) == VmTemplateStatus.Locked; i++)
            {
                Thread.Sleep(500);
            }
            return now;
        }

        private Guid AddTemplate(Guid? master = null)
        {
            // With no master given, a fresh stand VM is used. Passing one lets a test prepare it
            // first, as with the snapshot test.
            Guid vm = master ?? _stand.AddVm(BackendSession.Name("master"));
            string name = BackendSession.Name("tpl");
            // The template is built from the VM's static row as stored, and the command returns
            // the new template's id.
            VdcReturnValueBase made = _stand.Run(VdcActionType.AddVmTemplate, new AddVmTemplateParameters(DbFacade.Instance.GetVmStaticById(vm), name, "from a VM"));
            Assert.True(made.Succeeded, HostTests.Why(made));
            Guid template = (Guid)made.ActionReturnValue;
            Assert.Equal(VmTemplateStatus.OK, WaitForTemplate(template));
            // The master must be back to Down before a test uses it again.
            Assert.Equal(VMStatus.Down, VmStand.WaitFor(vm, VMStatus.Down));
            // The count of two matches the two disks of a stand VM. A template missing an image
            // fails here rather than in the test that uses it.
            Assert.Equal(2, DbFacade.Instance.GetVmTemplateDisks(template).Count);

            return template;
        }

        [Fact]
        public void TemplateIsMadeFromAVmAndAVmFromTheTemplate()
        {
            Guid template = AddTemplate();
            // NewVm gives a VmStatic not yet stored. vmt_guid ties it to the template, and
            // StorageDomainId puts its disks on the data domain.
            VmStatic vm = VmStand.NewVm(BackendSession.Name("child"), _stand.Cluster);
            vm.vmt_guid = template;
            VdcReturnValueBase added = _stand.Run(VdcActionType.AddVm, new VmManagementParametersBase(vm) { StorageDomainId = _stand.DataDomain });
            Assert.True(added.Succeeded, HostTests.Why(added));
            Assert.Equal(VMStatus.Down, VmStand.WaitFor(vm.vm_guid, VMStatus.Down));
            // the VM's disks as the admin GUI and the command line read them
            List<DiskImage> disks = (List<DiskImage>)_stand.Query(VdcQueryType.GetAllDisksByVmId, new GetAllDisksByVmIdParameters(vm.vm_guid));
            Assert.Equal(2, disks.Count);
            // each disk stands on one of the template's images
            List<Guid> templateImages = DbFacade.Instance.GetVmTemplateDisks(template).Select(t => t.image_guid).ToList();
            Assert.All(disks, d => Assert.Contains(d.ParentId, templateImages));
        }

        [Fact]
        public void TemplateUpdateToAMemorySizeUnderTheMinimumIsRefused()
        {
            Guid template = AddTemplate();
            // as the admin GUI reads it, with its disks
            VmTemplate changed = (VmTemplate)_stand.Query(VdcQueryType.GetVmTemplate, new GetVmTemplateParameters(template));
            changed.mem_size_mb = 1;
            VdcReturnValueBase update = _stand.Run(VdcActionType.UpdateVmTemplate, new UpdateVmTemplateParameters(changed));
            Assert.False(update.CanDoAction);
            Assert.Contains(VdcBllMessages.VM_MEMORY.ToString(), update.CanDoActionMessages);
            // The refused update must leave the stored memory size unchanged.
            Assert.NotEqual(1, DbFacade.Instance.getVmTemplateByVmtGuid(template).mem_size_mb);
        }

        [Fact]
        public void PoolOfVmsIsMadeFromTheTemplate()
        {
            Guid template = AddTemplate();
            VmStatic model = VmStand.NewVm(BackendSession.Name("pooled"), _stand.Cluster);
            model.vmt_guid = template;
            // An automatic pool in the stand's cluster. Its name is read back below through
            // GetVmPoolByVmPoolName to find the stored pool's id.
            vm_pools pool = new vm_pools { vm_pool_name = BackendSession.Name("pool"), vm_pool_description = "test", vm_pool_type = VmPoolType.Automatic, vds_group_id = _stand.Cluster };
            DateTime before = DateTime.Now.AddSeconds(-1);
            // The third argument is the number of VMs requested, so the pool map must end with two
            // members.
            VdcReturnValueBase made = _stand.Run(VdcActionType.AddVmPoolWithVms, new AddVmPoolWithVmsParameters(pool, model, 2, 0) { StorageDomainId = _stand.DataDomain });
            Assert.True(made.Succeeded, HostTests.Why(made));
            vm_pools stored = DbFacade.Instance.GetVmPoolByVmPoolName(pool.vm_pool_name);
            List<vm_pool_map> members = DbFacade.Instance.GetVmPoolsMapByVmPoolId(stored.vm_pool_id);
            Assert.Equal(2, members.Count);
            // Each member is waited for separately, since their disks are made by asynchronous
            // tasks.
            Assert.All(members, m => Assert.Equal(VMStatus.Down, VmStand.WaitFor(m.vm_guid, VMStatus.Down)));
            // Each member must show the template's two disks through the same query the GUI uses.
            Assert.All(members, m => Assert.Equal(2, ((List<DiskImage>)_stand.Query(VdcQueryType.GetAllDisksByVmId, new GetAllDisksByVmIdParameters(m.vm_guid))).Count));
            // the event names the pool (VmPoolCommandBase's VmPoolName)
            Assert.Contains(DbFacade.Instance.GetAuditLogLaterThenDate(before), l => l.log_type == AuditLogType.USER_ADD_VM_POOL && l.message.Contains(pool.vm_pool_name));
        }

        [Fact]
        public void TemplateOfAVmWithASnapshotLeavesNoImageLocked()
        {
            Guid vm = _stand.AddVm(BackendSession.Name("snapped"));
            // The snapshot is taken before the template, so the VM's images sit above snapshot
            // images when AddTemplate copies them.
            VdcReturnValueBase taken = _stand.Run(VdcActionType.CreateAllSnapshotsFromVm, new CreateAllSnapshotsFromVmParameters(vm, "before the template"));
            Assert.True(taken.Succeeded, HostTests.Why(taken));
            Assert.Equal(VMStatus.Down, VmStand.WaitFor(vm, VMStatus.Down));
            AddTemplate(vm);
            // the VM's images and the snapshot's images below them: the one the template locked is unlocked
            List<DiskImage> disks = DbFacade.Instance.GetImagesByVmGuid(vm);
            // GetSnapshotById on each image's ParentId reaches the snapshot image below it, so
            // both layers are checked for OK.
            Assert.All(disks.Concat(disks.Select(d => DbFacade.Instance.GetSnapshotById(d.ParentId))), d => Assert.Equal(ImageStatus.OK, d.imageStatus));
        }

        [Fact]
        public void UserIsLeasedATimeLeasedPoolUpdatedAndDetachedNotAttachedTwice()
        {
            // pool VMs come from a real template, not from Blank
            vm_pools pool = new vm_pools { vm_pool_name = BackendSession.Name("lease"), vm_pool_description = "test", vm_pool_type = VmPoolType.TimeLease, vds_group_id = _stand.Cluster };
            VmStatic model = VmStand.NewVm(BackendSession.Name("leased"), _stand.Cluster);
            // The model has no vmt_guid yet, so the pool is refused with the from-template
            // message.
            VdcReturnValueBase blank = _stand.Run(VdcActionType.AddVmPoolWithVms, new AddVmPoolWithVmsParameters(pool, model, 1, 0) { StorageDomainId = _stand.DataDomain });
            Assert.False(blank.CanDoAction);
            Assert.Contains(VdcBllMessages.VDS_CAN_NOT_ADD_VM_FROM_TEMPLATE.ToString(), blank.CanDoActionMessages);

            // The same pool object and model are retried once the model carries a real template.
            model.vmt_guid = AddTemplate();
            VdcReturnValueBase made = _stand.Run(VdcActionType.AddVmPoolWithVms, new AddVmPoolWithVmsParameters(pool, model, 1, 0) { StorageDomainId = _stand.DataDomain });
            Assert.True(made.Succeeded, HostTests.Why(made));
            int poolId = DbFacade.Instance.GetVmPoolByVmPoolName(pool.vm_pool_name).vm_pool_id;

            Guid user = _stand.Session.UserId;
            VdcUser vdcUser = new VdcUser(user, "admin", "vdc.local");
            // Arguments as used in this test: lease end in an hour, user id, start 30 minutes ago,
            // 0 (1 for the group lease below), pool id.
            time_lease_vm_pool_map lease = new time_lease_vm_pool_map(DateTime.Now.AddHours(1), user, DateTime.Now.AddMinutes(30), 0, poolId);
            VdcReturnValueBase attached = _stand.Run(VdcActionType.AttachUserToTimeLeasedPool, new AttachUserToTimeLeasedPoolParameters(poolId, vdcUser, lease));
            Assert.True(attached.Succeeded, HostTests.Why(attached));
            Assert.NotNull(DbFacade.Instance.getTimeLeasedVmPoolMapByIdAndVmPoolId(user, poolId));

            VdcReturnValueBase twice = _stand.Run(VdcActionType.AttachUserToTimeLeasedPool, new AttachUserToTimeLeasedPoolParameters(poolId, vdcUser, lease));
            // A second attach of the same user to the same pool is refused at CanDoAction.
            Assert.False(twice.CanDoAction);

            DateTime later = DateTime.Now.AddHours(2);
            // Only the end moves, to two hours ahead. The start is the original lease's.
            VdcReturnValueBase updated = _stand.Run(VdcActionType.UpdateUserToTimeLeasedPool, new UpdateUserVmPoolParameters(new time_lease_vm_pool_map(later, user, lease.start_time, 0, poolId)));
            Assert.True(updated.Succeeded, HostTests.Why(updated));
            // Both sides are formatted to the minute, so seconds and sub-second parts lost or kept
            // in storage do not matter.
            Assert.Equal(later.ToString("yyyy-MM-dd HH:mm"), DbFacade.Instance.getTimeLeasedVmPoolMapByIdAndVmPoolId(user, poolId).end_time.ToString("yyyy-MM-dd HH:mm"));

            VdcReturnValueBase detached = _stand.Run(VdcActionType.DetachUserFromTimeLeasedPool, new DetachUserFromTimeLeasedPoolParameters(poolId, user, false));
            Assert.True(detached.Succeeded, HostTests.Why(detached));
            Assert.Null(DbFacade.Instance.getTimeLeasedVmPoolMapByIdAndVmPoolId(user, poolId));

            // a lease already over is detached by the lease manager's own timer, for no user: its event names none
            DateTime before = DateTime.Now.AddSeconds(-1);
            // The lease ended a minute ago and began two minutes ago. The attach succeeds, and the
            // lease manager's timer should then remove it on its own.
            Assert.True(_stand.Run(VdcActionType.AttachUserToTimeLeasedPool, new AttachUserToTimeLeasedPoolParameters(poolId, vdcUser, new time_lease_vm_pool_map(DateTime.Now.AddMinutes(-1), user, DateTime.Now.AddMinutes(-2), 0, poolId))).Succeeded);
            AuditLog removed = null;
            // 40 rounds of 500 ms give the timer 20 seconds to log the removal. On a timeout
            // removed stays null and removed?.message yields null, so the equality below fails and
            // shows the difference.
            for (int i = 0; i < 40 && (removed = DbFacade.Instance.GetAuditLogLaterThenDate(before).FirstOrDefault(l => l.log_type == AuditLogType.USER_REMOVED_FROM_VM_POOL_TIME_LEASED)) == null; i++)
            {
                Thread.Sleep(500);
            }
            // The whole message is compared, so any user name in it fails the check.
            Assert.Equal("User removed from VM pool time leased: VM pool " + pool.vm_pool_name + ".", removed?.message);

            // a tagged group whose lease has begun is attached to the pool (the pool takes the group's tag) by the lease manager's own timer
            ad_groups group = new ad_groups(Guid.NewGuid(), BackendSession.Name("group"), "vdc.local");
            // The tag carries the group's name, so GetTagByTagName can look up its id. A parent_id
            // of -1 is passed as is.
            VdcReturnValueBase tagged = _stand.Run(VdcActionType.AddTag, new TagsOperationParameters(new tags { tag_name = group.name, description = "test", parent_id = -1, type = TagsType.GeneralTag }));
            Assert.True(tagged.Succeeded, HostTests.Why(tagged));
            // The group is tied to the tag directly through DbFacade, without a command.
            DbFacade.Instance.AttachUserGroupToTag(new tags_user_group_map(group.id, DbFacade.Instance.GetTagByTagName(group.name).tag_id));
            VdcReturnValueBase leased = _stand.Run(VdcActionType.AttachAdGroupTimeLeasedPool, new AttachAdGroupTimeLeasedPoolCommandParameters(group,
                new time_lease_vm_pool_map(DateTime.Now.AddHours(1), group.id, DateTime.Now.AddMinutes(-1), 1, poolId)));
            Assert.True(leased.Succeeded, HostTests.Why(leased));
            // Polls up to 20 seconds for the timer to map the group's tag to the pool.
            for (int i = 0; i < 40 && DbFacade.Instance.GetVmPoolTagsByVmPoolIdAndAdElementId(poolId, group.id).Count == 0; i++)
            {
                Thread.Sleep(500);
            }
            Assert.NotEmpty(DbFacade.Instance.GetVmPoolTagsByVmPoolIdAndAdElementId(poolId, group.id));
        }
    }
}
