/*
 * Attaches an existing VM to a pool and records each of its disk images against the VM in the
 * image-to-pool map. CanAddVmToPool is static so other code can run the same checks, and
 * CanDoAction delegates to it. ExecuteCommand writes the pool membership, reloads the VM's disks
 * and adds one image_vm_pool_map row per disk. Both end phases set Succeeded to true.
 */
using System;
using System.Collections.Generic;
using VdcCommon.VdcAction;
using VdcDAL;
using VdcDAL.DbBroker;

namespace VdcBLL
{
    internal class AddVmToPoolCommand : VmPoolCommandBase
    {
        internal AddVmToPoolCommand(AddVmToPoolParameters parameters)
            : base(parameters)
        {
            VmId = parameters.VmId;
        }
        private AddVmToPoolParameters AddVmToPoolParameters
        {
            get { return Parameters as AddVmToPoolParameters; }
        }

        /// <summary>
        /// Every check runs instead of stopping at the first, so messages can collect several
        /// reasons. Pass null for messages when only the verdict is wanted. A null poolId skips the
        /// cluster check.
        /// </summary>
        public static bool CanAddVmToPool(Guid vmId, List<string> messages, int? poolId)
        {
            bool returnValue = true;
            bool running = RemoveVmCommand.IsVmRunning(vmId);
            if (running)
            {
                returnValue = false;
                if (messages != null)
                {
                    messages.Add(VdcBllMessages.ACTION_TYPE_FAILED_VM_IS_RUNNING.ToString());
                }
            }
            if (DbFacade.Instance.GetVmPoolsMapByVmGuid(vmId) != null)
            {
                returnValue = false;
                if (messages != null)
                {
                    messages.Add(VdcBllMessages.ACTION_TYPE_FAILED_VM_IS_IN_POOL.ToString());
                }
            }
            if (poolId != null)
            {
                VM vm = DbFacade.Instance.GetvmsBy_vm_guid(vmId);
                if (vm != null)
                {
                    vm_pools pool = DbFacade.Instance.GetVmPoolByVmPoolId(poolId.Value);
                    // A VM may only join a pool in its own cluster. A missing VM or a missing pool
                    // passes this check.
                    if (pool!=null &&pool.vds_group_id != vm.vds_group_id)
                    {
                        returnValue = false;
                        if (messages != null)
                        {
                            messages.Add(VdcBllMessages.ACTION_TYPE_FAILED_CANT_ADD_VM_FROM_DIFFERENT_CLUSTER.ToString());
                        }
                    }
                }
            }

            return returnValue;
        }
        protected override bool CanDoAction()
        {
            return CanAddVmToPool(AddVmToPoolParameters.VmId, ReturnValue.CanDoActionMessages, AddVmToPoolParameters.VmPoolId);

        }

        protected override void ExecuteCommand()
        {
            // VmPoolId is nullable, so .Value throws if no pool id has been set.
            DbFacade.Instance.AddVmToPool(VmId, VmPoolId.Value);

            // Disks are loaded from the database first because the loop below enumerates the VM's
            // disk images.
            VmHandler.updateDisksFromDb(Vm);


            //create image_vm_pool_map
            foreach (DiskImage diskImage in Vm)
            {

                // Each row stores the disk's image guid and drive mapping with the VM id.
                // RemoveVmFromPoolCommand later reads these rows back by VM id to delete them.
                DbFacade.Instance.AddImageVmPoolMap(
                    new image_vm_pool_map(diskImage.image_guid, diskImage.internal_drive_mapping, VmId));
            }

            Succeeded = true;
        }

        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                if (!Succeeded)
                {
                    return AuditLogType.USER_FAILED_TO_ADD_VM_TO_POOL;
                }

                return AuditLogType.USER_ADD_VM_TO_POOL;
            }
        }

        protected override void EndSuccessfully()
        {
            Succeeded = true;
        }

        protected override void EndWithFailure()
        {
            Succeeded = true;
        }
    }
}
