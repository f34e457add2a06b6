/*
 * Tests that tags form a tree, that VMs, hosts, users and groups attach to it, and that a
 * permission limited to a tag allows a VM action only on VMs under that tag. Each test instance
 * takes a directory session from the shared BackendSession fixture. Every command runs through Run
 * with that session, and Dispose clears the session's user after each test. Tags are made by a
 * command and read back by name. VM, host and map rows are written straight through DbFacade, and
 * each test removes what it made in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VdcBLL;
using VdcCommon.Users;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcUtils;
using Tests.BllHosts;
using Xunit;
using static Tests.BllUsers.UsersRolesAndPermissionsTests;

namespace Tests.BllUsers
{
    /// <summary>
    /// A tag tree with a VM and a host attached, moved and removed, and the tagged-permission rule: a permission
    /// limited to a tag lets a user run a VM action only on a VM carrying that tag or a tag above it.
    /// The VM and host are plain rows (vm_static, vds_static) made for the test and removed after.
    /// </summary>
    [Collection("BllHosts")]
    public class TagsTests : IDisposable
    {
        private readonly BackendSession _session;

        /// <summary>
        /// Session id given by DirectorySession; every command in this class runs as its user, and
        /// Dispose clears that user.
        /// </summary>
        private readonly string _sessionId;

        public TagsTests(BackendSession session)
        {
            _session = session;
            _sessionId = DirectorySession(session);
        }

        /// <summary>
        /// xUnit builds a new instance for each test and disposes it afterwards, so each test's
        /// session user is cleared when that test ends.
        /// </summary>
        public void Dispose()
        {
            SessionContainer.Instance.SetData(_sessionId, "VdcUser", null);
        }

        private VdcReturnValueBase Run(VdcActionType type, VdcActionParametersBase parameters)
        {
            return UsersRolesAndPermissionsTests.Run(_sessionId, type, parameters);
        }

        /// <summary>
        /// The AddTag command returns no tag id, so the tag is read back by its name; the names
        /// come from BackendSession.Name and differ per run, so the lookup finds this tag. A parent
        /// of -1 makes a top-level tag here.
        /// </summary>
        private tags AddTag(string name, int parent)
        {
            VdcReturnValueBase added = Run(VdcActionType.AddTag, new TagsOperationParameters(
                new tags { tag_name = name, description = "test", parent_id = parent, IsReadonly = false, type = TagsType.GeneralTag }));
            Assert.True(added.Succeeded, Messages(added));
            return (tags)Backend.Instance.RunQuery(VdcQueryType.GetTagByTagName, new GetTagByTagNameParameters(name)).ReturnValue;
        }

        /// <summary>
        /// Writes a bare vm_static row with an empty template and cluster 0, bypassing any VM
        /// command; callers must remove it with RemoveVmStatic.
        /// </summary>
        internal static Guid AddVmRow()
        {
            var vm = new VmStatic { vm_guid = Guid.NewGuid(), vm_name = BackendSession.Name("vm"), mem_size_mb = 256, vmt_guid = Guid.Empty, vds_group_id = 0 };
            DbFacade.Instance.AddVmStatic(vm);
            return vm.vm_guid;
        }

        [Fact]
        public void TagTreeGetsAVmAndAHostIsMovedAndRemoved()
        {
            tags root = AddTag(BackendSession.Name("tag"), -1);
            tags child = AddTag(BackendSession.Name("tag"), root.tag_id);
            tags other = AddTag(BackendSession.Name("tag"), -1);
            // The child's name is refused again even under a different parent, so tag names are
            // checked across the whole tree, not per parent.
            VdcReturnValueBase twice = Run(VdcActionType.AddTag, new TagsOperationParameters(new tags { tag_name = child.tag_name, parent_id = -1 }));
            Assert.Contains(VdcBllMessages.VDS_NAME_BEING_USED.ToString(), twice.CanDoActionMessages);

            Guid vm = AddVmRow();
            var host = new VdsStatic { vds_name = BackendSession.Name("host"), host_name = "127.0.0.1", vds_group_id = 0 };
            DbFacade.Instance.AddVdsStatic(host);
            try
            {
                // Cut-off one second back, so the attach event written just after it is returned
                // by the later-than query.
                DateTime before = DateTime.Now.AddSeconds(-1);
                Assert.True(Run(VdcActionType.AttachVmsToTag, new AttachEntityToTagParameters(child.tag_id, new List<Guid> { vm })).Succeeded);
                // the event names the VMs the command attached (its custom value VmsNames)
                Assert.Contains(DbFacade.Instance.GetAuditLogLaterThenDate(before), l => l.log_type == AuditLogType.TAG_ATTACHED_VMS && l.message.Contains(DbFacade.Instance.GetVmStaticById(vm).vm_name));
                Assert.True(Run(VdcActionType.AttachVdsToTag, new AttachVdsToTagParameters(child.tag_id, new List<int> { host.vds_id })).Succeeded);
                // the VM and the host carry a tag below the root; a VM or host with no tag does not
                Assert.True(TagsHandler.IsVmAttachedToTag(root.tag_id, vm));
                Assert.False(TagsHandler.IsVmAttachedToTag(root.tag_id, Guid.NewGuid()));
                Assert.True(TagsHandler.IsVdsAttachedToTag(root.tag_id, host.vds_id));
                Assert.False(TagsHandler.IsVdsAttachedToTag(root.tag_id, -1));
                // The queries by VM or host return only the tag attached directly (child), not its
                // ancestor root; only TagsHandler counts ancestors.
                Assert.Equal(new[] { child.tag_id }, ((List<tags>)Backend.Instance.RunQuery(VdcQueryType.GetTagsByVmId, new GetTagsByVmIdParameters(vm.ToString())).ReturnValue).Select(t => t.tag_id));
                Assert.Equal(new[] { child.tag_id }, ((List<tags>)Backend.Instance.RunQuery(VdcQueryType.GetTagsByVdsId, new GetTagsByVdsIdParameters(host.vds_id.ToString())).ReturnValue).Select(t => t.tag_id));

                // a tag may not move under itself or its own child; it may move under another tag
                Assert.Contains(VdcBllMessages.VDS_CAN_NOT_DO_ACTION_CAN_NOT_MOVE_TAG_TO_SELF.ToString(), Run(VdcActionType.MoveTag, new MoveTagParameters(root.tag_id, child.tag_id)).CanDoActionMessages);
                // Moving child under other is allowed, unlike moving root under its own child
                // above.
                Assert.True(Run(VdcActionType.MoveTag, new MoveTagParameters(child.tag_id, other.tag_id)).Succeeded);
                Assert.Equal(other.tag_id, DbFacade.Instance.GetTagByTagId(child.tag_id).parent_id);
                // The subtree set reflects the move at once: child is now below other and no
                // longer below root.
                Assert.Contains(child.tag_id, TagsDirector.Instance.GetTagIdAndChildrenIdsAsSet(other.tag_id));
                Assert.DoesNotContain(child.tag_id, TagsDirector.Instance.GetTagIdAndChildrenIdsAsSet(root.tag_id));

                // The host is detached by command, while the VM stays attached, so the removal
                // below must clear the VM map itself.
                Assert.True(Run(VdcActionType.DetachVdsFromTag, new AttachVdsToTagParameters(child.tag_id, new List<int> { host.vds_id })).Succeeded);
                Assert.Empty(DbFacade.Instance.GetTagsByVdsId(host.vds_id.ToString()));
                // removing a tag takes its subtree and the maps with it
                foreach (tags tag in new[] { other, root })
                {
                    Assert.True(Run(VdcActionType.RemoveTag, new TagsActionParametersBase(tag.tag_id)).Succeeded);
                }
                Assert.Null(DbFacade.Instance.GetTagByTagId(child.tag_id));
                Assert.Empty(DbFacade.Instance.GetTagsByVmId(vm.ToString()));
                // Removing root a second time is refused, and the message reported is
                // VDS_USER_NOT_EXIST.
                Assert.Contains(VdcBllMessages.VDS_USER_NOT_EXIST.ToString(), Run(VdcActionType.RemoveTag, new TagsActionParametersBase(root.tag_id)).CanDoActionMessages);
            }
            finally
            {
                // Rows are removed even when an assertion fails, so later runs don't see them.
                DbFacade.Instance.RemoveVmStatic(vm);
                DbFacade.Instance.RemoveVdsStatic(host.vds_id);
            }
        }

        [Fact]
        public void AUserOrGroupIsAttachedToATagOnlyThroughItsOwnMap()
        {
            tags root = AddTag(BackendSession.Name("tag"), -1);
            tags child = AddTag(BackendSession.Name("tag"), root.tag_id);
            Guid group = Guid.NewGuid();
            // The user and group maps are written directly, not by command, and point at child
            // rather than root.
            DbFacade.Instance.AttachUserToTag(new tags_user_map(child.tag_id, Alice));
            DbFacade.Instance.AttachUserGroupToTag(new tags_user_group_map(group, child.tag_id));
            try
            {
                // the user and the group carry a tag below the root; another user or group does not
                Assert.True(TagsHandler.IsUserAttachedToTag(root.tag_id, Alice));
                Assert.False(TagsHandler.IsUserAttachedToTag(root.tag_id, Guid.NewGuid()));
                Assert.True(TagsHandler.IsUserGroupAttachedToTag(root.tag_id, group));
                // Admins was never mapped to any tag, so the lookup finds nothing.
                Assert.False(TagsHandler.IsUserGroupAttachedToTag(root.tag_id, Admins));
            }
            finally
            {
                DbFacade.Instance.DetachUserFromTag(child.tag_id, Alice);
                DbFacade.Instance.DetachUserGroupFromTag(child.tag_id, group);
                // Result is not checked; removing root also removes child.
                Run(VdcActionType.RemoveTag, new TagsActionParametersBase(root.tag_id));
            }
        }

        [Fact]
        public void PermissionAllowsAnActionOnlyWhileHeldAndOnlyOnObjectsUnderItsTag()
        {
            // Remembers whether Alice's user row existed, so cleanup removes her only when the
            // test could have added her.
            bool aliceWasThere = DbFacade.Instance.GetUserByUserId(Alice) != null;
            string aliceSession = Guid.NewGuid().ToString();
            // Alice gets a session of her own, so her commands are checked against her
            // permissions, not the fixture user's.
            SessionContainer.Instance.SetData(aliceSession, "VdcUser", new VdcUser(Alice, "alice", "vdc.local"));
            var role = new roles { id = Guid.NewGuid(), name = BackendSession.Name("role") };
            // The role allows only these two actions; both are needed, attach for the first part
            // and stop for the second.
            Assert.True(Run(VdcActionType.AddRoleWithActions, new RoleWithMultipleActionsParameters(role, new List<VdcActionType> { VdcActionType.AttachVmsToTag, VdcActionType.StopVm })).Succeeded);
            tags parent = AddTag(BackendSession.Name("tag"), -1);
            tags below = AddTag(BackendSession.Name("tag"), parent.tag_id);
            Guid inside = AddVmRow(), outside = AddVmRow();
            string refused = VdcBllMessages.USER_NOT_AUTHORIZED_TO_PERFORM_ACTION.ToString();
            try
            {
                // Attaching inside to parent is what later gives inside a tag.
                Func<VdcReturnValueBase> attach = () => UsersRolesAndPermissionsTests.Run(aliceSession, VdcActionType.AttachVmsToTag, new AttachEntityToTagParameters(parent.tag_id, new List<Guid> { inside }));
                Func<Guid, VdcReturnValueBase> stop = vm => UsersRolesAndPermissionsTests.Run(aliceSession, VdcActionType.StopVm, new StopVmParameters(vm, StopVmTypeEnum.NORMAL));

                // a permission with no tag: the action runs while it is held
                VdcReturnValueBase granted = Run(VdcActionType.AddPermission, new PermissionsOperationsParametes(
                    new permissions { ad_element_id = Alice, role_id = role.id }, new VdcUser(Alice, "alice", "vdc.local")));
                Assert.True(granted.Succeeded, Messages(granted));
                VdcReturnValueBase allowed = attach();
                Assert.True(allowed.Succeeded, Messages(allowed));
                // The ActionReturnValue of AddPermission is the new permission's id, used to load
                // it for removal.
                Assert.True(Run(VdcActionType.RemovePermission, new PermissionsOperationsParametes(DbFacade.Instance.GetPermissionById((Guid)granted.ActionReturnValue))).Succeeded);
                Assert.Contains(refused, attach().CanDoActionMessages);
                // Inside now carries parent, but with no permission held the stop is refused.
                Assert.Contains(refused, stop(inside).CanDoActionMessages);

                // a permission limited to a tag: a VM carrying that tag or a tag above it passes the rule (CommandBase
                // matches the VM's tags and the tags below them), a VM without such a tag does not
                VdcReturnValueBase tagged = Run(VdcActionType.AddPermission, new PermissionsOperationsParametes(
                    new permissions { ad_element_id = Alice, role_id = role.id }) { Tags = new List<int> { below.tag_id } });
                Assert.True(tagged.Succeeded, Messages(tagged));
                // Only the authorization message is checked; the stop may still fail for other
                // reasons.
                Assert.DoesNotContain(refused, stop(inside).CanDoActionMessages);
                Assert.Contains(refused, stop(outside).CanDoActionMessages);
                Assert.True(Run(VdcActionType.RemovePermission, new PermissionsOperationsParametes(DbFacade.Instance.GetPermissionById((Guid)tagged.ActionReturnValue))).Succeeded);
                // With the tagged permission removed, the same VM is refused again.
                Assert.Contains(refused, stop(inside).CanDoActionMessages);
            }
            finally
            {
                SessionContainer.Instance.SetData(aliceSession, "VdcUser", null);
                // Removing parent also removes below and inside's tag map before the VM rows go.
                Run(VdcActionType.RemoveTag, new TagsActionParametersBase(parent.tag_id));
                DbFacade.Instance.RemoveVmStatic(inside);
                DbFacade.Instance.RemoveVmStatic(outside);
                Run(VdcActionType.RemoveRole, new RolesParameterBase(role.id));
                if (!aliceWasThere)
                {
                    Run(VdcActionType.RemoveUser, new AdElementParametersBase(Alice));
                }
            }
        }
    }
}
