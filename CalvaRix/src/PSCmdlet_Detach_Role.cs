/*
 * Revokes a role from an Active Directory element by removing the matching permission and writing
 * it out. QProcessRecord lists the element's permissions and picks the first one whose role_id
 * equals RoleId. It runs RemovePermission on it and on success writes it as a CLIPermission. If
 * the query fails or no permission matches, an invalid-argument error is raised.
 */
using System;
using System.Collections.Generic;
using System.Management.Automation;
using CalvaRix.Extentions.Validation.General;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcCommon.Users;
using VdcDAL;
using VdcFrontend;


namespace CalvaRix
{
    [Cmdlet("Detach", "Role", DefaultParameterSetName = "details")]
    public class PSCmdlet_Detach_Role : PSMultiLevelAdmin
    {
        [Parameter(Position = 0, ParameterSetName = "details", Mandatory = true, ValueFromPipelineByPropertyName = true, HelpMessage = "Role Id")]
        [ValidateRoleId]
        public System.Guid RoleId { get; set; }

        [Parameter(Position = 1, ParameterSetName = "details", Mandatory = true, ValueFromPipelineByPropertyName = true, HelpMessage = "Active Directory element Id")]
        public Guid ElementId { get; set; }

        protected override string getErrorType()
        {
            return "UnableToDetachRole";
        }
        protected override void QProcessRecord()
        {
            string parameterSetName = ParameterSetName;
            switch (parameterSetName)
            {

                case "details":
                    {
                        var queryRetValue = Frontend.RunQuery(VdcQueryType.GetPermissionsByAdElementId,
                                                   new MultilevelAdministrationByAdElementIdParameters(ElementId));
                        permissions permissionToDetach = null;
                        // A failed or null query leaves permissionToDetach null and leads to the
                        // error branch.
                        if (queryRetValue != null && queryRetValue.Succeeded)
                        {
                            var permissionsList = (List<permissions>)queryRetValue.ReturnValue;
                            // The loop stops at the first match, so one call removes one
                            // permission even if several carry the same role.
                            foreach (var permission in permissionsList)
                            {
                                if (RoleId == permission.role_id)
                                {
                                    permissionToDetach = permission;
                                    break;
                                }
                            }
                        }

                        if (permissionToDetach != null)
                        {
                            var result = RunAction(VdcActionType.RemovePermission,
                                                   new PermissionsOperationsParametes(permissionToDetach));

                            // The object written is the permission as it was read before removal.
                            if (result != null && result.Succeeded)
                                WriteObject(new CLIPermission(permissionToDetach));
                        }
                        else
                        {
                            string errorMessage = string.Format("Cannot find Active Directory element with id {0}", ElementId);
                            ThrowErrorInvalidArgument(errorMessage, null);
                        }

                        break;
                    }
                default:
                    {
                        ThrowErrorInvalidParameterSet();
                        break;
                    }
            }

        }
    }
}
