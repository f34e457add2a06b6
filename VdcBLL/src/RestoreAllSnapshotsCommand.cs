/*
 * Restores a VM from a snapshot by starting one RestoreFromSnapshot child action per disk image of
 * that snapshot. The image list comes from the parameters, or is loaded once from the destination
 * snapshot ID and cached back into them. This way CanDoAction, ExecuteVmCommand and
 * EndSuccessfully all share one list. CanDoAction requires a non-empty list, passing image checks
 * and a VM in Down status. ExecuteVmCommand locks the VM, runs the children and gathers their task
 * IDs, and after success the VM's app list is copied from a restored image.
 */
using System;
using System.Collections.Generic;

using VdcCommon.VdcAction;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcCommon.Errors;

namespace VdcBLL
{
    internal class RestoreAllSnapshotsCommand : VmCommand
    {
        internal RestoreAllSnapshotsCommand(RestoreAllSnapshotsParameters parameters)
            : base(parameters)
        {
            // VmId and the parameters' EntityId are both set from the requested VM, and each child
            // copies this EntityId.
            VmId = parameters.VmId;
            parameters.EntityId = VmId;
        }

        private RestoreAllSnapshotsParameters RestoreParameters
        {
            get { return Parameters as RestoreAllSnapshotsParameters; }
        }

        protected override void ExecuteVmCommand()
        {
            // With no images the command succeeds at once and the VM is not locked.
            if (ImagesList.Count > 0)
            {
                // Lock VM
                VmHandler.LockVm(VmId);

                foreach (DiskImage diskImage in ImagesList)
                {
                    VdcActionParametersBase parameters = new ImagesContainterParametersBase(diskImage.image_guid,
                                                                                            diskImage.
                                                                                                internal_drive_mapping,
                                                                                            VmId);
                    // Each child is tied to this command through EntityId and the
                    // RestoreAllSnapshots parent type.
                    parameters.EntityId = Parameters.EntityId;
                    parameters.ParentCommand = VdcActionType.RestoreAllSnapshots;
                    VdcReturnValueBase result =
                        Backend.Instance.RunAction(VdcActionType.RestoreFromSnapshot, parameters);
                    // The child's parameters are recorded whether or not the child succeeded.
                    Parameters.ImagesParameters.Add(parameters);
                    if (result.Succeeded)
                    {
                        TaskIdList.AddRange(result.InternalTaskIdList);
                        // Succeeded becomes true as soon as any one child succeeds. Failed
                        // children only leave their parameters behind, so a run in which every
                        // child fails ends with Succeeded false.
                        Succeeded = true;
                    }
                }
            }
            else
            {
                Succeeded = true;
            }
        }

        protected override VdcActionType ChildActionType
        {
            get { return VdcActionType.RestoreFromSnapshot; }
        }

        private List<DiskImage> ImagesList
        {
            get
            {
                // Loads from the DB only when no list was supplied and a destination snapshot ID
                // is set. Storing the result back in the parameters makes later reads reuse the
                // same list instead of querying again.
                if (RestoreParameters.ImagesList == null && RestoreParameters.DstSnapshotId != Guid.Empty)
                {
                    RestoreParameters.ImagesList = DbFacade.Instance.GetSnapshotsByVmSnapshotId(RestoreParameters.DstSnapshotId);
                }

                return RestoreParameters.ImagesList;
            }
        }

        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                return Succeeded ? AuditLogType.USER_RESTORE_VM_FROM_SNAPSHOT_WITH_IMAGES : AuditLogType.USER_FAILED_RESTORE_VM_FROM_SNAPSHOT_WITH_IMAGES;
            }
        }

        protected override bool CanDoAction()
        {
            bool toReturn = false;
            if (ImagesList == null || ImagesList.Count == 0)
            {
                // A null or empty list fails with the undefined-disk message, and the image checks
                // are not run.
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.DISK_UNDEFINED_IN_CREATE_VM.ToString());
            }
            else
            {
                // Only the first image's storage domain is checked; the boolean flags go to the
                // shared image checks as they stand.
                toReturn = ImagesHandler.PerformImagesChecks(VmId, ReturnValue.CanDoActionMessages,
                                                             Vm.storage_pool_id,
                                                             (Guid)ImagesList[0].storage_id, true, true, false, true,
                                                             false, false, true);

                // Cehck if VM is up
                if (toReturn
                    && Vm.status != VMStatus.Down)
                {
                    toReturn = false;
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_VM_IS_RUNNING.ToString());
                }
            }

            // A failure from either branch gets the type and action placeholders appended after
            // the specific reason.
            if (!toReturn)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VAR__TYPE__VM_SNAPSHOT_TO_VM.ToString());
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VAR__ACTION__RESTORE.ToString());
            }

            return toReturn;
        }

        protected override void EndVmCommand()
        {
            // Turns off logging for the end step before the base end handling runs.
            this.CommandShouldBeLogged = false;
            base.EndVmCommand();
        }

        protected override void EndSuccessfully()
        {
            base.EndSuccessfully();

            // Get app_list
            if (ImagesList != null)
            {
                DiskImage image;
                // Goes through the images in order and uses the first one still found in the DB by
                // its GUID. The loop stops after saving that one, and nothing is saved if none is
                // found.
                foreach (DiskImage diskImage in ImagesList)
                {
                    image = DbFacade.Instance.GetSnapshotById(diskImage.image_guid);
                    if (image != null)
                    {
                        Vm = null;
                        Vm.app_list = image.appList;
                        DbFacade.Instance.SaveVmDynamic(Vm.DynamicData);
                        break;
                    }
                }
            }
        }
    }
}
