using System;
using VdcCommon.VdcAction;
using VdcDAL;
using VdcDAL.DbBroker;

namespace VdcBLL
{
    internal class DetachVmFromAdGroupCommand : AdGroupsHandlingCommandBase
    {
        #region Constructors (1)

        /// <summary>
        /// The Constractor
        /// </summary>
        /// <param name="parameters">the parameters</param>
        internal DetachVmFromAdGroupCommand(VmToAdElementParameters parameters)
            : base(parameters)
        {
            VmId = parameters.VmId;
        }
        #endregion  Constructors
        #region AController Members

        /// <summary>
        /// The can do action.  
        /// </summary>
        /// <returns> <c>true</c>  if the command can be executed <c>false</c> otherwise</returns>
        protected override bool CanDoAction()
        {
            // Nothing is checked beforehand, so a group with no tag fails only when the command
            // runs.
            return true;
        }

        /// <summary>
        /// Execute the command.  
        /// </summary>
        protected override void ExecuteCommand()
        {
            // Looks up the tag by AdElementId from the parameters, not through AdGroup.
            _tag = DbFacade.Instance.GetAdElementTagByAdElement((Parameters as VmToAdElementParameters).AdElementId);
            DbFacade.Instance.DetachVmFromTag(_tag.tag_id, VmId);
            Succeeded = true;
        }

        /// <summary>
        /// Setting the Audit Log Type value
        /// </summary>
        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                if (!Succeeded)
                    return AuditLogType.USER_DETACH_AD_GROUP_FROM_VM_FAILED;

                return AuditLogType.USER_DETACH_AD_GROUP_FROM_VM;
            }
        }

        #endregion  Methods
    }
}
