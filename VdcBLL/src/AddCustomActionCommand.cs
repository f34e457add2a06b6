/*
 * Checks and stores a new custom action. CanDoAction rejects it when an action with the same name
 * and tab already exists. ExecuteCommand inserts the action object carried in the parameters, and
 * AuditLogTypeValue reports create or create-failed depending on whether the insert completed.
 */
using System;
using VdcDAL;
using VdcDAL.DbBroker;

namespace VdcBLL
{
    //Adds a new custom action to the system
    internal class AddCustomActionCommand : CustomActionOperationCommandBase
    {
        internal AddCustomActionCommand(VdcCommon.VdcAction.CustomActionOperationParameters parameters)
            : base(parameters)
        {
        }
        protected override bool CanDoAction()
        {
            // The lookup matches name and tab together, so the same name on a different tab is
            // accepted.
            if (VdcDAL.DbBroker.DbFacade.Instance.GetcustomActionsByNameAndTab(CustomAction.action_name, CustomAction.tab) != null) //Check if there's another Custom Action with the new name and tab
            {
                AddErrorMessages(VdcBllMessages.VAR__ACTION__CREATE, VdcBllMessages.CUSTOM_ACTION_NAME_TAB_DUPLICATE);
                return false;
            }
            return true;
        }
        protected override void ExecuteCommand()
        {
            VdcDAL.DbBroker.DbFacade.Instance.AddCustomAction(CustomAction);
            Succeeded = true;
        }

        /// <summary>
        /// The failed type is reported whenever ExecuteCommand did not get past AddCustomAction to
        /// set Succeeded.
        /// </summary>
        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                return (Succeeded ? AuditLogType.CUSTOM_ACTION_CREATE : AuditLogType.CUSTOM_ACTION_CREATE_FAILED);
            }
        }
    }
}
