/*
 * Starts a snapshot preview for a VM by running one TryBackToSnapshot child per disk image of the
 * destination snapshot, all sharing one new VM snapshot ID. CanDoAction refreshes the VM's disks,
 * runs the image checks against the first disk's domain, and rejects a destination snapshot the VM
 * already uses. ExecuteVmCommand stops with an exception on the first failed child, and locks the
 * VM only after every child has succeeded. When the tasks end, EndSuccessfully copies the app list
 * from the destination snapshot's first image onto the VM.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using VdcCommon.VdcAction;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcCommon.Errors;

namespace VdcBLL
{
    /// <summary>
    /// Previews a VM snapshot: a new volume on every disk of the destination snapshot through child
    /// TryBackToSnapshot actions that share one new VM snapshot ID.
    /// </summary>
    internal class TryBackToAllSnapshotsOfVmCommand : VmCommand
    {
        internal TryBackToAllSnapshotsOfVmCommand(TryBackToAllSnapshotsOfVmParameters parameters)
            : base(parameters)
        {
            // EntityId is set to the VM, and the children copy it from here.
            VmId = parameters.VmId;
            parameters.EntityId = VmId;
        }

        private TryBackToAllSnapshotsOfVmParameters TryParameters
        {
            get { return Parameters as TryBackToAllSnapshotsOfVmParameters; }
        }

        protected override void EndSuccessfully()
        {
            base.EndSuccessfully();

            // The destination snapshot's images are read again here; if there are none, the VM's
            // app list is left unchanged.
            List<DiskImage> list = DbFacade.Instance.GetSnapshotsByVmSnapshotId(TryParameters.DstSnapshotId);
            if (list.Count != 0)
            {
                // Get app_list
                Vm = null;
                Vm.app_list = list[0].appList;
                DbFacade.Instance.SaveVmDynamic(Vm.DynamicData);
            }
        }

        protected override void ExecuteVmCommand()
        {
            List<DiskImage> images =
                DbFacade.Instance.GetSnapshotsByVmSnapshotId(TryParameters.DstSnapshotId);

            // Generated once, outside the loop, so every child receives the same new VM snapshot
            // ID.
            Guid vmSnapshotId = Guid.NewGuid();

            if (images.Count > 0)
            {
                foreach (DiskImage diskImage in images)
                {
                    ImagesContainterParametersBase tempVar = new ImagesContainterParametersBase(diskImage.image_guid, diskImage.internal_drive_mapping, VmId);
                    tempVar.ParentCommand = VdcActionType.TryBackToAllSnapshotsOfVm;
                    tempVar.VmSnapshotId = vmSnapshotId;
                    tempVar.EntityId = Parameters.EntityId;
                    ImagesContainterParametersBase parameters = tempVar;

                    VdcReturnValueBase result =
                        Backend.Instance.RunAction(VdcActionType.TryBackToSnapshot, parameters);
                    // Recorded before the success check, so even a failing child's parameters are
                    // in the list when the exception below is thrown.
                    Parameters.ImagesParameters.Add(parameters);

                    if (result.Succeeded)
                    {
                        TaskIdList.AddRange(result.InternalTaskIdList);
                    }
                    else
                    {
                        // A failed child ends the command with an exception. Its fault code is
                        // cast to VdcBllErrors, or a general exception is thrown when no fault is
                        // attached. Later disks are not started and the VM is not locked.
                        if (result.Fault != null)
                        {
                            throw new VdcBLLException((VdcBllErrors)result.Fault.ErrorCode, result.Fault.Message);
                        }
                        else
                            throw new Exception(
                                "TryBackToAllSnapshotsOfVmCommand::ExecuteVmCommand: cannot create snapshot!");
                    }
                }

                // Lock VM
                VmHandler.LockVm(VmId);
            }

            // Also reached when the snapshot has no images; in that case nothing is started and
            // the VM is not locked.
            Succeeded = true;
        }

        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                // END_SUCCESS still checks Succeeded. Every other state apart from EXECUTE,
                // including END_FAILURE, logs the failed-completion type.
                switch (ActionState)
                {
                    case CommandActionState.EXECUTE:
                        {
                            if (!Succeeded)
                                return AuditLogType.USER_FAILED_TRY_BACK_TO_SNAPSHOT;
                            else
                                return AuditLogType.USER_TRY_BACK_TO_SNAPSHOT;
                        }
                    case CommandActionState.END_SUCCESS:
                        {
                            if (!Succeeded)
                                return AuditLogType.USER_FAILED_TO_TRY_VM_BACK_TO_SNAPSHOT_COMPLETE;
                            else
                                return AuditLogType.USER_TRY_VM_BACK_TO_SNAPSHOT_COMPLETE;
                        }
                    default:
                        {
                            return AuditLogType.USER_FAILED_TO_TRY_VM_BACK_TO_SNAPSHOT_COMPLETE;
                        }
                }
            }
        }

        protected override bool CanDoAction()
        {
            // Disks are refreshed from the DB before both checks below read Vm.DiskMap.
            VmHandler.updateDisksFromDb(Vm);

            DiskImage diskImage =
                Vm.DiskMap.Select(a => a.Value).FirstOrDefault();
            bool toReturn = true;

            // With no disks the image checks are skipped, and the command stays allowed unless the
            // snapshot check below fails.
            if (diskImage != null)
            {
                toReturn = ImagesHandler.PerformImagesChecks(VmId, ReturnValue.CanDoActionMessages,
                                                             Vm.storage_pool_id, (Guid)diskImage.storage_id,
                                                             true, true, false, false, true, true, true);
            }

            if (toReturn)
            {
                // Rejects a destination snapshot already referenced by any current disk. Example:
                // disks with snapshot IDs S1 and S2 and DstSnapshotId S2 fail with the
                // snapshot-is-current message. A disk with no vm_snapshot_id makes .Value throw
                // InvalidOperationException.
                if (
                    Vm.DiskMap.Values.Select(
                        disk => disk.vm_snapshot_id.Value).Contains(TryParameters.DstSnapshotId))
                {
                    toReturn = false;
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_SNAPSHOT_IS_CURRENT.ToString());
                }

            }

            // The type and action placeholders are added after whichever reason failed.
            if (!toReturn)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VAR__TYPE__VM.ToString());
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VAR__ACTION__RESTORE.ToString());
            }

            return toReturn;
        }

        /// <summary>
        /// The child action type that ExecuteVmCommand runs once per disk image.
        /// </summary>
        protected override VdcActionType ChildActionType
        {
            get { return VdcActionType.TryBackToSnapshot; }
        }
    }
}
