/*
 * Removes every disk of a VM that is marked active, along with the snapshots under it, by starting
 * one RemoveImage action per such disk. The async task ids those actions return are gathered into
 * this command's return value. The disk list comes from the parameters when given, and otherwise
 * from the database by VmId. The end phase only marks success.
 */
using System;
using System.Collections.Generic;
using VdcCommon.VdcAction;
using VdcDAL;
using VdcDAL.DbBroker;

namespace VdcBLL
{
    [InternalCommand]
    internal class RemoveAllVmImagesCommand : VmCommand
    {
        internal RemoveAllVmImagesCommand(RemoveAllVmImagesParameters parameters)
            : base(parameters)
        {
            // VmId is set here because ExecuteVmCommand uses it for the database lookup and for
            // every child's parameters.
            VmId = parameters.VmId;
        }

        private RemoveAllVmImagesParameters RemoveAllVmImagesParameters
        {
            get
            {
                return Parameters as RemoveAllVmImagesParameters;
            }
        }

        protected override void ExecuteVmCommand()
        {
            List<Guid> baseImagesIds = new List<Guid>();

            // Image list can be passed as a parameter to the command (usually there are held in memory but in DB)
            List<DiskImage> imageList = RemoveAllVmImagesParameters.Images ??
                DbFacade.Instance.GetImagesByVmGuid(VmId);

            foreach (DiskImage image in imageList)
            {
                // Only disks flagged active are treated as base images; a null flag counts as not
                // active.
                if (image.active != null && image.active == true)
                {
                    baseImagesIds.Add(image.image_guid);
                }
            }

            foreach (DiskImage image in imageList)
            {
                //Will remove the image and his hierarchy of snapshots.
                if (baseImagesIds.Contains(image.image_guid))
                {
                    // Every child gets the full list of base image ids, not just its own, together
                    // with this command's parent command, entity id and force flag.
                    VdcReturnValueBase returnValue = Backend.Instance.RunAction(VdcActionType.RemoveImage,
                        new RemoveImageParameters(image.image_guid, baseImagesIds, VmId)
                        {
                            ParentCommand = Parameters.ParentCommand,
                            DiskImage = image,
                            EntityId = Parameters.EntityId,
                            ForceDelete = RemoveAllVmImagesParameters.ForceDelete
                        });

                    ReturnValue.InternalTaskIdList.AddRange(returnValue.InternalTaskIdList);
                }
            }

            Succeeded = true;
        }

        protected override void EndVmCommand()
        {
            Succeeded = true;
        }
    }
}
