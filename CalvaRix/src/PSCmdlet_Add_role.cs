/*
 * Creates a role, optionally granting it a set of actions, and writes the new role out. Input
 * comes either as a name, action ids and description, or as a CLIRole with CLIAction objects, and
 * QProcessRecord turns both forms into RoleObject and ActionIdList. With at least one action id it
 * runs AddRoleWithActions, otherwise plain AddRole. On success the returned Guid is passed to
 * WriteRole.
 */
using System;
using System.Collections.Generic;
using System.Management.Automation;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcFrontend;

namespace CalvaRix
{
    // Handle Cmdlet 'add role'
    [Cmdlet(VerbsCommon.Add, "Role", DefaultParameterSetName = "details")]
    public class PSCmdlet_Add_role : PSMultiLevelAdmin
    {
        // Cmdlet parameters
        private string _name;
        private string _description;
        private CLIRole _roleObject;
        private List<VdcActionType> _actionIdList;
        private List<CLIAction> _actionObjectList;

        /// <summary>
        /// The name is limited to 1 to 126 characters.
        /// </summary>
        [ValidateNotNullOrEmpty]
        [ValidatePattern("[a-zA-Z0-9]+")]
        [Parameter(Position = 0, ParameterSetName = "details", Mandatory = true, ValueFromPipelineByPropertyName = true, HelpMessage = "The role name")]
        [ValidateLength(1, 126)]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        [Parameter(Position = 1, ParameterSetName = "details", Mandatory = true, ValueFromPipelineByPropertyName = true, HelpMessage = "Action Id")]
        public List<VdcActionType> ActionIdList
        {
            get { return _actionIdList; }
            set { _actionIdList = value; }
        }

        [Parameter(Position = 0, ParameterSetName = "object", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true, HelpMessage = "Role Object")]
        public CLIRole RoleObject
        {
            get { return _roleObject; }
            set { _roleObject = value; }
        }

        [Parameter(Position = 1, ParameterSetName = "object", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true, HelpMessage = "Action Object")]
        public List<CLIAction> ActionObjectList
        {
            get { return _actionObjectList; }
            set { _actionObjectList = value; }
        }


        [Parameter(ParameterSetName = "details", Mandatory = false, ValueFromPipelineByPropertyName = true, HelpMessage = "The role description")]
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        protected override string getErrorType()
        {
            return "UnableToAddRole";
        }

        protected override void QProcessRecord()
        {
            switch (ParameterSetName)
            {


                case "details":
                    {
                        // Building a CLIRole from the detail parameters lets the shared step below
                        // read name and description the same way for both parameter sets.
                        RoleObject = new CLIRole(Description, System.Guid.Empty, Name);

                        break;
                    }
                case "object":
                    {
                        // Each CLIAction's numeric ActionId becomes the VdcActionType member with
                        // that value; for example an ActionId of 5 becomes the enum member whose
                        // value is 5. A null object list leaves ActionIdList empty, which leads to
                        // AddRole with no actions.
                        ActionIdList = new List<VdcActionType>();
                        if (ActionObjectList != null)
                        {
                            foreach (CLIAction actionObject in ActionObjectList)
                            {
                                VdcActionType actionElem = (VdcActionType)Enum.ToObject(typeof(VdcActionType), actionObject.ActionId);
                                ActionIdList.Add(actionElem);
                            }
                        }
                        break;
                    }
                default:
                    {
                        // The return keeps the shared add step from running without a role.
                        ThrowErrorInvalidParameterSet();
                        return;
                    }
            }

            {
                var roleObj = new roles(RoleObject.Description, System.Guid.Empty, RoleObject.Name);
                // A null or empty list selects AddRole; any ids select AddRoleWithActions, so the
                // role and its actions are created in one action.
                var result = ActionIdList != null && ActionIdList.Count > 0
                                 ? RunAction(VdcActionType.AddRoleWithActions,
                                             new RoleWithMultipleActionsParameters(roleObj, ActionIdList))
                                 : RunAction(VdcActionType.AddRole, new RolesOperationsParameters(roleObj));
                // ActionReturnValue is cast to Guid as the new role's id; a failed or null result
                // writes nothing.
                if (result != null && result.Succeeded)
                    WriteRole((Guid)result.ActionReturnValue);
            }

        }
    }
}
