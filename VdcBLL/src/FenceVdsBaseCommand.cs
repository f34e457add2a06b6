/*
 * Fences a host through its power-management agent and, when fencing succeeds, restarts the VMs
 * that were running on it. The VM list is read once in the constructor, so it reflects the host
 * before fencing. CanDoAction runs a Status fence through a proxy host as a precheck.
 * ExecuteCommand then builds a new FencingExecutor with the requested action, marks the host as
 * rebooting and fences it. On success it destroys migration targets, sets each VM Down and submits
 * one batch of RunVm actions.
 */
using System;
using System.Collections.Generic;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcCommon.VDSCommands;
using VdcCommon.VdcAction;
using VdcCommon;
using System.Net.NetworkInformation;
using System.Linq;
using VdcUtils;


namespace VdcBLL
{
    internal class FenceVdsBaseCommand : VdsCommand
    {
        #region Fields

        protected FencingExecutor _executor;
        protected List<VM> mVmList;

        protected bool FencingSucceeded { get; set; }

        #endregion Fields

        #region Ctor

        internal FenceVdsBaseCommand(FenceVdsActionParameters parameters)
            : base(parameters)
        {
            mVmList = DbFacade.Instance.Getvms_running_on_vds(VdsId);
        }
        #endregion Ctor

        #region Properties
        protected FenceVdsActionParameters FenceVdsActionParameters
        {
            get { return Parameters as FenceVdsActionParameters; }
        }

        #endregion Properties

        #region Methods
        /// <summary>
        /// Returns the id of the first host in the given group, other than vdsId, whose status is
        /// Up, or -1 when there is none; e.g. for vdsId 2 in group 5, with hosts 1 (Up) and 3
        /// (Down) in that group, the result is 1.
        /// </summary>
        internal static int FindVdsToFence(int vdsId, int vdsGroupId)
        {
            int result = -1;
            VDS upVds = DbFacade.Instance.GetAllFrom_vds().Where(vds => vds.vds_id != vdsId && vds.vds_group_id == vdsGroupId && vds.status == VDSStatus.Up)
                                                  .FirstOrDefault();
            if (upVds != null)
            {
                result = upVds.vds_id;
            }
            return result;
        }

        protected override bool CanDoAction()
        {
            bool retVal = false;
            // When power management is off, no executor is built and no message is added, so the
            // check fails through HandleError.
            if (Vds.pm_enabled)
            {
                _executor = new FencingExecutor(Vds, FenceActionType.Status);

                // A Status fence through the proxy host only probes the agent, and its result
                // decides whether the command may run.
                if (_executor.FindVdsToFence())
                {
                    retVal = _executor.Fence().Succeeded;
                }
                else
                {
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.CanNot_Fence_Vds_Missing_Proxy_Host.ToString());
                }
            }
            if (!retVal)
            {
                HandleError();
            }
            ReturnValue.Succeeded = retVal;

            return retVal;
        }

        protected override void ExecuteCommand()
        {
            _executor = new FencingExecutor(Vds, FenceVdsActionParameters.Action);
            // If no proxy host is found, the host is neither marked nor fenced and Succeeded keeps
            // its prior value.
            if (_executor.FindVdsToFence())
            {
                // The host is marked Reboot before the fence runs, so its status changes even if
                // fencing then fails.
                SetStatus();
                FencingSucceeded = _executor.Fence().Succeeded;
                if (FencingSucceeded)
                {
                    RestartVdsVms();
                }
                Succeeded = FencingSucceeded;
                if (!Succeeded)
                {
                    AlertIfPowerManagementOperationFailed();
                }
            }
        }

        protected void DestroyVmOnDestination(VM vm)
        {
            // Only a VM migrating away from this host with a known destination is destroyed there;
            // errors are logged and swallowed so the caller's loop goes on with the next VM.
            if (vm.status == VMStatus.MigratingFrom)
            {
                // stop migrating vm on destination
                try
                {
                    if (vm.migrating_to_vds.HasValue)
                    {
                        Backend.Instance.ResourceManager.RunVdsCommand(
                            VdcCommon.VDSCommands.VDSCommandType.DestroyVm,
                            new DestroyVmVDSCommandParameters(vm.migrating_to_vds.Value, vm.vm_guid, true, false, 0));
                        QLogger.Instance.InfoFormat("Stopped migrating vm: {0} on vds: {1}", vm.vm_name, vm.migrating_to_vds);
                    }
                }
                catch (Exception ex)
                {
                    QLogger.Instance.InfoFormat("Could not stop migrating vm: {0} on vds: {1}, Error: {2}", vm.vm_name, vm.migrating_to_vds, ex.Message);
                }
            }
        }

        protected void RestartVdsVms()
        {
            List<VdcActionParametersBase> parameters = new List<VdcActionParametersBase>();
            VDSReturnValue tempReturnValue;
            foreach (VM vm in mVmList)
            {
                DestroyVmOnDestination(vm);

                // Each VM is forced to Down in VDS state, and only a non-null, successful result
                // is logged.
                tempReturnValue = Backend.Instance.ResourceManager.RunVdsCommand(
                       VdcCommon.VDSCommands.VDSCommandType.SetVmStatus,
                       new SetVmStatusVDSCommandParameters(vm.vm_guid, VMStatus.Down));
                // this value is needed in order to log vms to down
                if (tempReturnValue != null && tempReturnValue.Succeeded)
                {
                    LogSettingVmToDown(Vds.vds_id, vm.vm_guid);
                }
                // The command's current-VM fields point at the VM being processed and are cleared
                // once the batch is submitted.
                VmId = vm.vm_guid;
                VmName = vm.vm_name;
                Vm = vm;
                parameters.Add(new RunVmParams(vm.vm_guid, true));


            }
            // All RunVm actions go out in one call after every VM has been set Down.
            Backend.Instance.RunMultipleActions(VdcActionType.RunVm, parameters);
            Vm = null;
            VmId = Guid.Empty;
            VmName = null;

        }

        protected virtual void SetStatus()
        {
            Backend.Instance.ResourceManager.RunVdsCommand(
                VdcCommon.VDSCommands.VDSCommandType.SetVdsStatus,
                new SetVdsStatusVDSCommandParameters(VdsId, VDSStatus.Reboot));

            RunSleepOnReboot();
        }

        /// <summary>
        /// Empty failure hook called by CanDoAction; derived commands can override it.
        /// </summary>
        protected virtual void HandleError()
        {

        }
        #endregion Methods

    }
}
