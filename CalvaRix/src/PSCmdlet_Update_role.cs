/*
 * Updates a role's name and description from a piped CLIRole and writes the updated role back.
 * UpdateRole runs only when ValidateIfRoleActionsChangeable accepts the role id; otherwise no
 * action runs here. After success WriteRole reads the role again by its id.
 */
using System.Management.Automation;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcFrontend;
using System;


namespace CalvaRix
{
    /// <summary>
    /// "object" is both the default and the only parameter set.
    /// </summary>
    [Cmdlet(VerbsData.Update, "Role", DefaultParameterSetName = "object")]
    public class PSCmdlet_Update_role : PSMultiLevelAdmin
    {
        private CLIRole _roleObject = null;

        [Parameter(Position = 0, ParameterSetName = "object", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true, HelpMessage = "Role Object")]
        public CLIRole RoleObject
        {
            get { return _roleObject; }
            set { _roleObject = value; }
        }

        protected override string getErrorType()
        {
            return "UnableToUpdateRole";
        }
        protected override void QProcessRecord()
        {
            string parameterSetName = ParameterSetName;
            switch (parameterSetName)
            {

                case "object":
                    {
                        if (ValidateIfRoleActionsChangeable(new Guid(RoleObject.Id)))
                        {
                            // The roles object is built from RoleObject's description, id and
                            // name, so those are exactly the values sent in the update.
                            var result = RunAction(VdcActionType.UpdateRole,
                                                   new RolesOperationsParameters(new roles(RoleObject.Description,
                                                                                           new Guid(RoleObject.Id),
                                                                                           RoleObject.Name)));
                            if (result != null && result.Succeeded)
                                WriteRole(new Guid(RoleObject.Id));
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
