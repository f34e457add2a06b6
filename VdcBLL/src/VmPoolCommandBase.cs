/*
 * Base for VM pool commands. It loads the pool from the database by the id in the parameters the
 * first time it is needed, and exposes the pool's name for logging and the command description.
 * Its static checks find a free VM for a user: GetVmToAttach walks the pool's VMs and calls
 * CanAttacheVmToUser on each. That check calls IsVmFree (no users, runnable, images pass) and then
 * requires the VM to be Down.
 */
using System;
using System.Collections.Generic;
using VdcCommon;
using VdcCommon.VdcAction;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcDAL.DbBroker.AuditLogHandling;
using VdcUtils;

namespace VdcBLL
{
    [CustomLogField("VmPoolName")]
    internal abstract class VmPoolCommandBase : CommandBase
    {
        private vm_pools mVmPool;
        protected vm_pools VmPool
        {
            get
            {
                // The loaded pool is cached; a null result is looked up again on the next read.
                if (mVmPool == null && VmPoolId != null)
                {
                    mVmPool = DbFacade.Instance.GetVmPoolByVmPoolId(VmPoolId.Value);
                }
                return mVmPool;
            }

            set
            {
                mVmPool = value;
            }
        }
        internal VmPoolParametersBase VmPoolParametersData { get { return Parameters as VmPoolParametersBase; } }

        protected virtual Nullable<int> VmPoolId
        {
            get { return VmPoolParametersData.VmPoolId; }
            // Assigning null throws, because value.Value is read on an empty nullable.
            set { VmPoolParametersData.VmPoolId = value.Value; }
        }
        public string VmPoolName
        {
            get
            {
                if (VmPool == null)
                    return null;

                return VmPool.vm_pool_name;
            }
        }
        protected override string Description
        {
            get
            {
                return VmPoolName;
            }
        }

        internal VmPoolCommandBase(VmPoolParametersBase parameters)
            : base(parameters)
        {
        }

        /// <summary>
        /// Returns the first VM, in the order the database gives them, that can be attached. It
        /// returns Guid.Empty when there are no mappings or none qualifies.
        /// </summary>
        public static Guid GetVmToAttach(int poolId)
        {
            List<vm_pool_map> mappings = DbFacade.Instance.GetVmPoolsMapByVmPoolId(poolId);
            if (mappings != null)
            {
                foreach (vm_pool_map mapping in mappings)
                {
                    if (CanAttacheVmToUser(mapping.vm_guid))
                    {
                        return mapping.vm_guid;
                    }
                }
            }
            return Guid.Empty;
        }

        protected static bool CanAttacheVmToUser(Guid vm_guid)
        {
            List<string> reasons = new List<string>();
            bool returnValue = IsVmFree(vm_guid, reasons);
            if (returnValue == true)
            {
                VmDynamic vmDynamic = DbFacade.Instance.GetVmDynamicById(vm_guid);
                // A free VM that is not Down is rejected.
                if (vmDynamic.status != VMStatus.Down)
                {
                    returnValue = false;
                }
            }
            return returnValue;
        }

        protected static bool IsVmFree(Guid vmId, List<string> messages)
        {
            bool returnValue;
            // Any user attached to the VM makes it locked.
            if (DbFacade.Instance.GetUsersByVmGuid(vmId).Count > 0)
            {
                returnValue = false;
                if (messages != null)
                    messages.Add(VdcBllMessages.ACTION_TYPE_FAILED_VM_IS_LOCKED.ToString());
            }
            else if (!CanRunPoolVm(vmId, messages))
            {
                returnValue = false;
            }
            else
            {
                List<DiskImage> disks = DbFacade.Instance.GetImagesByVmGuid(vmId);
                // The storage domain comes from the first disk; with no disks it is Guid.Empty,
                // and the last argument then passes false.
                System.Guid storageDomainId = disks.Count > 0 ? disks[0].storage_id.Value : System.Guid.Empty;
                returnValue = ImagesHandler.PerformImagesChecks(vmId, messages, DbFacade.Instance.GetvmsBy_vm_guid(vmId).storage_pool_id, storageDomainId, false, true, false, false, true, false, storageDomainId != System.Guid.Empty);
                // messages may be null; reasons are added only when a list is given.
                if (!returnValue && messages != null)
                {
                    messages.Add(VdcBllMessages.VAR__ENTITY__VM_POOL.ToString());
                    messages.Add(VdcBllMessages.VAR__ACTION__GET_VM.ToString());
                }
            }
            return returnValue;
        }

        protected static bool CanRunPoolVm(Guid vmId, List<string> messages)
        {
            VM vm = DbFacade.Instance.GetvmsBy_vm_guid(vmId);
            
            var parameters = new RunVmParams(vmId)
                                       {
                                           UseVnc = vm.isLinux() || vm.vm_type == VmType.Desktop
                                       };

            // The target host is the parameters' destination if set, otherwise the VM's dedicated
            // host.
            VdsSelector vdsSelector = new VdsSelector(vm, parameters.DestinationVdsId ?? vm.dedicated_vm_for_vds, true);
            return RunVmCommand.CanRunVm(vm, messages, parameters, vdsSelector);
        }

        protected override List<tags> GetTagsAttachedToObject()
        {
            // The pool id is passed as a string to the tag lookup.
            return DbFacade.Instance.GetTagsByVmPoolId(VmPoolParametersData.VmPoolId.ToString());
        }
    }
}
