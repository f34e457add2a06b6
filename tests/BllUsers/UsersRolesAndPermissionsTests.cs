using System;
using System.Collections.Generic;
using System.Linq;
using VdcBLL;
using VdcCommon.Users;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcDAL.DbBroker.Generic;
using VdcUtils;
using Tests.BllHosts;
using Xunit;

namespace Tests.BllUsers
{
    /// <summary>
    /// Directory users and groups (from the stand-in directory vdc.local, tests/VdcDAL/directory.ldif) come into
    /// the system through a permission; roles with their actions; and the multi-level administration rule that
    /// CommandBase applies to a signed-in user: an action registered as manageable runs only for a user holding
    /// it through a permission with no tag, or a tagged permission whose tag (or a tag below it) the object
    /// carries. Shares the backend session of tests/BllHosts (one Backend.Initialize per process).
    /// </summary>
    [Collection("BllHosts")]
    public class UsersRolesAndPermissionsTests : IDisposable
    {
        /// <summary>
        /// A fixed id, so the test can tell whether this user was already stored before it ran and
        /// remove it afterwards only if it was not.
        /// </summary>
        internal static readonly Guid Alice = new Guid("3f2504e0-4f89-11d3-9a0c-0305e82c3301");
        /// <summary>
        /// Fixed for the same reason as Alice: the group is removed at the end only when this test
        /// brought it in.
        /// </summary>
        internal static readonly Guid Admins = new Guid("6b1f0c2a-8d3e-4f5a-9b7c-1d2e3f4a5b6c");

        private readonly BackendSession _session;

        private readonly string _sessionId;

        /// <summary>
        /// xUnit builds a new instance for every test, so each test signs in under a session id of
        /// its own, and Dispose clears it.
        /// </summary>
        public UsersRolesAndPermissionsTests(BackendSession session)
        {
            _session = session;
            _sessionId = DirectorySession(session);
        }

        /// <summary>
        /// The super user (option AdUserId) signed in with his directory account, as the login command leaves
        /// him in the session: the directory commands bind with the session user's name and password.
        /// </summary>
        internal static string DirectorySession(BackendSession session)
        {
            // The shipped options hold no AdUserPassword; its default does not decrypt, and the directory
            // commands read it when they are first built. An empty one leaves the bind to the session user.
            if (DbFacade.Instance.GetVdcOptionByName(ConfigValues.AdUserPassword.ToString(), "general") == null)
            {
                // An empty value is stored once per database; later calls find the row and leave
                // it as it is.
                DbFacade.Instance.AddVdcOption(new VdcOption { option_name = ConfigValues.AdUserPassword.ToString(), option_value = string.Empty, version = "general" });
                // A new DBConfigUtils is set so configuration reads include the row just added.
                Config.ConfigUtils = new DBConfigUtils();
            }
            // A fresh id on every call, so tests sharing the backend never overwrite one another's
            // session user.
            string id = Guid.NewGuid().ToString();
            SessionContainer.Instance.SetData(id, "VdcUser", new VdcUser(session.UserId, "vdcsvc@vdc.local", "vdc.local") { Password = "vdcsvc-pw-1" });
            return id;
        }

        public void Dispose()
        {
            // Clears the user stored under this test's session id; the id is not used again
            // afterwards.
            SessionContainer.Instance.SetData(_sessionId, "VdcUser", null);
        }

        /// <summary>
        /// Writes the session id into the parameters, so a parameters object used again carries the
        /// session of its last run.
        /// </summary>
        internal static VdcReturnValueBase Run(string sessionId, VdcActionType type, VdcActionParametersBase parameters)
        {
            parameters.SessionId = sessionId;
            return Backend.Instance.RunAction(type, parameters);
        }

        private VdcReturnValueBase Run(VdcActionType type, VdcActionParametersBase parameters)
        {
            return Run(_sessionId, type, parameters);
        }

        internal static string Messages(VdcReturnValueBase value)
        {
            // Failure text for asserts, for example messages A and B with no fault give "A,B "
            // with a trailing space.
            return string.Join(",", value.CanDoActionMessages) + " " + (value.Fault == null ? "" : value.Fault.Message);
        }

        private roles AddRole(params VdcActionType[] actions)
        {
            // BackendSession.Name gives each role a name of its own, so a duplicate-name refusal
            // comes only from the test that wants one.
            var role = new roles { id = Guid.NewGuid(), name = BackendSession.Name("role"), description = "test" };
            VdcReturnValueBase added = Run(VdcActionType.AddRoleWithActions, new RoleWithMultipleActionsParameters(role, actions.ToList()));
            Assert.True(added.Succeeded, Messages(added));
            // The role is read back by its name, so callers work with the row as stored rather
            // than the object passed in.
            return (roles)Backend.Instance.RunQuery(VdcQueryType.GetRoleByName, new MultilevelAdministrationByRoleNameParameters(role.name)).ReturnValue;
        }

        private void RemoveRole(roles role)
        {
            VdcReturnValueBase removed = Run(VdcActionType.RemoveRole, new RolesParameterBase(role.id));
            Assert.True(removed.Succeeded, Messages(removed));
        }

        [Fact]
        public void RoleWithActionsIsAddedReadAndRemovedAndItsRefusals()
        {
            roles role = AddRole(VdcActionType.AttachVmsToTag, VdcActionType.DetachVmFromTag);
            var actions = (List<roles_actions>)Backend.Instance.RunQuery(VdcQueryType.GetRoleActionsByRoleId,
                new MultilevelAdministrationByRoleIdParameters(role.id)).ReturnValue;
            // Sorted before comparing, so the order in which the query returns the actions does
            // not matter.
            Assert.Equal(new[] { "AttachVmsToTag", "DetachVmFromTag" }, actions.Select(a => a.action_id.ToString()).OrderBy(a => a));

            // Same name under a new id: the refusal rests on the name alone.
            VdcReturnValueBase twice = Run(VdcActionType.AddRoleWithActions, new RoleWithMultipleActionsParameters(
                new roles { id = Guid.NewGuid(), name = role.name }, new List<VdcActionType> { VdcActionType.AddTag }));
            Assert.Contains(VdcBllMessages.USER_ROLES_DUPLICATE_ROLE_NAME.ToString(), twice.CanDoActionMessages);
            // A fresh name, so the empty action list is the only reason left for the refusal.
            VdcReturnValueBase empty = Run(VdcActionType.AddRoleWithActions, new RoleWithMultipleActionsParameters(
                new roles { id = Guid.NewGuid(), name = BackendSession.Name("role") }, new List<VdcActionType>()));
            Assert.Contains(VdcBllMessages.USER_ROLES_NO_ACTION_GROUP_SELECTED.ToString(), empty.CanDoActionMessages);

            RemoveRole(role);
            Assert.Null(DbFacade.Instance.GetRole(role.id));
            // A second removal of the role already gone is refused as not found.
            Assert.Contains(VdcBllMessages.USER_ROLES_FAILED_TO_FIND_ROLE.ToString(), Run(VdcActionType.RemoveRole, new RolesParameterBase(role.id)).CanDoActionMessages);
        }

        [Fact]
        public void DirectoryUserAndGroupComeInThroughPermissionsAndASecondSystemGrantIsRefused()
        {
            // Presence is recorded first, so the clean-up at the end removes only what this test
            // added.
            bool aliceWasThere = DbFacade.Instance.GetUserByUserId(Alice) != null;
            bool groupWasThere = DbFacade.Instance.getAdGroup(Admins) != null;
            roles role = AddRole(VdcActionType.AttachVmsToTag);

            // Passing the VdcUser with the permission brings the directory user into the system
            // along with it.
            VdcReturnValueBase user = Run(VdcActionType.AddPermission, new PermissionsOperationsParametes(
                new permissions { ad_element_id = Alice, role_id = role.id }, new VdcUser(Alice, "alice", "vdc.local")));
            Assert.True(user.Succeeded, Messages(user));
            // The group comes in the same way, through an ad_groups object passed with its
            // permission.
            VdcReturnValueBase group = Run(VdcActionType.AddPermission, new PermissionsOperationsParametes(
                new permissions { ad_element_id = Admins, role_id = role.id }, new ad_groups(Admins, "vdcadmins@vdc.local", "vdc.local")));
            Assert.True(group.Succeeded, Messages(group));

            DbUser stored = (DbUser)Backend.Instance.RunQuery(VdcQueryType.GetDbUserByUserId, new GetDbUserByUserIdParameters(Alice)).ReturnValue;
            Assert.Equal("alice@vdc.local", stored.username);
            Assert.NotNull(Backend.Instance.RunQuery(VdcQueryType.GetAdGroupById, new GetAdGroupByIdParameters(Admins)).ReturnValue);
            var held = (List<permissions>)Backend.Instance.RunQuery(VdcQueryType.GetPermissionsByAdElementId,
                new MultilevelAdministrationByAdElementIdParameters(Alice)).ReturnValue;
            // AddPermission returns the new permission's id.
            Assert.Contains(held, p => p.id == (Guid)user.ActionReturnValue);

            // The same user and role again, with no object set, is refused as a system permission
            // that already exists.
            VdcReturnValueBase again = Run(VdcActionType.AddPermission, new PermissionsOperationsParametes(new permissions { ad_element_id = Alice, role_id = role.id }));
            Assert.Contains(VdcBllMessages.USER_PERMISSION_ALREADY_EXISTED_AS_SYSTEM.ToString(), again.CanDoActionMessages);
            // The role is still held by both permissions, so its removal is refused here.
            Assert.Contains(VdcBllMessages.USER_ROLES_CANT_DELETE_ROLE_IN_USE.ToString(), Run(VdcActionType.RemoveRole, new RolesParameterBase(role.id)).CanDoActionMessages);

            // Permissions go before the role, since a role in use cannot be removed.
            foreach (VdcReturnValueBase granted in new[] { user, group })
            {
                VdcReturnValueBase removed = Run(VdcActionType.RemovePermission, new PermissionsOperationsParametes(DbFacade.Instance.GetPermissionById((Guid)granted.ActionReturnValue)));
                Assert.True(removed.Succeeded, Messages(removed));
            }
            RemoveRole(role);
            if (!groupWasThere)
            {
                Assert.True(Run(VdcActionType.RemoveAdGroup, new AdElementParametersBase(Admins)).Succeeded);
                Assert.Null(DbFacade.Instance.getAdGroup(Admins));
            }
            if (!aliceWasThere)
            {
                Assert.True(Run(VdcActionType.RemoveUser, new AdElementParametersBase(Alice)).Succeeded);
                Assert.Null(DbFacade.Instance.GetUserByUserId(Alice));
            }
        }
    }
}
