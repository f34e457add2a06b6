/*
 * Links a directory group to a single VM by mapping the group's tag to the VM id. CanDoAction
 * checks that the VM exists, ensures the group's default tag, loads that tag into _tag, and
 * refuses when the tag is already on the VM. ExecuteCommand adds the group's default permission if
 * the group is not stored yet, then maps _tag to the VM.
 */
using VdcCommon.VdcAction;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcDAL.DbBroker.AuditLogHandling;

namespace VdcBLL
{
    internal class AttachVmToAdGroupCommand : AdGroupsHandlingOperationBase
    {
        internal AttachVmToAdGroupCommand(VmToAdGroupParameters parameters)
            : base(parameters)
        {
            VmId = parameters.VmId;
        }

        protected VmToAdGroupParameters VmToAdGroupParams
        {
            get { return Parameters as VmToAdGroupParameters; }
        }

        #region AController Members
        protected override bool CanDoAction()
        {
            bool returnValue = true;
            VmStatic VMS = DbFacade.Instance.GetVmStaticById(VmId);
            // A missing VM records a message, but the tag setup below still runs.
            if (VMS == null)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VM_DOES_NOT_EXIST.ToString());
                returnValue = false;
            }

            AdGroupsHandlingCommandBase.initAdGroup(VmToAdGroupParams.AdGroup, Parameters);
            _tag = DbFacade.Instance.GetAdElementTagByAdElement(VmToAdGroupParams.AdGroup.id);
            // The duplicate check runs only when the VM exists, so a missing VM yields only the VM
            // message.
            if (returnValue && DbFacade.Instance.GetTagVmByTagIdAndByvmId(_tag.tag_id, VmId) != null)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.TAG_ALREADY_ATTACHED.ToString());
                returnValue = false;
            }

            return returnValue;
        }

        /// <summary>
        /// execute commad
        /// </summary>
        protected override void ExecuteCommand()
        {
            AdGroupsHandlingOperationBase.AddAdGroupToDBWithPermissionIfNeeded(AdGroup, Parameters.SessionId);
            // _tag comes from CanDoAction, which must have run on this instance first.
            tags_vm_map map = new tags_vm_map(_tag.tag_id, VmId);
            DbFacade.Instance.AttachVmToTag(map);
            Succeeded = true;
        }

        /// <summary>
        /// a property to describe the audit log type value.
        /// </summary>
        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                if (!Succeeded)
                    return AuditLogType.USER_ATTACH_AD_GROUP_TO_VM_FAILED;

                return AuditLogType.USER_ATTACH_AD_GROUP_TO_VM;
            }
        }
        #endregion
    }
}
