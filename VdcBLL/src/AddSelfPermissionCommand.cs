using VdcDAL;

namespace VdcBLL
{
     /// <summary>
    /// Add a permission to DB  - if the requesting user is the system admin.
    ///
    /// Covers all basic operation of permission creation.
    /// </summary>
    class AddSelfPermissionCommand : AddPermissionCommand
    {
        internal AddSelfPermissionCommand(VdcCommon.VdcAction.PermissionsOperationsParametes parameters)
            : base(parameters)
        {
        }

        /// <summary>
        /// Allowed when the role is the given fixed role id or when the parent command is
        /// AddSelfPermission. A refusal adds no message. Execution is inherited from the add
        /// command.
        /// </summary>
        protected override bool CanDoAction()
        {
            bool retVal = true;
            
            // if the permission role id is not the system admin, then it should not be self-added
            if (PermissionsOperationsParametesValue.Permission.role_id != new System.Guid("00000000-0000-0000-0001-000000000001") &&
                Parameters.ParentCommand != VdcCommon.VdcAction.VdcActionType.AddSelfPermission)
            {
                // self-add permission is only relevant for the super user
                retVal = false;
            }

            return retVal;
        }
    }
}
