/*
 * Deletes a role given either by id or as a CLIRole, and writes the role as it was before removal.
 * For an id, a CLIRole with empty name and description is built so that both sets share one path.
 * The role is read with GetRoleById before RemoveRole runs, and that earlier copy is what gets
 * written after a successful removal.
 */
using System;
using System.Management.Automation;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcFrontend;

namespace CalvaRix
{
    // Handle Cmdlet 'Remove role'
    [Cmdlet(VerbsCommon.Remove, "Role", DefaultParameterSetName = "details")]
    public class PSCmdlet_Remove_role : PSMultiLevelAdmin
    {
        // Cmdlet parameters
        private Guid _roleId;
        private CLIRole _roleObject = null;


        [Parameter(Position = 0, ParameterSetName = "details", Mandatory = true, ValueFromPipelineByPropertyName = true, HelpMessage = "Role Id")]
        public Guid RoleId
        {
            get { return _roleId; }
            set { _roleId = value; }
        }

        [Parameter(Position = 0, ParameterSetName = "object", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true, HelpMessage = "Role Object")]
        public CLIRole RoleObject
        {
            get { return _roleObject; }
            set { _roleObject = value; }
        }

        protected override string getErrorType()
        {
            return "UnableToRemoveRole";
        }
        protected override void QProcessRecord()
        {

            switch (ParameterSetName)
            {

                case "object":
                    // A piped CLIRole is used as given.
                    break;
                case "details":
                    {
                        RoleObject = new CLIRole(string.Empty, RoleId, string.Empty);
                        break;
                    }
                default:
                    {
                        ThrowErrorInvalidParameterSet();
                        return;
                    }
            }


            // Description and name come from RoleObject, so in the details set they are empty
            // strings; the id identifies the role.
            var updatedRoleObj = new roles(RoleObject.Description, new Guid(RoleObject.Id), RoleObject.Name);
            // Querying before the removal keeps the role's full details for the output; if the
            // lookup yields nothing, clirole stays null.
            var getRoleByIdResult = Frontend.RunQuery(VdcQueryType.GetRoleById,
                         new MultilevelAdministrationByRoleIdParameters(new Guid(RoleObject.Id)));
            CLIRole clirole = null;
            if (getRoleByIdResult != null && getRoleByIdResult.ReturnValue != null && getRoleByIdResult.Succeeded)
            {
                clirole = new CLIRole((roles)getRoleByIdResult.ReturnValue);
            }
            var result = RunAction(VdcActionType.RemoveRole, new RolesOperationsParameters(updatedRoleObj));

            // Nothing is written when the action fails or returns null.
            if (result != null && result.Succeeded)
                WriteObject(clirole);
        }
    }

}
