/*
 * Merges the images of one VM snapshot into the next images of their chains. Source images of
 * SourceVmSnapshotId are read once and cached. For each source, a MergeSnapshotSingleDisk child
 * runs toward a destination image. That destination is the source's first child, or, when
 * DestVmSnapshotId is given, the image of that snapshot with the same drive mapping. Child task
 * ids are gathered into ReturnValue.TaskIdList and the VM is locked. CanDoAction validates only
 * the first source image.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VdcCommon.VDSCommands;
using VdcCommon.VdcAction;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcCommon.AsyncTasks;

namespace VdcBLL
{
    internal class MergeSnapshotCommand : VmCommand
    {
        /// <summary>
        /// Backing field for SourceImages; null until the first read.
        /// </summary>
        private List<DiskImage> _sourceImages;

        internal MergeSnapshotCommand(MergeSnapshotParamenters parameters)
            : base(parameters)
        {
            // When the base did not resolve the VM, it is loaded by VmId, which the override
            // returns from the parameters. The snapshot name becomes the first source image's
            // description, or empty when there is none. This lookup does not fill _sourceImages.
            if (Vm == null)
            {
                Vm = DbFacade.Instance.GetvmsBy_vm_guid(VmId);
                // The setter writes only to the base. The getter still returns the parameters'
                // VmId whenever the parameters are MergeSnapshotParamenters.
                VmId = Vm.vm_guid;
                string snapshotDescription = string.Empty;
                if (MergeSnapshotParameters != null)
                {
                    List<DiskImage> sourceImages = DbFacade.Instance.GetSnapshotsByVmSnapshotId(MergeSnapshotParameters.SourceVmSnapshotId);
                    if (sourceImages.Count > 0)
                    {
                        snapshotDescription = sourceImages[0].description;
                    }
                }
                SnapshotName = snapshotDescription;
            }
        }

        protected override void ExecuteCommand()
        {
            Parameters.EntityId = VmId;
            List<DiskImage> destDiskImages = null;

            //In compact mode we need to fetch the matching dest snap and match images from there
            if (MergeSnapshotParameters.DestVmSnapshotId != null)
            {
                // Loaded once for the whole loop and matched per source by drive mapping.
                destDiskImages = DbFacade.Instance.GetSnapshotsByVmSnapshotId(MergeSnapshotParameters.DestVmSnapshotId.Value);
            }

            //loop through the VmSnapshot and fire a Merge command for each image
            //the number of images are the number of tasks that needs to be created
            foreach (DiskImage source in SourceImages)
            {
                DiskImage destImageSnapshot;

                if (MergeSnapshotParameters.DestVmSnapshotId == null)
                {
                    // Takes the first image whose parent is the source. Indexing [0] throws
                    // ArgumentOutOfRangeException when the source has no child.
                    destImageSnapshot = DbFacade.Instance.GetSnapshotByParentId(source.image_guid)[0];
                }
                else
                {
                    // FirstOrDefault may yield null when no destination disk has the same drive
                    // mapping; such a source disk has no target and is skipped.
                    destImageSnapshot = destDiskImages.Where(a => a.internal_drive_mapping == source.internal_drive_mapping)
                        .FirstOrDefault();
                    if (destImageSnapshot == null)
                        continue;
                }

                // Names the source image, its drive mapping and VM, and the destination image
                // chosen above.
                var mergeSnapshot = new ImagesContainterParametersBase(source.image_guid, source.internal_drive_mapping, VmId)
                {
                    DestinationImageId = destImageSnapshot.image_guid,
                    EntityId = Parameters.EntityId
                };

                // The child runs before its parameters are recorded, the reverse of
                // CreateAllSnapshotsFromVmCommand. A failing child does not stop the loop.
                VdcReturnValueBase retVal = Backend.Instance.RunAction(VdcActionType.MergeSnapshotSingleDisk, mergeSnapshot);
                Parameters.ImagesParameters.Add(mergeSnapshot);

                // Task ids are added only when the child returned a result with a task list.
                if (retVal != null && retVal.InternalTaskIdList != null)
                    ReturnValue.TaskIdList.AddRange(retVal.InternalTaskIdList);
            }

            // The VM is locked even when every source was skipped for lack of a destination.
            VmHandler.LockVm(VmId);
            Succeeded = true;
        }

        /// <summary>
        /// Reloads the VM and runs the image checks against the first source image's storage
        /// domain. It also fails if that image's id matches a template, or if GetImageByImageId
        /// finds it, which means it is in use. Each case adds its own message, and any failure adds
        /// the two general ones. An empty SourceImages makes SourceImages[0] throw.
        /// </summary>
        protected override bool CanDoAction()
        {
            Vm = DbFacade.Instance.GetvmsBy_vm_guid(VmId);
            ReturnValue.CanDoAction = ImagesHandler.PerformImagesChecks(MergeSnapshotParameters.VmId, ReturnValue.CanDoActionMessages, Vm.storage_pool_id, SourceImages[0].storage_id.Value, true, true, true, true, true, true, true);
            if (DbFacade.Instance.getVmTemplateByVmtGuid(SourceImages[0].image_guid) != null)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VMT_CANNOT_DO_ACTION.ToString());
                ReturnValue.CanDoAction = false;
            }
            if (DbFacade.Instance.GetImageByImageId(SourceImages[0].image_guid) != null)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ERROR_CANNOT_MERGE_SNAPSHOT_IN_USE.ToString());
                ReturnValue.CanDoAction = false;
            }
            if (!ReturnValue.CanDoAction)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_ILLEGAL_VM_DISKS.ToString());
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_DISK_IS_BEING_USED_FOR_ASYNC_TASK.ToString());
            }

            return ReturnValue.CanDoAction;
        }

        private MergeSnapshotParamenters MergeSnapshotParameters
        {
            get
            {
                return Parameters as MergeSnapshotParamenters;
            }
        }

        /// <summary>
        /// Gives the parameters' VmId priority over the base value for every reader, including the
        /// constructor.
        /// </summary>
        public override Guid VmId
        {
            get
            {
                if (MergeSnapshotParameters != null)
                {
                    return MergeSnapshotParameters.VmId;
                }
                return base.VmId;
            }
            set
            {
                base.VmId = value;
            }
        }

        /// <summary>
        /// An empty list is cached too, so the database is queried at most once per command.
        /// </summary>
        private List<DiskImage> SourceImages
        {
            get
            {
                if (_sourceImages == null)
                {
                    _sourceImages = DbFacade.Instance.GetSnapshotsByVmSnapshotId(MergeSnapshotParameters.SourceVmSnapshotId);
                }
                return _sourceImages;
            }
        }

        /// <summary>
        /// EXECUTE reports whether the merge started and END_SUCCESS whether it finished. Every
        /// other state reports failure.
        /// </summary>
        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                switch (ActionState)
                {
                    case CommandActionState.EXECUTE:
                        return Succeeded ? AuditLogType.USER_MERGE_SNAPSHOT : AuditLogType.USER_FAILED_MERGE_SNAPSHOT;

                    case CommandActionState.END_SUCCESS:
                        return Succeeded ? AuditLogType.USER_MERGE_SNAPSHOT_FINISHED_SUCCESS : AuditLogType.USER_MERGE_SNAPSHOT_FINISHED_FAILURE;

                    default:
                        return AuditLogType.USER_MERGE_SNAPSHOT_FINISHED_FAILURE;
                }
            }
        }

        /// <summary>
        /// Matches the action run per image in ExecuteCommand.
        /// </summary>
        protected override VdcActionType ChildActionType
        {
            get { return VdcActionType.MergeSnapshotSingleDisk; }
        }
    }
}
