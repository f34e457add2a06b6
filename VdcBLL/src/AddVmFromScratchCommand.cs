/*
 * Adds a VM whose disks are created empty instead of being copied from a template, reusing the
 * AddVmCommand flow through overridden hooks. If the requested storage domain is Guid.Empty, the
 * StorageDomainId property picks the first active data domain in the VM's pool and writes it back
 * into the parameters. AddVmImages requires an OS template image and leaves at most one boot disk.
 * It then hands off to ConcreteAddVmImages, which runs AddImageFromScratch once per disk, records
 * each disk's parameters and task ids, and locks the VM. With no disks, the SPM is updated at once
 * instead. CanDoAction checks the disk configuration before any base-class checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcCommon.VDSCommands;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcCommon;
using VdcUtils;
using VdcCommon.Errors;

namespace VdcBLL
{
    internal class AddVmFromScratchCommand : AddVmCommand
    {
        internal AddVmFromScratchCommand(AddVmFromScratchParameters parameters)
            : base(parameters)
        {
            // Set in the constructor, so the flag is already on the parameters before any later
            // step reads them.
            AddVmFromScratchParametersData.DontCheckTemplateImages = true;
        }

        public override Guid? StorageDomainId
        {
            get
            {
                Guid? retval = base.StorageDomainId;
                // Only an explicit Guid.Empty starts the automatic choice; a null id, or any other
                // id, is returned unchanged.
                if (retval != null && retval == Guid.Empty)
                {

                    // Keeps domains that are neither ImportExport nor ISO and whose status is
                    // Active, then takes the first in the order the query returns them. If none
                    // match, Guid.Empty is stored. StoragePoolId.Value throws when the pool id is
                    // null.
                    List<storage_domains> storDoms = DbFacade.Instance.GetStorageDomainsByStoragePoolId(StoragePoolId.Value).Where(a => (a.storage_domain_type != StorageDomainType.ImportExport) && (a.storage_domain_type != StorageDomainType.ISO) && (a.status == StorageDomainStatus.Active)).ToList();
                    VmManagementParameters.StorageDomainId = (storDoms.Count > 0 ? storDoms[0].id : Guid.Empty);

                }
                return VmManagementParameters.StorageDomainId;
            }
        }

        protected AddVmFromScratchParameters AddVmFromScratchParametersData { get { return (Parameters as AddVmFromScratchParameters); } }

        protected override bool AddVmImages()
        {
            List<DiskImageTemplate> templates = DbFacade.Instance.getImageTemplateByVmt(AddVmFromScratchParametersData.VmStaticData.vmt_guid);
            // Only the first template image is used later; an empty list stops the command with
            // MISSING_OS_TEMPLATE_IMAGE_INFO.
            if(templates.Count == 0)
            {
                throw new VdcBLLException(VdcBllErrors.MISSING_OS_TEMPLATE_IMAGE_INFO);
            }
            // The first disk flagged as boot keeps the flag and every other disk loses it. For
            // example, with disks A(boot), B(boot) and C, only A stays a boot disk. If no disk is
            // flagged, nothing changes.
            DiskImageBase defBootDisk = VmDisks.FirstOrDefault(a => a.boot == true);
            if (defBootDisk != null)
            {
                VmDisks.ForEach(disk =>
                                {
                                    if (disk != defBootDisk)
                                        disk.boot = false;
                                });
            }
            return ConcreteAddVmImages(templates[0].it_guid);
        }

        protected virtual bool ConcreteAddVmImages(Guid itGuid)
        {
            bool retval = true;
            if (VmDisks.Count > 0)
            {
                // Drive mappings are numbered from 1 in list order, so three disks get "1", "2"
                // and "3".
                int driveMapId = 1;
                foreach (DiskImageBase diskImage in VmDisks)
                {
                    diskImage.internal_drive_mapping = driveMapId.ToString();
                    // Each disk's parameters carry the resolved storage domain, the VM snapshot
                    // id, this command as parent and the same entity id. StorageDomainId.Value
                    // throws if the domain is null.
                    AddImageFromScratchParameters imageParameters =
                                                   new AddImageFromScratchParameters(itGuid,
                                                                                     AddVmFromScratchParametersData.VmStaticData.vm_guid,
                                                                                     diskImage)
                                                   {
                                                       StorageDomainId = StorageDomainId.Value,
                                                       VmSnapshotId = VmSnapshotId,
                                                       ParentCommand = VdcActionType.AddVmFromScratch,
                                                       EntityId = Parameters.EntityId
                                                   };
                    VdcReturnValueBase result = Backend.Instance.RunAction(VdcActionType.AddImageFromScratch, imageParameters);
                    // the disks are ended with the VM (EndActionOnDisks)
                    Parameters.ImagesParameters.Add(imageParameters);
                    // The counter advances whether or not the image was created, so numbering
                    // stays in list order.
                    driveMapId++;
                    // A failed disk does not stop the loop: the remaining disks are still
                    // attempted, and false is returned at the end. Task ids are collected only
                    // from the disks that succeeded.
                    if (!result.Succeeded)
                    {
                        QLogger.Instance.Error(
                            "AddVmFromScratchCommand::ConcreteAddVmImages: AddImageFromScratch Command failed.");
                        retval = false;
                    }
                    else
                    {
                        ReturnValue.TaskIdList.AddRange(result.InternalTaskIdList);
                    }
                }

                //Lock the Vm since the creation process is in progress
                VmHandler.LockVm(AddVmFromScratchParametersData.VmStaticData.vm_guid);
            }
            else // pure VM add
            {
                // Update the SPM regarding the new Vm - in case image creation does not occur.
                // if image creation occure - this method is updated post creation.
                UpdateVmInSpm(Vm.storage_pool_id, new List<VM> { Vm });
            }

            return retval;
        }

        protected override bool CanDoAction()
        {
            // Disk configuration is validated first, and its messages go straight into
            // CanDoActionMessages. The base checks run only if this passes. StorageDomainId.Value
            // throws if the domain is null.
            bool retValue = ImagesHandler.CheckImagesConfiguration(StorageDomainId.Value, AddVmFromScratchParametersData.DiskInfoList, ReturnValue.CanDoActionMessages);
            if (!retValue)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VM_CANNOT_ADD.ToString());
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VAR__TYPE__VM.ToString());
            }
            else
            {
                retValue = base.CanDoAction();

            }

            return retValue;
        }

        protected override List<DiskImageBase> VmDisks
        {
            get
            {
                // Fills the cache once. The cached list is the same list object as the parameters'
                // DiskInfoList, so the boot flag changes above also alter the parameters' disks. A
                // null DiskInfoList becomes an empty list, which sends ConcreteAddVmImages down
                // the no-disk branch.
                if (_vmDisks == null)
                {
                    _vmDisks = AddVmFromScratchParametersData.DiskInfoList ?? new List<DiskImageBase>();
                }
                return _vmDisks;
            }
        }

        protected override VdcActionType ChildActionType
        {
            get
            {
                // The child action type is the per-disk action that ConcreteAddVmImages runs.
                return VdcActionType.AddImageFromScratch;
            }
        }
    }
}
