using System.ServiceModel;
using VdcCommon.VdcAction;
using VdcCommon.Errors;
using VdcDAL.DbBroker;
using VdcDAL;

namespace VdcBLL
{
    /// <summary>
    /// Previews an earlier snapshot by creating a new volume on top of it while the current image
    /// stays on the same drive, but inactive.
    /// </summary>
    [InternalCommand]
    internal class TryBackToSnapshotCommand : CreateSnapshotCommand
    {
        internal TryBackToSnapshotCommand(ImagesContainterParametersBase parameters)
            : base(parameters)
        {
            VmId = parameters.ContainerId;
        }

        protected override System.Guid ImageContainerId
        {
            // Always the loaded VM's id; the setter writes to the base field, which this getter
            // never reads.
            get { return Vm.vm_guid; }
            set { base.ImageContainerId = value; }
        }

        protected override void ProcessOldImageFromDb()
        {
            DiskImage otherDiskImage = GetOtherImageMappedToSameDrive();
            // Throws if no other image shares the drive, so a preview needs the machine's current
            // image to still be mapped.
            otherDiskImage.active = false;

            DbFacade.Instance.UpdateImageVmMap(new image_vm_map(false, otherDiskImage.image_guid, otherDiskImage.vm_guid));
            // the new volume is the drive's active image (a clone of the snapshot, mapped to no VM)
            mNewCreatedDiskImage.active = true;
        }

        protected override void ExecuteCommand()
        {
            // Success is reported only when the snapshot was taken and storage accepted the
            // request, so the parent's failure handling runs otherwise.
            base.ExecuteCommand();
        }

        protected override void EndWithFailure()
        {
            // Undoes the preview: drops the new volume's mapping and makes the image that was on
            // the drive active again.
            DbFacade.Instance.RemoveImageVmMap(DestinationImageId, VmId);
            DiskImage diskImage = GetOtherImageMappedToSameDrive();
            if (diskImage != null)
            {
                DbFacade.Instance.UpdateImageVmMap(new image_vm_map(true, diskImage.image_guid, VmId));
            }
            UndoActionOnSourceAndDestination();
            Succeeded = true;
        }
    }
}
