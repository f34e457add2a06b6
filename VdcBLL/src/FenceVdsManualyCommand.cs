/*
 * Carries out a manual fence request for a host. CanDoAction accepts only hosts in one of six
 * states; for an SPM host the pool must also be non-operational, problematic or uninitialized, and
 * for any other host at least one VM on it must be Up. For an SPM host, ExecuteCommand tries to
 * fence the pool's SPM storage through the pool's running hosts. If that works, or is not needed,
 * it can clear the host's VMs and removes the host's alerts. Whether the fencing ran selects the
 * audit log type.
 */
using System.Collections.Generic;
using System.Linq;
using VdcCommon.Interfaces;
using VdcDAL;
using VdcCommon.VdcAction;
using VdcDAL.DbBroker;
using VdcCommon.VDSCommands;
using VdcDAL.DbBroker.AuditLogHandling;
using VdcUtils;

namespace VdcBLL
{
    /// <summary>
    /// Performs manual 'fence' operation.
    /// If vds is SPM, the spm storage is fenced through another running vds in the pool.
    /// If requested, hibernation of the vds is run afterwards when the operation succeeded.
    /// </summary>
    internal class FenceVdsManualyCommand : StorageHandlingCommandBase
    {
        /// <summary>
        /// Loaded once in the constructor from the host id in the parameters and not reloaded;
        /// every check and step below reads this object.
        /// </summary>
        readonly VDS _problematicVds;
        /// <summary>
        /// Three states feed the audit log: null when ActivateDataCenter never ran, false when it
        /// ran but no fence command succeeded, and true once one did.
        /// </summary>
        private bool? _fenceSpmCalled = null;
        
        internal FenceVdsManualyCommand(FenceVdsManualyParameters parameters)
            : base(parameters)
        {
            _problematicVds = DbFacade.Instance.GetVdsByVdsId(parameters.VdsId);
        }
        
        protected override bool CanDoAction()
        {
            bool retVal = true;
            // These two messages are added before any check, so they stay in the list even when
            // CanDoAction returns true.
            ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_VDS_SPM_STATUS_ILLEGAL.ToString());
            ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VDS_SPM_ID_CHANGED.ToString());
            
            if (IsLegalStatus(_problematicVds.status))
            {
                if (_problematicVds.spm_status == VdsSpmStatus.SPM )
                {
                    // The pool status is checked only when InitializeVds returns true; a false
                    // from InitializeVds is returned unchanged.
                    retVal = InitializeVds();
                    // Any pool status other than these three blocks fencing of an SPM host.
                    if (retVal && 
                        StoragePool.status != StoragePoolStatus.NotOperational &&
                        StoragePool.status != StoragePoolStatus.Problematic &&
                        StoragePool.status != StoragePoolStatus.Uninitialized)
                    {
                        retVal = false;
                        ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VDS_FENCE_OPERATION_INVALID_WHEN_POOL_IS_NOT_IN_ERROR_SPECIFIC_STATE.ToString());
                    }
                }
                else //If the Vds is not an SPM we check for at least one VM that could be hibernated
                {
                    // Only a VM with status Up counts, and the loop stops at the first one; an
                    // empty list, or a list with no Up VM, fails the check.
                    List<VM> vms = DbFacade.Instance.Getvms_running_on_vds(_problematicVds.vds_id);
                    bool activeVMFound = false;
                    foreach (VM vm in vms)
                    {
                        if (vm.status == VMStatus.Up)
                        {
                            activeVMFound = true;
                            break;
                        }
                    }
                    if (!activeVMFound)
                    {
                        retVal = false;
                        ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VDS_FENCE_OPERATION_IS_INVALID_WHEN_NO_VMS_ARE_RUNNING_ON_VDS.ToString());
                    }
                }
            }
            else if (_problematicVds.status == VDSStatus.MaintenanceEnclosure)
            {
                // Maintenance Enclosure is not one of the legal states, so it is caught here with
                // its own reason before the generic illegal-status message.
                retVal = false;
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.CANNOT_FENCE_VDS_IN_MAINTENANCE_ENCLOSURE.ToString());
            }
            else
            {
                retVal = false;
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_VDS_STATUS_ILLEGAL.ToString());
            }
            return retVal;
        }

        protected override void ExecuteCommand()
        {
            bool success = true;
            // Only an SPM host needs its storage fenced; for any other host success stays true.
            if (_problematicVds.spm_status == VdsSpmStatus.SPM)
            {
                success = ActivateDataCenter();
            }

            // Clearing the VMs is requested only when the parameters ask for it and the storage
            // step did not fail; it runs as a separate action under the caller's session.
            if ((Parameters as FenceVdsManualyParameters).ClearVMs)
            {
                if (success)
                {
                    VdsActionParameters vdsActionParams = new VdsActionParameters(_problematicVds.vds_id);
                    vdsActionParams.SessionId = Parameters.SessionId;
                    Backend.Instance.RunAction(VdcActionType.ClearNonResponsiveVdsVms, vdsActionParams);
                }
            }

            Succeeded = success;

            // Alerts are removed only after success; a failed storage fence leaves them in place.
            if (Succeeded)
            {
                // remove all alerts
                AlertDirector.RemoveAllVdsAlerts(_problematicVds.vds_id, false);
            }                            
        }

        /// <summary>
        /// Exactly six states count as legal here; every other status, Maintenance Enclosure
        /// included, is rejected in CanDoAction.
        /// </summary>
        private static bool IsLegalStatus(VDSStatus status)
        {
            switch (status)
            {
                case VDSStatus.Reboot:
                case VDSStatus.Maintenance:
                case VDSStatus.Down:
                case VDSStatus.NonResponsive:
                case VDSStatus.InstallFailed:
                case VDSStatus.NonOperational:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// This method will go over all running vdss in the pool and try to fence the spm storage through them.
        /// The first vds which succeeds ends the loop.
        /// </summary>
        /// <returns>True if operation suceeded or was not needed</returns>
        private bool ActivateDataCenter()
        {
            bool retVal = false;
            _fenceSpmCalled = false;
            // The first storage domain of the pool whose type is Master, or null when the pool has
            // none.
            storage_domains master_domain =
                DbFacade.Instance.GetStorageDomainsByStoragePoolId(StoragePool.id).Where(
                    a => a.storage_domain_type == StorageDomainType.Master).
                    FirstOrDefault();

            CalcStoragePoolStatusByDomainsStatus();
            // Fencing is tried only when the master domain is Locked, Unknown or InActive. With no
            // master domain or any other status, the step returns true without fencing and leaves
            // _fenceSpmCalled false.
            if (master_domain != null &&
                (master_domain.status == StorageDomainStatus.Locked ||
                 master_domain.status == StorageDomainStatus.Unknown ||
                 master_domain.status == StorageDomainStatus.InActive))
            {
                foreach (VDS vds in AllRunningVdssInPool)
                {
                    try
                    {
                        // Each candidate host is first asked for the pool's SPM status, and the
                        // SpmId and SpmLVER it reports are passed to the fence command run on that
                        // same host.
                        SpmStatusResult res =(SpmStatusResult)Backend.Instance.ResourceManager.RunVdsCommand(VDSCommandType.SpmStatus, new SpmStatusVDSCommandParameters(vds.vds_id, StoragePool.id)).ReturnValue;
                        QLogger.Instance.InfoFormat("Trying to fence spm {0} via vds {1}", _problematicVds.vds_name, vds.vds_name);
                        // Only a fence that succeeds ends the loop. A failed result moves on to
                        // the next host, and an exception from either command is logged as a
                        // warning and also moves on. If no host succeeds, false is returned.
                        if (Backend.Instance.ResourceManager.RunVdsCommand(
                            VDSCommandType.FenceSpmStorage,
                            new FenceSpmStorageVDSCommandParameters(vds.vds_id, StoragePool.id, res.SpmId, res.SpmLVER)).Succeeded)
                        {
                            // Order to stop spm on real spm vds - if spm doesn't fence good.
                            if (StoragePool.spm_vds_id != null)
                            {
                                VDS spmVds = DbFacade.Instance.GetVdsByVdsId(StoragePool.spm_vds_id.Value);
                                // After the storage fence succeeds, ResetIrs goes to the SPM host
                                // recorded in the pool, with stop failures ignored.
                                Backend.Instance.ResourceManager.RunVdsCommand(
                                    VDSCommandType.ResetIrs,
                                    new ResetIrsVDSCommandParameters(StoragePool.id, spmVds.host_name, spmVds.vds_id) { IgnoreStopFailed = true });
                            }
                            retVal = true;
                            _fenceSpmCalled = true;
                            break;
                        }
                    }
                    catch
                    {
                        QLogger.Instance.WarnFormat("Could not fence spm on vds {0}", vds.vds_name);
                    }
                }
            }
            else
            {
                retVal = true;
            }
            return retVal;
        }

        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                // When no fencing was tried because the host is not an SPM (null), or the fence
                // succeeded (true), Succeeded picks success or failure. When ActivateDataCenter
                // ran without a successful fence (false), the restart type is returned even if
                // Succeeded is false.
                if (_fenceSpmCalled == null || _fenceSpmCalled.Value)
                {
                    return !Succeeded ? AuditLogType.VDS_MANUAL_FENCE_STATUS_FAILED
                                      : AuditLogType.VDS_MANUAL_FENCE_STATUS;
                }
                else
                    return AuditLogType.VDS_MANUAL_RESTART;
            }
        }        
    }
}
