/*
 * Shared base for custom action commands: it resolves the action they work on, exposes its name
 * and builds validation messages. CustomAction loads the action by CustomActionId from the
 * database on first access and keeps it in mCustomAction; subclasses can override it to take the
 * action from their parameters instead. The CustomLogField attribute names the CustomActionName
 * property.
 */
using VdcDAL;
using VdcDAL.DbBroker;
using VdcDAL.DbBroker.AuditLogHandling;

namespace VdcBLL
{
    [CustomLogField("CustomActionName")]
    internal abstract class CustomActionsCommandBase : CommandBase
    {
        private custom_actions mCustomAction;
        protected virtual custom_actions CustomAction
        {
            get
            {
                // Only a non-null result is cached, so when the id is null or no row is found each
                // later access checks or queries again.
                if (mCustomAction == null)
                {
                    if (CustomActionId != null)
                    {
                        mCustomAction = VdcDAL.DbBroker.DbFacade.Instance.GetCustomActionById((int)CustomActionId);
                    }
                }
                return mCustomAction;
            }
        }
        protected int? CustomActionId
        {
            get
            {
                return CustomActionCommandParameters.CustomActionId;
            }
        }

        public string CustomActionName
        {
            get
            {
                // Returns null rather than throwing when no action could be resolved.
                return CustomAction == null ? null : CustomAction.action_name;
            }
        }

        private VdcCommon.VdcAction.CustomActionParamatersBase CustomActionCommandParameters
        {
            get { return Parameters as VdcCommon.VdcAction.CustomActionParamatersBase; }
        }

        internal CustomActionsCommandBase(VdcCommon.VdcAction.CustomActionParamatersBase parameters)
            : base(parameters)
        {
        }
        /// <summary>
        /// Adds three messages in a fixed order: the generic failure marker, the operation verb,
        /// then the reason.
        /// </summary>
        protected void AddErrorMessages(VdcBllMessages messageActionTypeParameter, VdcBllMessages messageReason)
        {
            ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VAR__ACTION__ACTION_TYPE_FAILED.ToString());
            ReturnValue.CanDoActionMessages.Add(messageActionTypeParameter.ToString());
            ReturnValue.CanDoActionMessages.Add(messageReason.ToString());
        }

        /// <summary>
        /// Shortcut that uses the invalid id reason.
        /// </summary>
        protected void AddInvalidIdErrorMessages(VdcBllMessages messageActionTypeParameter)
        {
            AddErrorMessages(messageActionTypeParameter, VdcBllMessages.IRS_INVALID_ID);
        }

    }
}
