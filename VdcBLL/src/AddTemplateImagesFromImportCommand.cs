/*
 * Registers imported images as template disks. For every image in every group of the imported map,
 * it adds a template disk record and then the disk image itself in LOCKED status. It reuses the
 * parent import command's constructor and storage import override. It runs ProcessImageInIrs first
 * without checking its result, and turns any DB failure into a VdcBLLException.
 */
using System;
using System.Collections.Generic;
using VdcCommon.VdcAction;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcUtils;
using VdcCommon.Errors;

namespace VdcBLL
{
    [InternalCommand]
    internal class AddTemplateImagesFromImportCommand : AddImagesFromImportCommand
    {
        internal AddTemplateImagesFromImportCommand(AddImagesFromImportParameters parameters)
            : base(parameters) { }
        protected override void ExecuteCommand()
        {
            ProcessImageInIrs();

            foreach (List<DiskImage> diskImages in AddImagesFromImportParams.ImportedImages.Values)
            {
                foreach (DiskImage diskImage in diskImages)
                {
                    // The image's own GUID is passed in both the first and the fourth position,
                    // and the creation time is CommandBase.Now.
                    DiskImageTemplate template = new DiskImageTemplate(diskImage.image_guid,
                        diskImage.container_guid,
                        diskImage.internal_drive_mapping,
                        diskImage.image_guid,
                        string.Empty,
                        string.Empty,
                        CommandBase.Now,
                        diskImage.size,
                        diskImage.description,
                        default(bool?));
                    try
                    {
                        DbFacade.Instance.addVmTemplateDisk(template);

                        diskImage.imageStatus = ImageStatus.LOCKED;
                        DbFacade.Instance.AddDiskImage(diskImage);
                    }
                    catch (Exception exp)
                    {
                        QLogger.Instance.Error(
                            String.Format(
                                "ImagesHandler::AddTemplateImagesFromImportCommand::ExecuteCommand: Failed adding image {0} to DB",
                                diskImage.image_guid),
                            exp);
                        throw new VdcBLLException(VdcBllErrors.DB, exp);
                    }

                    // Overwritten on each pass, so the return value ends as the template of the
                    // last image processed; it is not set here if no images were imported.
                    ActionReturnValue = template;
                }

            }

            Succeeded = true;
        }

    }
}
