/*
 * Attaches actions to an existing role and then writes the role's actions. Actions and role come
 * either as ids or as CLIAction objects with a CLIRole, and QProcessRecord turns both into RoleId
 * and ActionIdList. AttachMultipleActionsToRole runs only if ValidateIfRoleActionsChangeable
 * accepts the role and the details check did not find an action already attached.
 */
using System;
using System.Collections.Generic;
using System.Management.Automation;
using VdcCommon.VdcAction;
using VdcDAL;
using VdcFrontend;

namespace CalvaRix
{
    // Cmdlet to Attach action to a role
    [Cmdlet("Attach", "Actions", DefaultParameterSetName = "details")]
    public class PSCmdlet_Attach_actions : PSMultiLevelAdmin
    {
        // Cmdlet Parameters
        private List<VdcActionType> _actionIdList = null;
        private List<CLIAction> _actionObjectList = null;
        private CLIRole _roleObject = null;
        private Guid _roleId;

        [Parameter(Position = 0, ParameterSetName = "details", Mandatory = true, ValueFromPipelineByPropertyName = true, HelpMessage = "Action Id")]
        public List<VdcActionType> ActionIdList
        {
            get { return _actionIdList; }
            set { _actionIdList = value; }
        }
        [Parameter(Position = 1, ParameterSetName = "details", Mandatory = true, ValueFromPipelineByPropertyName = true, HelpMessage = "Role Id")]
        public Guid RoleId
        {
            get { return _roleId; }
            set { _roleId = value; }
        }
        [Parameter(Position = 0, ParameterSetName = "object", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true, HelpMessage = "Action Object")]
        public List<CLIAction> ActionObjectList
        {
            get { return _actionObjectList; }
            set { _actionObjectList = value; }
        }

        [Parameter(Position = 1, ParameterSetName = "object", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true, HelpMessage = "Role Object")]
        public CLIRole RoleObject
        {
            get { return _roleObject; }
            set { _roleObject = value; }
        }

        protected override string getErrorType()
        {
            return "UnableToAttachActions";
        }

        protected override void QProcessRecord()
        {
            // Stays false in the object set, where attached actions are filtered out one by one
            // instead of blocking the whole call.
            bool ActionAttachedToRole = false;
            switch (ParameterSetName)
            {
                case "details":
                    {
                        // Only the first id in the list is checked, and an empty list checks id 0.
                        // ValidateActionNotAttachedToRole returns true when the action is not
                        // attached, hence the negation.
                        ActionAttachedToRole = !ValidateActionNotAttachedToRole(RoleId, ActionIdList.Count < 1 ? 0 : (int)ActionIdList[0]);
                        break;
                    }

                case "object":
                    {
                        // The role is addressed from here on by this id alone.
                        RoleId = new Guid(RoleObject.Id);
                        ActionIdList = new List<VdcActionType>();
                        // Each action id is converted to VdcActionType by numeric value and kept
                        // only if ValidateActionNotAttachedToRole accepts it, so actions already
                        // on the role are dropped from the request.
                        foreach (CLIAction actionObject in ActionObjectList)
                        {
                            VdcActionType actionElem = (VdcActionType)Enum.ToObject(typeof(VdcActionType), actionObject.ActionId);
                            if (ValidateActionNotAttachedToRole(RoleId, actionObject.ActionId))
                            {
                                ActionIdList.Add(actionElem);
                            }
                        }
                        break;
                    }
                default:
                    {
                        ThrowErrorInvalidParameterSet();
                        return;
                    }

            }
            {
                if (ValidateIfRoleActionsChangeable(RoleId) && !ActionAttachedToRole)
                {
                    // The roles object carries only RoleId; its description and name are empty
                    // strings.
                    var result = RunAction(VdcActionType.AttachMultipleActionsToRole,
                                                   new RoleWithMultipleActionsParameters(new roles(string.Empty, RoleId,
                                                                                                   string.Empty),
                                                                                         ActionIdList));
                    // After success WriteRoleActions reads the role's actions by id; a failed or
                    // null result writes nothing.
                    if (result != null && result.Succeeded)
                        WriteRoleActions(RoleId);
                }
            }

        }

    }
}
