using System;
using System.Linq;
using VdcCommon.VdcAction;
using VdcCommon.VDSCommands;
using VdcCommon.Errors;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcDAL.DbBroker.AuditLogHandling;
using VdcUtils;
using VdcBLL;

namespace VdcBLL
{
    /// <summary>
    /// helper class for fencing actions ( fence, stop, status)
    /// </summary>
    internal class FencingExecutor
    {
        private readonly VdcDAL.VDS _vds;
        private readonly FenceActionType _action;
        private int _vdsToRunId;
        private string _vdsToRunName;

        internal FencingExecutor(VdcDAL.VDS vds, FenceActionType actionType)
        {
            _vds = vds;
            _action = actionType;
        }

        /// <summary>
        /// Picks an Up host in the same storage pool to run the power management command as proxy,
        /// storing its id and name for the next Fence call. Returns false and logs an error when
        /// none exists; the proxy id stays -1 in that case.
        /// </summary>
        internal bool FindVdsToFence()
        {
            VdcDAL.VDS tempVds;
            _vdsToRunId = -1;
            // An id of -1 means the target itself is not a known host, so any Up host in the pool
            // may serve; otherwise the target is excluded so a host never fences itself.
            if (_vds.vds_id == -1) // check vds status mode (its not included in target property)
            {
                tempVds = DbFacade.Instance.GetAllFrom_vds().Where(vds => (vds.status == VdcDAL.VDSStatus.Up && vds.storage_pool_id == _vds.storage_pool_id)).FirstOrDefault();
                if (tempVds != null)
                {
                    _vdsToRunId = tempVds.vds_id;
                    _vdsToRunName = tempVds.vds_name;
                }
            }
            else
            {
                tempVds = DbFacade.Instance.GetAllFrom_vds().Where(vds => (vds.vds_id != _vds.vds_id && vds.storage_pool_id == _vds.storage_pool_id && vds.status == VDSStatus.Up)).FirstOrDefault();
                if (tempVds != null)
                {
                    _vdsToRunId = tempVds.vds_id;
                    _vdsToRunName = tempVds.vds_name;
                }
            }

            if (_vdsToRunId == -1)
            {
                QLogger.Instance.ErrorFormat("Failed to run Power Management command on Host {0}, no running proxy Host was found.", _vds.vds_name);
            }

            return _vdsToRunId != -1;
        }

        /// <summary>
        /// Runs the configured action against the target through the proxy chosen by
        /// FindVdsToFence, which must have been called first so the proxy id is set.
        /// </summary>
        internal VDSReturnValue Fence()
        {
            // vds must be in maintenance mode in order to restart it
            if ((_action == FenceActionType.Restart) || (_action == FenceActionType.Stop))
            {
                // if vds was was SPM we have to run stopSPM due to rhel-6 fencing problem
                if (_vds.spm_status != VdcDAL.VdsSpmStatus.None)
                {
                    Backend.Instance.ResourceManager.RunVdsCommand(VDSCommandType.SpmStop,
                                           new SpmStopVDSCommandParameters(_vds.vds_id, _vds.storage_pool_id));
                }
            }
            
            // A null or zero pm_port becomes an empty string, so the agent is called without an
            // explicit port.
            FenceVdsVDSCommandParameters parameters =
                new FenceVdsVDSCommandParameters(_vdsToRunId,  
                            _vds.vds_id, _vds.ManagmentIp, (_vds.pm_port != null && _vds.pm_port != 0 ? _vds.pm_port.ToString() : string.Empty),
                                    _vds.pm_type, _vds.pm_user, _vds.pm_password, _vds.pm_options, _action);

            // The password is deliberately left out of this log line; only the user name and
            // options are written.
            QLogger.Instance.InfoFormat("Executing <{0}> Power Management command, Proxy Host:{1}, Agent:{2}, Target Host:{3}, Management IP:{4}, User:{5}, Options:{6}",
                    _action,_vdsToRunName, _vds.pm_type, _vds.vds_name, 
                        _vds.ManagmentIp, _vds.pm_user,  parameters.Options);

            return Backend.Instance.ResourceManager.RunVdsCommand(VDSCommandType.FenceVds, parameters);
        }
    }

    /// <summary>
    /// Fence Vds and Restart all its VMs, assuming it was in Maintenance mode
    /// </summary>
    internal class RestartVdsCommand : FenceVdsBaseCommand
    {
        protected System.Collections.Generic.List<VM> VmList
        {
            get { return mVmList; }
        }

        internal RestartVdsCommand(FenceVdsActionParameters parameters)
            : base(parameters)
        {
        }

        /// <summary>
        /// Restart is stop, then manual-fence cleanup, then start. If stop fails, nothing else runs
        /// and Succeeded stays at its default.
        /// </summary>
        protected override void ExecuteCommand()
        {
            VdcReturnValueBase result;

            //Restart Vds : first stop, clean references and start vds command
            FenceVdsActionParameters StopParameters = new FenceVdsActionParameters(VdsId, VdcDAL.FenceActionType.Stop);
            // Marking the parent as RestartVds makes StopVdsCommand skip its own
            // maintenance-status check and keep the host in its reboot status instead of setting
            // it NonResponsive.
            StopParameters.ParentCommand = VdcActionType.RestartVds;
            StopParameters.ShouldBeLogged = false;
            StopParameters.SessionId = Parameters.SessionId;
            result = Backend.Instance.RunAction(VdcActionType.StopVds, StopParameters);

            if (result.Succeeded)
            {
                // Clears the host's references between stop and start so that start begins from a
                // cleaned state.
                FenceVdsManualyParameters manuallyFenceParameters = new FenceVdsManualyParameters(false);
                manuallyFenceParameters.StoragePoolId = Vds.storage_pool_id;
                manuallyFenceParameters.VdsId = Vds.vds_id;
                manuallyFenceParameters.ShouldBeLogged = false;
                manuallyFenceParameters.SessionId = Parameters.SessionId;
                Backend.Instance.RunAction(VdcActionType.FenceVdsManualy, manuallyFenceParameters);
                
                FenceVdsActionParameters StartParameters = new FenceVdsActionParameters(VdsId, VdcDAL.FenceActionType.Start);
                StartParameters.ShouldBeLogged = false;
                StartParameters.SessionId = Parameters.SessionId;
                result = Backend.Instance.RunAction(VdcActionType.StartVds, StartParameters);
                Succeeded = result.Succeeded;
                // FencingSucceeded mirrors only the start step; the stop step's result is not
                // carried here.
                FencingSucceeded = Succeeded;
            }
        }

        protected override void HandleError()
        {
            ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VAR__ACTION__REBOOT.ToString());
            ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VAR__TYPE__VDS.ToString());
            ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VDS_REBOOTED_VMS_MOVED_UNKNOWN.ToString());
            QLogger.Instance.ErrorFormat("Failed to run RestartVdsCommand on vds :{0}", VdsName);
        }

        public override VdcDAL.AuditLogType AuditLogTypeValue
        {
            get
            {
                if (!Succeeded)
                {
                    return VdcDAL.AuditLogType.VDS_RESTART_FAILED;
                }

                return VdcDAL.AuditLogType.VDS_RESTART;
            }
        }
    }

    /// <summary>
    /// StartVds command.
    /// </summary>
    internal class StartVdsCommand : FenceVdsBaseCommand
    {
        internal StartVdsCommand(FenceVdsActionParameters parameters)
            : base(parameters)
        {
        }

        /// <summary>
        /// Start is allowed only from NonResponsive or Reboot, on top of the base checks.
        /// </summary>
        protected override bool CanDoAction()
        {
            bool retVal = base.CanDoAction();

            // check if the host is in "right" status ( i.e non-responsive / maintenance / reboot.
            if (Vds.status != VDSStatus.NonResponsive && Vds.status != VDSStatus.Reboot)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VDS_INVALID_SERVER_STATUS_FOR_STARTVDSCMD.ToString());
                retVal = false;
            }

            return retVal;
        }
        protected override void HandleError()
        {
            QLogger.Instance.ErrorFormat("Failed to run StartVdsCommand on vds :{0}", VdsName);
        }
        public override VdcDAL.AuditLogType AuditLogTypeValue
        {
            get
            {
                // These messages are added each time the property is read, so repeated reads add
                // duplicates.
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VAR__ACTION__REBOOT.ToString());
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VAR__TYPE__VDS.ToString());
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VDS_START.ToString());
                if (!Succeeded)
                {
                    return VdcDAL.AuditLogType.USER_FAILED_START_VDS;
                }

                return VdcDAL.AuditLogType.VDS_STARTED;
            }
        }
    }

    /// <summary>
    /// StopVds command.
    /// Note - this command should not be transactive due to 2 reason: 
    /// 1) If there is a failure in the host and host dosn't responsd ( which is the main case for fencing) we don't want to rollback changes
    /// 2) When using power management its possible the host was Rebooted ( and didn't shutdown), in which the host is already in maintanance
    ///    and the status will be changed to not-responding, in this case also we don't want to rollback the changes in the DB
    /// </summary>
    [NonTransactiveCommand]
    internal class StopVdsCommand : FenceVdsBaseCommand
    {
        internal StopVdsCommand(FenceVdsActionParameters parameters)
            : base(parameters)
        {
        }

        /// <summary>
        /// Base checks and the Maintenance requirement apply only to a standalone stop; a stop run
        /// as a child of another command skips both.
        /// </summary>
        protected override bool CanDoAction()
        {
            bool retVal = true;
            
            if (Parameters.ParentCommand == VdcActionType.Unknown)
            {
                // Check base command CanDoAction only if the command is not child command of other command
                retVal = base.CanDoAction();
                // check if the host is in "right" status (i.e maintenance)
                if (Vds.status != VdcDAL.VDSStatus.Maintenance)
                {
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VDS_INVALID_SERVER_STATUS_FOR_STOPVDSCMD.ToString());
                    retVal = false;
                }
            }


            return retVal;
        }

        /// <summary>
        /// Called only after the host is verified off. Within a restart the status is left alone so
        /// the host stays in Reboot.
        /// </summary>
        protected override void SetStatus()
        {
            // keep vds in reboot status, if this comand is a part of restarting command
            if (Parameters.ParentCommand != VdcActionType.RestartVds)
            {
                // set vds status to NonResponsive ( before the fence operation)
                Backend.Instance.ResourceManager.RunVdsCommand(VDSCommandType.SetVdsStatus,
                                                               new SetVdsStatusVDSCommandParameters(Vds.vds_id,
                                                                                                    VDSStatus.NonResponsive));
            }
        }

        protected override void ExecuteCommand()
        {

            _executor = new FencingExecutor(Vds, FenceActionType.Stop);
            if (_executor.FindVdsToFence())
            {
                // used only if fencing succeeded, will be overriden if failed
                FencingSucceeded = _executor.Fence().Succeeded;

                if (FencingSucceeded)
                {
                    // A host that is not in Maintenance reached here after failing to respond, so
                    // it is moved to Reboot; a host already in Maintenance keeps its status.
                    if (Vds.status != VDSStatus.Maintenance)
                    {
                        //If we are here its because its because of a PinungFailure befor and not becauze of fence, so change status only in that case
                        Backend.Instance.ResourceManager.RunVdsCommand(VDSCommandType.SetVdsStatus,
                                new SetVdsStatusVDSCommandParameters(Vds.vds_id, VDSStatus.Reboot)); 
                    }
                    // at the moment only supports "normal" fencing ( i.e must have power management)
                    // for such VMs, we will run stop fencing command, to verify the status is off
                    _executor = new FencingExecutor(Vds, FenceActionType.Status);

                    // verificap loop
                    bool result = WaitForStop(Vds.vds_name);
                    if (result)
                    {
                        SetStatus();
                        // only possible to get VMs when host is MaintenaceMode
                        // VMs is a protected member in parents base class

                        if (mVmList.Count > 0)
                        {
                            RestartVdsVms();

                            // restart VMs command should clear to vds but it may not has any VM.
                            Backend.Instance.ResourceManager.RunVdsCommand(
                                VDSCommandType.UpdateVdsVMsCleared,
                                new UpdateVdsVMsClearedVDSCommandParameters(Vds.vds_id));
                        }

                        Succeeded = FencingSucceeded;
                    }
                    else
                    {
                        Succeeded = false;
                        AlertIfPowerManagementOperationFailed();
                        QLogger.Instance.Error("FencingHandler::Failed to stop VDS");
                        // The alert fires before the throw, because the throw skips the common
                        // alert below.
                        throw new VdcBLLException(VdcBllErrors.VDS_FENCING_NOT_SUPPORTED);
                    }
                }
                // vds fencing failed (run fence agent failed)
                else
                {
                    Succeeded = FencingSucceeded;
                }

                if (!Succeeded)
                {
                    AlertIfPowerManagementOperationFailed();
                }
            }
        }

        // verification loop, check status for host to see if it was really stopped
        private bool WaitForStop(string vdsName)
        {
            int retry = 0;
            
            int maxRetry = Config.GetValue<int>(ConfigValues.FenceStatusMaxRetries);
            int sleepPerRetry = Config.GetValue<int>(ConfigValues.FenceStatusRetryIntervalInSec) * 1000;
            bool vdsStopped = false;

            QLogger.Instance.InfoFormat("FencingHandler::Waiting for vds {0} to stop", vdsName);

            // With maxRetry at zero or below, the loop never runs and the host is treated as not
            // stopped.
            while (!vdsStopped && (retry < maxRetry))
            {

                QLogger.Instance.InfoFormat("FencingHandler::Attempt {0} to get vds {1} status", retry, vdsName);
                // A new proxy is looked up on every attempt, because the previous proxy may have
                // gone down in the meantime.
                if (!_executor.FindVdsToFence())
                {
                    break;   // stop trying since we can't get another vds to run it.
                }
                VDSReturnValue vdsReturnValue = _executor.Fence();
                if (vdsReturnValue != null && vdsReturnValue.ReturnValue != null)
                {
                    FenceStatusReturnValue fenceStatusReturnValue = (FenceStatusReturnValue)vdsReturnValue.ReturnValue;
                    // The comparison ignores case; any other status, including unknown ones,
                    // counts as still running.
                    if (fenceStatusReturnValue.Status.ToLower() == "off")
                    {
                        vdsStopped = true;
                        QLogger.Instance.InfoFormat("FencingHandler::vds {0} status is off", vdsName);
                        break;
                    }
                    else
                    {
                        System.Threading.Thread.Sleep(sleepPerRetry);
                        retry++;
                    }
                }
                else
                {
                    QLogger.Instance.ErrorFormat("FencingHandler::Failed to get host {0} status.", vdsName);
                    break;
                }
            }

            return vdsStopped;
        }

        protected override void HandleError()
        {
            ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VAR__ACTION__REBOOT.ToString());
            ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VAR__TYPE__VDS.ToString());
            ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VDS_CANNOT_SUSPEND.ToString());
            QLogger.Instance.ErrorFormat("Failed to run StopVdsCommand on vds :{0}", VdsName);
        }
        public override VdcDAL.AuditLogType AuditLogTypeValue
        {
            get
            {
                if (!Succeeded)
                {
                    return VdcDAL.AuditLogType.VDS_STOP_FAILED;
                }

                return VdcDAL.AuditLogType.USER_STOP_VDS;
            }
        }
    }


    /// <summary>
    /// In addition to fencing result, moved VMs to unknown status in cases where the operation fail, and starts VMs which were on host in case operation succeeded
    /// </summary>
    internal class VdsNotRespondingTreatmentCommand : RestartVdsCommand
    {
        /// <summary>
        /// This queue is shared by every instance and every host, so the attempt limit below is
        /// global. It is not synchronized.
        /// </summary>
        static System.Collections.Generic.Queue<DateTime> mFencingAttempts= new System.Collections.Generic.Queue<DateTime>();

        bool _vmsMovedToUnknown;

        internal VdsNotRespondingTreatmentCommand(FenceVdsActionParameters parameters) : base(parameters)
        {
        }

        protected override void SetStatus()
        {
            //No need to update the database since we handle the status in the vds itself
        }

        /// <summary>
        /// in case of fecncing failure, VMs are moved to unknown status
        /// </summary>
        protected override void HandleError()
        {
            // VMs are marked Unknown rather than restarted, because the host was not proven off
            // and they may still be running there.
            MoveVMsToUnknown();
            // If the failed host held the SPM role, the whole pool is moved to NotOperational.
            if (Vds.spm_status != VdsSpmStatus.None)
            {
                QLogger.Instance.InfoFormat
                    ("Fence failed on vds {0} which is spm of pool {1} - moving pool to non operational", Vds.vds_name, Vds.storage_pool_id);

                Backend.Instance.RunAction(VdcActionType.SetStoragePoolStatus,
                                           new SetStoragePoolStatusParameters(Vds.storage_pool_id,
                                                                              StoragePoolStatus.NotOperational,
                                                                              AuditLogType.USER_SET_UNINITIALIZED_TO_NON_OPERATIONAL));
            }
            _vmsMovedToUnknown = true;
            QLogger.Instance.ErrorFormat("Failed to run Fence script on vds:{0}, VMs moved to UnKnown instead.", VdsName);

            if (!Vds.pm_enabled)
            {
                AlertIfPowerManagementOperationSkipped();
            }
        }

        public override VdcDAL.AuditLogType AuditLogTypeValue
        {

            get
            {
                if (!Succeeded)
                {
                    return VdcDAL.AuditLogType.VDS_RECOVER_FAILED;
                }

                if (!_vmsMovedToUnknown)
                {
                    return VdcDAL.AuditLogType.VDS_REBOOT;
                }

                return AuditLogType.VDS_RECOVER_FAILED_VMS_UNKNOWN;
            }
        }

        /// <summary>
        /// Records this attempt and drops attempts older than the quiet window. When more than 3
        /// remain, the host is sent to maintenance and false is returned. The config value is named
        /// in minutes but is applied as seconds: with 5, only attempts from the last 5 seconds
        /// count.
        /// </summary>
        private bool fenceVds()
        {
            mFencingAttempts.Enqueue(DateTime.Now);
            DateTime startTime = DateTime.Now.AddSeconds(-1 * Config.GetValue<int>(ConfigValues.FenceQuietTimeBetweenRetriesInMinutes));

            while (mFencingAttempts.Count>0 && mFencingAttempts.Peek() < startTime) mFencingAttempts.Dequeue();

            if (mFencingAttempts.Count > 3)
            {
                System.Collections.Generic.List<int> vdss = new System.Collections.Generic.List<int>(); vdss.Add(VdsId);
                Backend.Instance.RunAction(VdcActionType.MaintananceNumberOfVdss, new MaintananceNumberOfVdssParameters(vdss, false));
                return false ;
            }
            return true;
        }

        /// <summary>
        /// move VMs to unknown status
        /// </summary>
        private void MoveVMsToUnknown()
        {
            // Each VM is destroyed on its migration destination first, so that no second copy
            // keeps running when the status is set to Unknown.
            foreach (VM vm in VmList)
            {
                DestroyVmOnDestination(vm);
                Backend.Instance.ResourceManager.RunVdsCommand(VDSCommandType.SetVmStatus,
                                            new SetVmStatusVDSCommandParameters(vm.vm_guid, VMStatus.Unknown));
                AuditLogDirector.log(
                    new AuditLogableBase() { VmId = vm.vm_guid },
                    VdcDAL.AuditLogType.VM_MOVED_TO_UNKNOWN_AFTER_VDS_FENCING_FAILED);
            }
		}
	}

    /// <summary>
    /// In addition to fencing result, moved VMs to unknown status in cases where the operation fail, and starts VMs which were on host in case operation succeeded
    /// </summary>
    [NonTransactiveCommand]
    internal class FencingResultTreatmentCommand : RestartVdsCommand
    {
        internal FencingResultTreatmentCommand(FenceVdsResultTreatmentParameters parameters)
            : base(parameters)
        {
        }

        protected override void ExecuteCommand()
        {
            // The fence outcome comes in through the parameters; this command does not fence
            // anything itself.
            FencingSucceeded = (Parameters as FenceVdsResultTreatmentParameters).Succeeded;
            if (FencingSucceeded)
            {
                SetStatus();
                // We need restart VMs even if vds was not spm and the fencing succeeded
                // because running VMs can be unknown or paused and in that case
                // AI will not restart them because they are assumed to have been
                // moved to unknown status due to failure
                RestartVdsVms();

            }
            else
            {
                // Without a confirmed fence, VMs cannot safely restart elsewhere, so the pool is
                // set NotOperational.
                AlertIfPowerManagementOperationSkipped();
                // if fencing and restarting succeeded there is no need to move this pool to NonOperational,
                // because host was already in maintenance, SPM was already removed and there is at least one
                // host up in the cluster.
                Backend.Instance.RunAction(VdcActionType.SetStoragePoolStatus,
                                           new SetStoragePoolStatusParameters(Vds.storage_pool_id,
                                                                              StoragePoolStatus.NotOperational,
                                                                              AuditLogType.USER_SET_UNINITIALIZED_TO_NON_OPERATIONAL));
            }

            // set command here as true in order to prevent rollback of the changes.
            Succeeded = true;
        }

        public override VdcDAL.AuditLogType AuditLogTypeValue
        {
            get
            {
                if (!FencingSucceeded)
                {
                    return VdcDAL.AuditLogType.VDS_FENCING_FAILED_AFTER_CONNECTION_ATTEMPS;
                }

                return VdcDAL.AuditLogType.VDS_FENCING_FOR_CONNECTION_ATTEMPS_SUCCEEDED;
            }

        }

        /// <summary>
        /// Always runs, since this treats a result that has already happened and is not a request
        /// that could be refused.
        /// </summary>
        protected override bool CanDoAction()
        {
            return true;
        }
    }
}
