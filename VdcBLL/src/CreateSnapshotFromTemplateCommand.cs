/*
 * Creates a VM's disk as a snapshot layered on its template's image. During execution Image is the
 * template image record of the VM's template, and DiskImage is the stored row of that image. The
 * new disk gets a fresh image group, the template image as it_guid and the active flag, and the
 * template image itself is left unchanged. On failure the new disk's dynamic row is removed before
 * the inherited cleanup.
 */
using System;
using VdcCommon.VdcAction;
using VdcCommon.VDSCommands;
using VdcCommon.Errors;
using VdcCommon.AsyncTasks;
using VdcDAL.DbBroker;
using VdcUtils;
using System.ServiceModel;
using VdcDAL;

namespace VdcBLL
{
    [InternalCommand]
    internal class CreateSnapshotFromTemplateCommand : CreateSnapshotCommand
    {
        private DiskImageTemplate mTemplate;

        /// <summary>
        /// Only the execute phase sees the template record, looked up through the container VM's
        /// template id and cached; other phases use the inherited image lookup.
        /// </summary>
        protected override IImage Image
        {
            get
            {
                if (ActionState == CommandActionState.EXECUTE)
                {
                    if (mTemplate == null)
                    {
                        VM vm = DbFacade.Instance.GetvmsBy_vm_guid(ImageContainerId);
                        mTemplate = DbFacade.Instance.getImageTemplate(vm.vmt_guid, ImageId);
                    }
                    return mTemplate;
                }
                return base.Image;
            }
        }

        internal CreateSnapshotFromTemplateCommand(CreateSnapshotFromTemplateParameters parameters)
            : base(parameters as ImagesActionsParametersBase)
        {
            VmId = parameters.VmId;
            ImageContainerId = parameters.VmId;
            // A fresh group makes the new disk start its own image group instead of the
            // template's; setting it here also keeps ImageGroupId from reading DiskImage.
            ImageGroupId = Guid.NewGuid();
        }

        protected override void ProcessOldImageFromDb()
        {
        }

        protected override DiskImage CloneDiskImage(Guid newImageGuid)
        {
            DiskImage diskImageCloned = base.CloneDiskImage(newImageGuid);
            diskImageCloned.it_guid = Image.image_guid;
            // the template's image is no VM's (its active is null): the new disk is the VM's active image
            diskImageCloned.active = true;
            return diskImageCloned;
        }

        /// <summary>
        /// The domain given in the parameters wins when it is non-empty.
        /// </summary>
        protected override Guid DestinationStorageDomainId
        {
            get
            {
                return
                    ((Parameters as CreateSnapshotFromTemplateParameters).StorageDomainId != Guid.Empty)
                        ? (Parameters as CreateSnapshotFromTemplateParameters).StorageDomainId
                        : base.DestinationStorageDomainId;
            }
        }

        protected override void ExecuteCommand()
        {
            // Loads the stored row of the template image before the inherited flow, so cloning and
            // the storage request read their size, group and domain from it.
            DiskImage = DbFacade.Instance.GetSnapshotById(Image.image_guid);
            base.ExecuteCommand();
        }

        protected override void EndWithFailure()
        {
            // Removes the dynamic row that AddDiskImageToDb created for the new image, only when
            // it exists, before the inherited cleanup deletes the image row.
            if (DestinationDiskImage != null && DbFacade.Instance.GetDiskImageDynamicByImageId(DestinationDiskImage.image_guid) != null)
            {
                DbFacade.Instance.RemoveDiskImageDynamic(DestinationDiskImage.image_guid);
            }
            base.EndWithFailure();
        }
    }
}
