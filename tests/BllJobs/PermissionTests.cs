using System;
using VdcBLL;
using VdcCommon.Users;
using VdcCommon.VdcAction;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcUtils;
using Xunit;

namespace Tests.BllJobs
{
    /// <summary>
    /// Multilevel administration (option IsMultilevelAdministrationOn, true in insert_data.sql): a
    /// user in the session runs a managed action only when a permission gives one of the user's
    /// roles that action.
    /// </summary>
    [Collection("BllJobs")]
    public class PermissionTests
    {
        private readonly BackendStart _backend;

        public PermissionTests(BackendStart backend)
        {
            _backend = backend;
        }

        [Fact]
        public void UserWithoutPermissionIsRefusedAndWithItIsAllowed()
        {
            // Precondition: with multilevel administration off, the refusal below would not
            // happen.
            Assert.True(Config.GetValue<bool>(ConfigValues.IsMultilevelAdministrationOn));
            Guid userId = Guid.NewGuid();
            string name = BackendStart.Name("bjuser");
            // A user with no groups and no role, so no permission can come through either.
            DbFacade.Instance.AddDbUser(new DbUser { user_id = userId, username = name, name = name, domain = "vdc.local", groups = "", role = "" });
            string session = Guid.NewGuid().ToString();
            // The session exists only in the SessionContainer, under "VdcUser"; actions with this
            // id run as this user.
            SessionContainer.Instance.SetData(session, "VdcUser", new VdcUser(userId, name, "vdc.local"));
            roles target = new roles { id = Guid.NewGuid(), name = BackendStart.Name("bjtarget"), description = "role the test removes" };
            DbFacade.Instance.AddRole(target);
            Guid granting = Guid.Empty;
            Guid permission = Guid.Empty;
            try
            {
                // The only reason for the refusal must be missing authorisation, and the role must
                // still exist.
                VdcReturnValueBase refused = Backend.Instance.RunAction(VdcActionType.RemoveRole, new RolesParameterBase(target.id) { SessionId = session });
                Assert.False(refused.CanDoAction);
                Assert.Equal(new[] { VdcBllMessages.USER_NOT_AUTHORIZED_TO_PERFORM_ACTION.ToString() }, refused.CanDoActionMessages);
                Assert.NotNull(DbFacade.Instance.GetRole(target.id));

                // a role that may remove roles, given to the user by the super user
                roles remover = new roles { id = Guid.NewGuid(), name = BackendStart.Name("bjremover"), description = "removes roles" };
                DbFacade.Instance.AddRole(remover);
                granting = remover.id;
                // The role action is what makes this role one that may remove roles.
                DbFacade.Instance.AddRoleAction(new roles_actions(VdcActionType.RemoveRole, granting));
                // The grant runs in the super user's session, not the test user's.
                VdcReturnValueBase grant = Backend.Instance.RunAction(VdcActionType.AddPermission,
                    new PermissionsOperationsParametes(new permissions { ad_element_id = userId, role_id = granting }) { SessionId = _backend.SessionId });
                Assert.True(grant.Succeeded);
                // AddPermission returns the new permission's Guid, which the cleanup needs.
                permission = (Guid)grant.ActionReturnValue;

                VdcReturnValueBase allowed = Backend.Instance.RunAction(VdcActionType.RemoveRole, new RolesParameterBase(target.id) { SessionId = session });
                Assert.True(allowed.Succeeded);
                Assert.Null(DbFacade.Instance.GetRole(target.id));
            }
            finally
            {
                // Clearing the session stops the id from acting as the user after the test.
                SessionContainer.Instance.SetData(session, "VdcUser", null);
                // The permission goes before its role action and role. target is removed here only
                // when the allowed removal did not already take it.
                if (permission != Guid.Empty)
                {
                    DbFacade.Instance.RemovePermission(permission);
                }
                if (granting != Guid.Empty)
                {
                    DbFacade.Instance.RemoveRoleAction(VdcActionType.RemoveRole, granting);
                    DbFacade.Instance.RemoveRole(granting);
                }
                if (DbFacade.Instance.GetRole(target.id) != null)
                {
                    DbFacade.Instance.RemoveRole(target.id);
                }
                DbFacade.Instance.RemoveDbUser(userId);
            }
        }
    }
}
