/*
 * Stops a running VM through a three-level hierarchy. VmOperationCommandBase calls the subclass's
 * Perform only when the VM is up, paused or migrating away and its host record exists; otherwise
 * it returns the VM's status, or Down. StopVmCommandBase validates the status, destroys the VM on
 * its host and, during migration, also on the target host. It sends suspended or hibernated VMs
 * down a separate path that marks them ImageLocked. That path is completed by EndVmCommand, which
 * sets the VM to Down and clears its hibernation volume. StopVmCommand performs the destroy and
 * picks the audit type, with the hibernated path taking precedence.
 */
using System;
using VdcCommon.VdcAction;
using VdcCommon.VDSCommands;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcUtils;
using VdcCommon;

namespace VdcBLL
{
    internal abstract class VmOperationCommandBase : VmCommand
    {
        protected VmOperationParameterBase VmOperationParameters { get { return (Parameters as VmOperationParameterBase); } }
        internal VmOperationCommandBase(VmOperationParameterBase parameters)
            : base(parameters)
        {
            // VmId comes from the parameters in the constructor, so Vm can be loaded by the time
            // CanDoAction runs.
            base.VmId = parameters.VmId;
        }

        protected override void ExecuteVmCommand()
        {
            if (GetRunningOnVds())
            {
                Perform();
            }
            else
            {
                // Perform is skipped. The caller gets the VM's current status, or Down when the VM
                // no longer exists.
                ActionReturnValue = Vm != null ? (Object)Vm.status : VMStatus.Down; //vm not exist may happen due to lag of events
            }
        }

        protected virtual bool GetRunningOnVds()
        {
            if (VM.isStatusUpOrPaused(Vm.status) || Vm.status == VMStatus.MigratingFrom)
            {
                // VdsId must be set before Vds is read, because Vds is checked against it just
                // below. run_on_vds.Value throws if no host is recorded.
                VdsId = Vm.run_on_vds.Value;
                // There are more Vm sub-command which need to check if the host is null or not. for example StopVmCommand.
                //in case when failed to destroy vm, we should not fail the entire command but generate an event.
                // for example when stopping a VM that has been paused - the stop logic is complicated as there is no way to
                // actually stop it on the host. If we fail, we will never be able to move the vm to down within the DB. 
                if (Vds == null)
                {
                    return false;
                }
                return true;
            }
            return false;
        }

        protected abstract void Perform();
    }

    internal abstract class StopVmCommandBase : VmOperationCommandBase
    {
        /// <summary>
        /// Set only by ExecuteVmCommand on the hibernated path, and read by the audit type to
        /// choose the payload-deletion entries.
        /// </summary>
        protected bool SuspendedVm { get; private set; }

        internal StopVmCommandBase(VmOperationParameterBase parameters)
            : base(parameters)
        {
        }

        protected override bool CanDoAction()
        {
            bool retValue = true;
            // Up states, Paused, NotResponding and Suspended may be stopped. SavingState and
            // RestoringState get VM_CANT_STOP_VM_STATE; any other status, such as Down, gets
            // VM_CANT_STOP_VM.
            if (Vm == null)
            {
                retValue = false;
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VM_CANT_STOP_VM_NOT_EXIST.ToString());
            }
            else if (!VM.isStatusUp(Vm.status) && Vm.status != VMStatus.Paused
                && Vm.status != VMStatus.NotResponding && Vm.status != VMStatus.Suspended)
            {
                if (((Vm.status == VMStatus.SavingState) || (Vm.status == VMStatus.RestoringState)))
                {
                    retValue = false;
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VM_CANT_STOP_VM_STATE.ToString());
                }
                else
                {
                    retValue = false;
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VM_CANT_STOP_VM.ToString());
                }
            }
            return retValue;
        }

        protected void Destroy()
        {
            // While migrating, the copy on the target host is destroyed first, if a target is
            // recorded; that call's result is not kept.
            if (Vm.status == VMStatus.MigratingFrom)
            {
                if (Vm.migrating_to_vds != null)
                {
                    Backend.Instance.ResourceManager.RunVdsCommand(VDSCommandType.DestroyVm,
                                     new DestroyVmVDSCommandParameters(Vm.migrating_to_vds.Value, VmId, true, false, 0));
                }
            }

            // The source-host destroy uses the VdsId set by GetRunningOnVds, and its return value
            // becomes the command's return value.
            ActionReturnValue = Backend.Instance.ResourceManager.RunVdsCommand
            (
                VDSCommandType.DestroyVm,
                new DestroyVmVDSCommandParameters(VdsId, VmId, false, false, 0)
            ).ReturnValue;
        }


        protected override void ExecuteVmCommand()
        {
            Parameters.EntityId = Vm.vm_guid;
            // Either a Suspended status or a stored hibernation volume handle selects the
            // hibernated path, which skips the host check in the base class.
            if ((Vm.status == VMStatus.Suspended) || (!string.IsNullOrEmpty(Vm.hibernation_vol_handle)))
            {
                SuspendedVm = true;
                Succeeded = StopSuspendedVm();
            }
            else
            {
                base.ExecuteVmCommand();
            }
        }

        /// <summary>
        /// Handle Stop to Suspended(ie. Hibernated) Vm
        /// </summary>
        private bool StopSuspendedVm()
        {
            // A hibernation handle is required, so a Suspended VM with an empty handle yields
            // false. On success the VM is saved as ImageLocked until EndVmCommand runs.
            if ((!String.IsNullOrEmpty(Vm.hibernation_vol_handle)) && (HandleHibernatedVm(ActionType,false)))
            {
                Vm.status = VMStatus.ImageLocked;
                DbFacade.Instance.SaveVmDynamic(Vm.DynamicData);
                return true;
            }
            return false;
        }

        protected override void EndVmCommand()
        {
            CommandShouldBeLogged = false;
            if (Vm != null) // if vm was removed by backup or restore
            {
                // Saving Down with a null handle completes the stop of a hibernated VM. Succeeded
                // is set even when the VM is gone.
                Vm.status = VMStatus.Down;
                Vm.hibernation_vol_handle = null; // logical removal of hibernation vol
                DbFacade.Instance.SaveVmDynamic(Vm.DynamicData);
            }
            else
            {
                QLogger.Instance.Warn("StopVmCommandBase::EndVmCommand: Vm is null - not performing full EndAction");
            }
            Succeeded = true;
        }
    }

    internal class StopVmCommand : StopVmCommandBase
    {
        internal StopVmCommand(StopVmParameters stopVmParams)
            : base(stopVmParams)
        {
        }

        protected StopVmParameters StopVmParams { get { return (Parameters as StopVmParameters); } }

        protected override void Perform()
        {
            Destroy();
            // Succeeded is set once Destroy returns; Destroy's result stays in ActionReturnValue.
            Succeeded = true;
        }

        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                // The hibernated path picks its audit type before the stop type is looked at.
                if (SuspendedVm) {
                        return Succeeded ? AuditLogType.USER_STOP_VM_AND_DELETE_PAYLOAD : AuditLogType.USER_FAILED_STOP_VM_AND_DELETE_PAYLOAD; 
                }

                switch (StopVmParams.StopVmType)
                {
                    case StopVmTypeEnum.NORMAL:
                        return Succeeded ? AuditLogType.USER_STOP_VM : AuditLogType.USER_FAILED_STOP_VM;
                    case StopVmTypeEnum.CANNOT_SHUTDOWN:
                        return Succeeded ? AuditLogType.USER_SHUT_DOWN_VM : AuditLogType.USER_FAILED_SHUTDOWN_VM;
                }
                // Any stop type other than NORMAL or CANNOT_SHUTDOWN gives UNASSIGNED.
                return AuditLogType.UNASSIGNED;
            }
        }

        protected override bool CanDoAction()
        {
            bool retValue = base.CanDoAction();
            if (!retValue)
            {
                // These generic messages follow whatever specific reason the base check added.
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_VM_IS_NOT_DOWN.ToString());
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VAR__TYPE__VM.ToString());
            }
            return retValue;
        }

    }
}
