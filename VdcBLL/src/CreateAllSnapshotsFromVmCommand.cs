/*
 * Takes a snapshot of a VM's disks. It selects the disks named by drive mapping in the parameters,
 * or every disk when none match. Then it runs one CreateSnapshot child action per disk, all
 * sharing one new snapshot id, and collects their task ids. The VM is locked only after every
 * child has started. CanDoAction validates the images against the storage domain of the first
 * selected disk before execution.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VdcCommon.VDSCommands;
using VdcCommon.VdcAction;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcCommon.AsyncTasks;
using VdcUtils;


namespace VdcBLL
{
    internal class CreateAllSnapshotsFromVmCommand : VmCommand
    {
        internal CreateAllSnapshotsFromVmCommand(CreateAllSnapshotsFromVmParameters parameters)
            : base(parameters)
        {
            // The VM id doubles as the entity id, and the description becomes the snapshot name.
            VmId = parameters.VmId;
            parameters.EntityId = VmId;
            SnapshotName = parameters.Description;
        }

        /// <summary>
        /// Queried from the database anew on each read, so CanDoAction and ExecuteVmCommand may see
        /// different lists. Example: disks with mappings 1, 2 and 3 and DisksList holding 1 and 3
        /// yield those two disks. DisksList holding only 9 matches nothing, so all three disks are
        /// used.
        /// </summary>
        private List<DiskImage> DisksList
        {
            get
            {
                List<DiskImage> allVmDisk = DbFacade.Instance.GetImagesByVmGuid(VmId);
                List<DiskImage> vmDailyBackupDisk = allVmDisk.Where(d => CreateParameters.DisksList.Contains(d.internal_drive_mapping)).ToList();
                return vmDailyBackupDisk.Count > 0 ? vmDailyBackupDisk : allVmDisk;
            }
        }

        protected CreateAllSnapshotsFromVmParameters CreateParameters
        {
            get
            {
                return Parameters as CreateAllSnapshotsFromVmParameters;
            }
        }

        //VmCommand implementation
        protected override void ExecuteVmCommand()
        {
            // A VM with no disks runs no child and is not locked, yet the command still succeeds.
            if (DisksList.Count > 0)
            {
                // One id for all disks, so every per-disk snapshot is tagged as part of the same
                // VM snapshot.
                Guid snapshotID = Guid.NewGuid();
                foreach (DiskImage disk in DisksList)
                {
                    // The caller's ParentCommand is kept unless it is Unknown; in that case this
                    // command becomes the parent of the child tasks.
                    var snap = new ImagesActionsParametersBase(disk.image_guid)
                    {
                        Description = CreateParameters.Description,
                        SessionId = Parameters.SessionId,
                        VmSnapshotId = snapshotID,
                        EntityId = Parameters.EntityId,
                        ParentCommand = Parameters.ParentCommand != VdcActionType.Unknown ? Parameters.ParentCommand : VdcActionType.CreateAllSnapshotsFromVm
                    };


                    // Recorded before the child runs, so a disk whose snapshot fails is still
                    // listed in ImagesParameters.
                    Parameters.ImagesParameters.Add(snap);
                    VdcReturnValueBase returnVal = Backend.Instance.RunAction(VdcActionType.CreateSnapshot, snap);

                    if (returnVal.Succeeded)
                    {
                        TaskIdList.AddRange(returnVal.InternalTaskIdList);
                    }
                    else
                    {

                        // The exception stops the loop. Snapshots started for earlier disks keep
                        // their task ids in TaskIdList, and the VM is not locked.
                        throw new Exception("CreateAllSnapshotsFromVmCommand::ExecuteVmCommand: Failed to create snapshot!");
                    }
                }

                VmHandler.LockVm(VmId);
            }

            Succeeded = true;
        }

        /// <summary>
        /// EXECUTE reports whether the snapshot started and END_SUCCESS whether it was created.
        /// Every other state reports creation failure.
        /// </summary>
        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                switch (ActionState)
                {
                    case CommandActionState.EXECUTE:
                        return Succeeded ? AuditLogType.SNAPSHOT_VM : AuditLogType.SNAPSHOT_VM_FAILED;

                    case CommandActionState.END_SUCCESS:
                        return Succeeded ? AuditLogType.VM_SNAPSHOT_CREATED : AuditLogType.VM_SNAPSHOT_CREATION_FAILED;

                    default:
                        return AuditLogType.VM_SNAPSHOT_CREATION_FAILED;
                }
            }
        }
        protected override bool CanDoAction()
        {
            var returnValue=true;
            if (DisksList.Count > 0)
            {
                 // Only the first disk's storage domain is checked. storage_id.Value throws
                 // InvalidOperationException when that nullable id has no value.
                 returnValue= ImagesHandler.PerformImagesChecks(VmId, ReturnValue.CanDoActionMessages, Vm.storage_pool_id,  DisksList[0].storage_id.Value, true, true, true, true, true, true, true);    
            }
            // The two general messages follow whatever specific messages PerformImagesChecks
            // added.
            if (!returnValue)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VM_SNAPSHOT_FAILED.ToString());
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_ILLEGAL_VM_DISKS.ToString());
            }
            return returnValue;
        }
        /// <summary>
        /// Matches the action run for each disk in ExecuteVmCommand.
        /// </summary>
        protected override VdcActionType ChildActionType
        {
            get { return VdcActionType.CreateSnapshot; }
        }
    }
}
