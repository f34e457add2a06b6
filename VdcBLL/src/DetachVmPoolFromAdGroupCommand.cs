/*
 * Removes the link between a directory group's tag and a VM pool and reports the outcome to the
 * audit log; the pool id and the group come from VmPoolToAdGroupBaseCommand.
 */
using VdcCommon.VdcAction;
using VdcDAL.DbBroker;

namespace VdcBLL
{
    internal class DetachVmPoolFromAdGroupCommand : VmPoolToAdGroupBaseCommand
    {
        internal DetachVmPoolFromAdGroupCommand(VmPoolToAdElementParameters parameters)
            : base(parameters)
        {
        }

        protected override void ExecuteCommand()
        {
            // The tag is looked up by the group's id, so the group must resolve from the
            // parameters.
            VdcDAL.tags tag = DbFacade.Instance.GetAdElementTagByAdElement(AdGroup.id);
            DbFacade.Instance.RemoveTagsVmPoolMap(tag.tag_id, VmPoolId);
            Succeeded = true;
        }

        public override VdcDAL.AuditLogType AuditLogTypeValue
        {
            get
            {
                if (!Succeeded)
                {
                    return VdcDAL.AuditLogType.USER_DETACH_AD_GROUP_FROM_VM_POOL_FAILED;
                }
                return VdcDAL.AuditLogType.USER_DETACH_AD_GROUP_FROM_VM_POOL;
            }
        }
    }
}
