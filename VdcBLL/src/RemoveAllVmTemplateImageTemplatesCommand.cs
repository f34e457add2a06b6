/*
 * Deletes all disks of a VM template. For each template disk it starts a RemoveTemplateSnapshot
 * action on every storage domain named in the parameters, then drops the disk's database rows.
 * Task ids from the child actions are gathered into this command's return value, and success is
 * set once the loop ends.
 */
using System;
using VdcCommon;
using VdcCommon.VdcAction;
using VdcDAL;
using VdcDAL.DbBroker;
using System.Collections.Generic;
using VdcCommon.VdcQueries;
using VdcCommon.AsyncTasks;

namespace VdcBLL
{
    [InternalCommand]
    internal class RemoveAllVmTemplateImageTemplatesCommand : VmTemplateCommand
    {

        internal RemoveAllVmTemplateImageTemplatesCommand(VmTemplateParametersBase parameters) : base(parameters)
        {
            // VmTemplateId must be set before ExecuteCommand, which reads the template's disks by
            // it.
            VmTemplateId = parameters.VmTemplateId;
        }

        private VmTemplateParametersBase VmTemplateParametersBaseData
        {
            get
            {
                return Parameters as VmTemplateParametersBase;
            }

        }


        protected override void ExecuteCommand()
        {

            List<DiskImageTemplate> images = DbFacade.Instance.GetVmTemplateDisks(VmTemplateId);
            foreach (DiskImageTemplate curDisk in images)
            {
                // The snapshot row supplies the pool, image group, drive mapping and wipe flag;
                // storage_pool_id and image_group_id are cast from nullable, so a missing value
                // throws.
                DiskImage disk = DbFacade.Instance.GetSnapshotById(curDisk.image_guid);
                foreach (Guid storageDomainId in VmTemplateParametersBaseData.StorageDomainsList)
                {
                    VdcReturnValueBase returnValue = Backend.Instance.RunAction(VdcActionType.RemoveTemplateSnapshot,
                        new ImagesContainterParametersBase(curDisk.it_guid, disk.internal_drive_mapping, VmTemplateId)
                        {
                            StorageDomainId = storageDomainId,
                            StoragePoolId = (Guid)disk.storage_pool_id,
                            ImageGroupID = (Guid)disk.image_group_id,
                            EntityId = Parameters.EntityId,
                            WipeAfterDelete = disk.wipe_after_delete
                        });
                    ReturnValue.InternalTaskIdList.AddRange(returnValue.InternalTaskIdList);
                    // The image group's map to this domain is removed in the same pass, so with
                    // two domains listed the disk gets two child actions and two map removals.
                    DbFacade.Instance.Removeimage_group_storage_domain_map(new image_group_storage_domain_map((Guid)disk.image_group_id, storageDomainId));  
                }

                // Database rows go only after every domain was handled: first the template disk
                // link, then the dynamic image row, then the image row.
                DbFacade.Instance.removeVmTemplateDisk(curDisk.it_guid, VmTemplateId);
                // and the template's image rows (else an import of the template back finds them)
                DbFacade.Instance.RemoveDiskImageDynamic(curDisk.image_guid);
                DbFacade.Instance.RemoveDiskImage(curDisk.image_guid);
                
            }
            Succeeded = true;


        }
    }
}
