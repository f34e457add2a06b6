/*
 * Links a directory group to a VM pool through the group's tag. CanDoAction first makes sure the
 * group has its default tag, then defers to the base checks. ExecuteCommand runs AddPermission
 * with a fixed role when the group is not yet in the database, then reads the group's tag and maps
 * it to the pool. The IsInternal flag, copied in the constructor, picks between internal and
 * regular audit log types for success and failure.
 */
using VdcCommon.VdcAction;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcDAL.DbBroker.AuditLogHandling;

namespace VdcBLL
{
    [CustomLogField("VmPoolName")]
    internal class AttachVmPoolToAdGroupCommand : AdGroupsHandlingOperationBase
    {
        private string mVmPoolName;
        private bool _internal;

        internal AttachVmPoolToAdGroupCommand(VmPoolToAdGroupParameters parameters)
            : base(parameters)
        {
            _internal = parameters.IsInternal;
        }

        protected VmPoolToAdGroupParameters VmPoolToAdGroupParameters
        {
            get { return Parameters as VmPoolToAdGroupParameters; }
        }

        /// <summary>
        /// Get the VM-pool name
        /// </summary>
        public string VmPoolName
        {
            get
            {
                // A missing pool leaves the name null, so each later read queries again.
                if (mVmPoolName == null)
                {
                    vm_pools vmPool = DbFacade.Instance.GetVmPoolByVmPoolId(VmPoolId);
                    if (vmPool != null)
                    {
                        mVmPoolName = vmPool.vm_pool_name;
                    }
                }
                return mVmPoolName;
            }
        }

        protected int VmPoolId
        {
            get
            {
                return VmPoolToAdGroupParameters.VmPoolId;
            }
        }

        protected override bool CanDoAction()
        {
            // Runs before the base check so that the tag read in ExecuteCommand exists; it takes
            // the group from the parameters, not from the lazy AdGroup property.
            AdGroupsHandlingCommandBase.initAdGroup(VmPoolToAdGroupParameters.AdGroup, Parameters);
            return base.CanDoAction();
        }

        /// <summary>
        /// execute command
        /// </summary>
        protected override void ExecuteCommand()
        {
            AdGroupsHandlingOperationBase.AddAdGroupToDBWithPermissionIfNeeded(AdGroup, Parameters.SessionId);
            tags tag = DbFacade.Instance.GetAdElementTagByAdElement(AdGroup.id);
            // Relies on the tag made or found in CanDoAction for this group.
            DbFacade.Instance.AddTagsVmPoolMap(new tags_vm_pool_map(tag.tag_id, VmPoolId));
            Succeeded = true;
        }

        /// <summary>
        /// describe the audit-log type
        /// </summary>
        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                if (!Succeeded)
                {
                    return _internal ? AuditLogType.USER_ATTACH_AD_GROUP_TO_VM_POOL_FAILED_INTERNAL : AuditLogType.USER_ATTACH_AD_GROUP_TO_POOL_FAILED;
                }

                return _internal ? AuditLogType.USER_ATTACH_AD_GROUP_TO_VM_POOL_INTERNAL : AuditLogType.USER_ATTACH_AD_GROUP_TO_POOL;
            }
        }
    }

}
