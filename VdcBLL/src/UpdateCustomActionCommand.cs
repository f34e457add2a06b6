/*
 * Updates a stored custom action from the object carried in the parameters. CanDoAction requires a
 * row with that action's id and rejects the update when a different action already has the same
 * name and tab; keeping the name and tab on the same action passes. ExecuteCommand writes the
 * object and marks success, which selects the audit type.
 */
using System;
using VdcDAL;
using VdcDAL.DbBroker;

namespace VdcBLL
{
    //Updates an existing custom action's properties
    internal class UpdateCustomActionCommand : CustomActionOperationCommandBase
    {
        internal UpdateCustomActionCommand(VdcCommon.VdcAction.CustomActionOperationParameters parameters)
            : base(parameters)
        {
        }

        protected override bool CanDoAction()
        {
            bool returnValue = true;

            custom_actions action = (CustomAction == null ? null : VdcDAL.DbBroker.DbFacade.Instance.GetCustomActionById(CustomAction.action_id));
            if (action == null)
            {
                AddInvalidIdErrorMessages(VdcBllMessages.VAR__ACTION__UPDATE);
                returnValue = false;
            }
            else
            {
                custom_actions tmp = VdcDAL.DbBroker.DbFacade.Instance.GetcustomActionsByNameAndTab(CustomAction.action_name, CustomAction.tab);
                // The action variable is reused for the name-and-tab match: renaming action 7 to a
                // name held by action 9 on the same tab finds id 9, which differs from 7, so the
                // update is rejected.
                action = tmp;
                if (tmp != null && action.action_id != CustomAction.action_id) //Check if there's another Custom Action with the new name and tab
                {
                    AddErrorMessages(VdcBllMessages.VAR__ACTION__UPDATE, VdcBllMessages.CUSTOM_ACTION_NAME_TAB_DUPLICATE);
                    returnValue = false;
                }
            }

            return returnValue;
        }

        protected override void ExecuteCommand()
        {
            // Writes the caller's object as given; the checks above cover only existence and
            // name-and-tab uniqueness.
            VdcDAL.DbBroker.DbFacade.Instance.UpdateCustomAction(CustomAction);
            Succeeded = true;
        }

        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                return (Succeeded ? AuditLogType.CUSTOM_ACTION_UPDATE : AuditLogType.CUSTOM_ACTION_UPDATE_FAILED);
            }
        }
    }
}
