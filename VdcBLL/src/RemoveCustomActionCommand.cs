/*
 * Deletes a custom action by id. CanDoAction resolves the action through the base class from
 * CustomActionId, reads it again by its own action_id, and fails with the invalid id message if
 * either is missing. ExecuteCommand deletes the row and marks success, which selects the audit
 * type.
 */
using VdcDAL;
using VdcDAL.DbBroker;

namespace VdcBLL
{
    internal class RemoveCustomActionCommand : CustomActionsCommandBase
    {
        internal RemoveCustomActionCommand(VdcCommon.VdcAction.CustomActionParamatersBase parameters)
            : base(parameters)
        {
        }

        protected override bool CanDoAction()
        {
            bool returnValue = true;

            // The second read is only reached when the base class found the action, so a null id
            // or missing row fails here.
            custom_actions action = (CustomAction == null ? null : VdcDAL.DbBroker.DbFacade.Instance.GetCustomActionById(CustomAction.action_id));
            if (action == null)
            {
                AddInvalidIdErrorMessages(VdcBllMessages.VAR__ACTION__REMOVE);
                returnValue = false;
            }

            return returnValue;
        }

        protected override void ExecuteCommand()
        {
            if (CustomActionId != null)
            {
                // CustomAction was cached by CanDoAction, so this uses the already loaded row's
                // id.
                VdcDAL.DbBroker.DbFacade.Instance.RemoveCustomAction((int)CustomAction.action_id);
                Succeeded = true;
            }
        }

        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                return (Succeeded ? AuditLogType.CUSTOM_ACTION_REMOVE : AuditLogType.CUSTOM_ACTION_REMOVE_FAILED);
            }
        }
    }
}
