/*
 * Detaches a set of actions from one role. Both parameter sets end with a role id and a list of
 * VdcActionType values. The details set binds them directly, while the object set builds them from
 * RoleObject and each CLIAction. The detach action runs only after ValidateIfRoleActionsChangeable
 * accepts the role. The role's actions are written back only when the action returns a result that
 * reports success.
 */
using System;
using System.Collections.Generic;
using System.Management.Automation;
using VdcCommon.VdcAction;
using VdcDAL;
using VdcFrontend;


namespace CalvaRix
{
    // Cmdlet for detaching an action from a role
    [Cmdlet("Detach", "Actions", DefaultParameterSetName = "details")]
    public class PSCmdlet_Detach_actions : PSMultiLevelAdmin
    {
        // Cmdlet Parameters
        private List<VdcActionType> _actionIdList = null;
        /// <summary>
        /// Filled only in the object set, where its entries are converted one by one into
        /// ActionIdList.
        /// </summary>
        private List<CLIAction> _actionObjectList = null;
        private CLIRole _roleObject = null;
        /// <summary>
        /// A value type, so it holds Guid.Empty until it is bound or set from RoleObject.Id.
        /// </summary>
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

        /// <summary>
        /// This label names the error raised when this cmdlet fails.
        /// </summary>
        protected override string getErrorType()
        {
            return "UnableToDetachActions";
        }
        /// <summary>
        /// Detaches action groups from a role after checking that its actions may be changed.
        /// </summary>
        protected override void QProcessRecord()
        {
            switch (ParameterSetName)
            {

                case "details":
                    // The details set already has RoleId and ActionIdList bound, so nothing needs
                    // preparing.
                    break;
                case "object":
                    {
                        // The object set takes the role id from RoleObject and converts each
                        // CLIAction id to VdcActionType; nothing is filtered, unlike
                        // Attach-Actions.
                        RoleId = new Guid(RoleObject.Id);
                        // Starts a fresh list in the object set, so the converted ids are the only
                        // entries sent to the action.
                        ActionIdList = new List<VdcActionType>();
                        foreach (CLIAction actionObject in ActionObjectList)
                        {
                            // Enum.ToObject does not check that the number is a defined member, so
                            // an unknown ActionId still becomes a VdcActionType carrying that
                            // number.
                            VdcActionType actionElem = (VdcActionType)Enum.ToObject(typeof(VdcActionType), actionObject.ActionId);
                            ActionIdList.Add(actionElem);
                        }
                        break;
                    }
                default:
                    {
                        ThrowErrorInvalidParameterSet();
                        // Returns rather than breaks so the shared detach step is skipped.
                        return;
                    }
            }

            {
                // When the role's actions may not be changed, no action runs and nothing is
                // written.
                if (ValidateIfRoleActionsChangeable(RoleId))
                {
                    // The roles record is built with empty strings around RoleId, so the id is the
                    // only role field supplied to the action.
                    var result = RunAction(VdcActionType.DetachMultipleActionsFromRole,
                                           new RoleWithMultipleActionsParameters(new roles(string.Empty, RoleId,
                                                                                           string.Empty), ActionIdList));
                    // A null result or a failed one leaves the pipeline empty, so the caller sees
                    // no role actions.
                    if (result != null && result.Succeeded)
                        WriteRoleActions(RoleId);
                }
            }

        }



    }
}
