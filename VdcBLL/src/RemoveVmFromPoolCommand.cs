/*
 * Removes a VM from its pool, deleting its image-to-pool rows before the membership row. The
 * constructor looks up the VM's pool membership once and sets VmPoolId only when a mapping exists.
 * When none was found, ExecuteCommand does nothing and leaves Succeeded unset. CanRemoveVmFromPool
 * is static, and CanDoAction delegates to it.
 */
using System;
using System.Collections.Generic;
using VdcCommon.VdcAction;
using VdcDAL;
using VdcDAL.DbBroker;

namespace VdcBLL
{
    internal class RemoveVmFromPoolCommand : VmPoolCommandBase
    {
        internal RemoveVmFromPoolCommand(RemoveVmFromPoolParameters parameters)
            : base(parameters)
        {
            VmId = parameters.VmId;
            vm_pool_map vmPoolMap = DbFacade.Instance.GetVmPoolsMapByVmGuid(parameters.VmId);
            if (vmPoolMap != null)
            {
                VmPoolId = vmPoolMap.vm_pool_id;
            }
        }

        private RemoveVmFromPoolParameters RemoveVmFromPoolParameters
        {
            get { return Parameters as RemoveVmFromPoolParameters; }
        }

        /// <summary>
        /// messages must not be null: unlike CanAddVmToPool, every message is added without a
        /// check.
        /// </summary>
        public static bool CanRemoveVmFromPool(Guid vmId, List<string> messages)
        {
            // returnValue means "blocked" and is negated on return. For example, a pooled VM that
            // is not running gives false here and true to the caller.
            bool returnValue = false;
            if (DbFacade.Instance.GetVmPoolsMapByVmGuid(vmId) == null)
            {
                // A VM with no pool map but with a time-leased entry (looked up with pool id 0) is
                // not blocked, so the method returns true for it.
                if (DbFacade.Instance.getTimeLeasedVmPoolMapByIdAndVmPoolId(vmId, 0) == null)
                {
                    messages.Add(VdcBllMessages.ACTION_TYPE_FAILED_VM_NOT_IN_POOL.ToString());
                    returnValue = true;
                }
            }
            else
            {
                // For a pooled VM, the only blocker is that it is running.
                returnValue = RemoveVmCommand.IsVmRunning(vmId);
                if (returnValue)
                {
                    messages.Add(VdcBllMessages.ACTION_TYPE_FAILED_CANT_REMOVE_RUNNING_VM_FROM_POOL.ToString());
                }
            }
            return !returnValue;
        }

        protected override bool CanDoAction()
        {
            return CanRemoveVmFromPool(RemoveVmFromPoolParameters.VmId, ReturnValue.CanDoActionMessages);
        }

        protected override void ExecuteCommand()
        {
            if (VmPoolId.HasValue)
            {
                //remove image_vm_pool_map
                List<image_vm_pool_map> image_vm_pool_maps = DbFacade.Instance.GetImageVmPoolMapByVmId(VmId);
                // Image map rows are removed one at a time by image guid, all before the
                // membership row is deleted.
                foreach (image_vm_pool_map iptm in image_vm_pool_maps)
                {
                    DbFacade.Instance.RemoveImageVmPoolMap(iptm.image_guid);
                }
                DbFacade.Instance.RemoveVmFromPool(VmId);
                Succeeded = true;
            }
        }

        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                if (!Succeeded)
                {
                    return AuditLogType.USER_FAILED_TO_REMOVE_VM_FROM_POOL;
                }

                return AuditLogType.USER_REMOVE_VM_FROM_POOL;
            }
        }
    }
}
