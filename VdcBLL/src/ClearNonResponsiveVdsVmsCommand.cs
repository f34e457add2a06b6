/*
 * Clears the virtual machines of a host that stopped responding. Each VM the database lists as
 * running on the host is marked Down and its pool is updated, and VMs flagged for auto start are
 * collected for a restart. CanDoAction accepts only an existing host in NonResponsive status.
 * After the loop the host is marked as having its VMs cleared, and the collected VMs are started
 * in one batch.
 */
using System.Collections.Generic;
using DbBroker = VdcDAL.DbBroker;

namespace VdcBLL
{
    using VdcCommon;
    using VdcCommon.VdcAction;
    using VdcDAL;
    using VdcUtils;
    using VdcCommon.Errors;
    using VdcCommon.VDSCommands;
    using VdcDAL.DbBroker.AuditLogHandling;
    
    internal class ClearNonResponsiveVdsVmsCommand : VdsCommand
    {

        internal ClearNonResponsiveVdsVmsCommand( VdsActionParameters parameters)
            : base(parameters)
        {

        }

        public override AuditLogType AuditLogTypeValue
        {
            get 
            {
                if (!Succeeded)
                {
                    return AuditLogType.FENCE_VDS_VM_CLEANUP_FAILED;
                }
                return AuditLogType.FENCE_VDS_VM_CLEANUP_FINISHED;            
            }  
        }

        protected override void ExecuteCommand()    
        {
            List<VM> vms  = DbBroker.DbFacade.Instance.Getvms_running_on_vds(VdsId);
            // Sorting with VmsComparer and then reversing walks the VMs in the opposite of the
            // comparer's order.
            vms.Sort(new VmsComparer());
            vms.Reverse();

            List<VdcActionParametersBase> vmParams = new List<VdcActionParametersBase>();
            foreach (VM vm in vms)
            {
                //Set the VM to be auto start if necessary
                if (vm.auto_startup == true ){
                    // Only VMs with auto_startup true are queued here, and they are started after
                    // the loop.
                    vmParams.Add(new RunVmParams(vm.vm_guid));
                }

                VDSReturnValue r = Backend.Instance.ResourceManager.RunVdsCommand
                                          (VDSCommandType.SetVmStatus, new SetVmStatusVDSCommandParameters(vm.vm_guid, VMStatus.Down));
                // The per-VM log entry is written only when a result came back and it succeeded,
                // while pool processing runs either way.
                if (r != null && r.Succeeded)
                {
                    LogSettingVmToDown(Vds.vds_id,vm.vm_guid);
                }

                VmPoolHandler.ProcessVmPoolOnStopVm(vm.vm_guid);
            }
            Backend.Instance.ResourceManager.RunVdsCommand(VDSCommandType.UpdateVdsVMsCleared, new UpdateVdsVMsClearedVDSCommandParameters(VdsId));

            // RunVm is called only when at least one VM was queued.
            if (vmParams.Count > 0)
            {
                Backend.Instance.RunMultipleActions(VdcActionType.RunVm, vmParams);
            }
            // Succeeded is set whatever the individual status changes returned, so the audit entry
            // reports the cleanup as finished.
            Succeeded = true;

        }

        protected override bool CanDoAction()
        {
            bool returnValue = true;
            if (Vds == null)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_VDS_NOT_EXIST.ToString());
                returnValue = false;
            }
            else if (Vds.status != VDSStatus.NonResponsive)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_VDS_NOT_NON_RESPONSIVE.ToString());
                returnValue = false;
            }

            return returnValue;
        }
    }
}
