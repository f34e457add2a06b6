/*
 * Imports a template from an export domain into a storage pool. CanDoAction fetches the export
 * domain's templates, picks the matching template's disks, points them at the source domain and
 * pool, and stores them in the parameters' Images. That list is shared state: ExecuteCommand,
 * MoveOrCopyAllImageGroups and UpdateTemplateInSpm all read it, so CanDoAction must run first.
 * ExecuteCommand writes the template as Locked, together with its disks and interfaces, to the
 * database. It then dispatches one copy per disk. EndMoveOrCopyCommand later ends those copies,
 * unlocks the template and updates the SPM.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcDAL.DbBroker;

namespace VdcBLL
{
    internal class ImportVmTemplateCommand :  MoveOrCopyTemplateCommand
    {
        internal ImportVmTemplateCommand(ImprotVmTemplateParameters parameters)
            : base(parameters)
        {
            VmTemplate = parameters.VmTemplate;
            // The entity ID is set to the template GUID here. Each child copy action later copies
            // Parameters.EntityId, so it carries this ID.
            parameters.EntityId = VmTemplate.vmt_guid;
            this.StoragePoolId = parameters.StoragePoolId;
            VdsGroupId = parameters.VdsGroupId;
        }

        private ImprotVmTemplateParameters ImprotVmTemplateParameters
        {
            get
            {
                return Parameters as ImprotVmTemplateParameters;
            }
        }

        protected override bool CanDoAction()
        {
            // returnValue starts true, so the lookup block below always runs.
            bool returnValue = true;

            if (returnValue)
            {
                VdcQueryReturnValue queryReturnValue = Backend.Instance.RunQuery(VdcQueryType.GetTemplatesFromExportDomain, new GetAllFromExportDomainQueryParamenters(ImprotVmTemplateParameters.StoragePoolId, ImprotVmTemplateParameters.SourceDomainId) { GetAll = true });
                // If the query fails, Images keeps whatever value came in the parameters. The
                // empty-disk check further down then decides the outcome.
                if (queryReturnValue.Succeeded)
                {
                    // Take images
                    Dictionary<VmTemplate, List<DiskImage>> imagesTemplates = (Dictionary<VmTemplate, List<DiskImage>>)queryReturnValue.ReturnValue;
                    // When no template GUID matches, FirstOrDefault returns a default pair whose
                    // Value is null. Images then becomes null, and the loop below iterates an
                    // empty list instead.
                    List<DiskImage> images = imagesTemplates.FirstOrDefault(t => t.Key.vmt_guid == ImprotVmTemplateParameters.VmTemplate.vmt_guid).Value;
                    ImprotVmTemplateParameters.Images = images;
                    foreach (DiskImage diskImage in images ?? new List<DiskImage>())
                    {
                        // Each disk is stamped with the requested pool and the source export
                        // domain, so the rest of the command sees where it currently lives.
                        diskImage.storage_pool_id = ImprotVmTemplateParameters.StoragePoolId;
                        diskImage.storage_id = ImprotVmTemplateParameters.SourceDomainId;
                    }
                    returnValue = true;
                }
            }

            // A null template fails without a message of its own. Only the two trailing messages
            // are added.
            if (VmTemplate == null)
            {
                returnValue = false;
            }
            else if (returnValue)
            {
                // The template GUID must not already exist in the database. On a clash, the
                // existing template's name is added as a "$TemplateName" message argument.
                VmTemplate vmt = DbFacade.Instance.getVmTemplateByVmtGuid(ImprotVmTemplateParameters.VmTemplate.vmt_guid);
                //check this guid doesn't exist in destination pool
                if (vmt != null)
                {
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VM_TEMPLATE_WITH_SAME_GUID_EXIST_IN_REPO.ToString());
                    ReturnValue.CanDoActionMessages.Add(string.Format("$TemplateName {0}", vmt.name));
                    returnValue = false;
                }
                else if (VmTemplateCommand.isVmTemlateWithSameNameExist(ImprotVmTemplateParameters.VmTemplate.name))
                {
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VM_TEMPLATE_WITH_SAME_NAME_EXIST.ToString());
                    returnValue = false;
                }
            }

            if (returnValue)
            {
                // The source domain, the destination domain and the pool are validated in that
                // order. Each check runs only if the previous one passed.
                returnValue = ImportExportCommon.CheckStorageDomain(ImprotVmTemplateParameters.SourceDomainId, ReturnValue.CanDoActionMessages);
            }

            if (returnValue)
            {
                returnValue = ImportExportCommon.CheckStorageDomain(ImprotVmTemplateParameters.DestDomainId, ReturnValue.CanDoActionMessages);
            }

            if (returnValue)
            {
                returnValue = ImportExportCommon.CheckStoragePool(ImprotVmTemplateParameters.StoragePoolId, ReturnValue.CanDoActionMessages);
            }

            if (returnValue)
            {
                // A template with no disks, whether Images is null or empty, cannot be imported.
                if (ImprotVmTemplateParameters.Images == null || ImprotVmTemplateParameters.Images.Count <= 0)
                {
                    returnValue = false;
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_NO_DISKS_ATTACHED_TO_TEMPLATE.ToString());
                }
            }
            if (returnValue)
            {
                // Because of &&, the destination's activity is checked only when the source is
                // active in the pool.
                returnValue = IsDomainActive(ImprotVmTemplateParameters.SourceDomainId, ImprotVmTemplateParameters.StoragePoolId) && IsDomainActive(ImprotVmTemplateParameters.DestDomainId, ImprotVmTemplateParameters.StoragePoolId);
            }

            if (returnValue)
            {
                // StorageDomain must be able to hold images, so the ISO and ImportExport types are
                // rejected. The source domain below must be the opposite: an ImportExport domain.
                if (StorageDomain.storage_domain_type == StorageDomainType.ISO ||
                    StorageDomain.storage_domain_type == StorageDomainType.ImportExport)
                {
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_DISK_CONFIGURATION_NOT_SUPPORTED.ToString());
                    returnValue = false;
                }
            }

            if (returnValue)
            {
                // SourceDomain is resolved from the source ID before it is read. This line must
                // stay ahead of the null and type checks.
                SetSourceDomainId(ImprotVmTemplateParameters.SourceDomainId);

                if (SourceDomain == null)
                {
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_STORAGE_DOMAIN_NOT_EXIST.ToString());
                    returnValue = false;
                }

                else if (SourceDomain.storage_domain_type != StorageDomainType.ImportExport)
                {
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_DISK_CONFIGURATION_NOT_SUPPORTED.ToString());
                    returnValue = false;
                }
            }

            if (!returnValue)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VAR__ACTION__IMPORT.ToString());
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VAR__TYPE__TEMPLATE_FROM_EXPORT_DOMAIN.ToString());

            }

            return returnValue;
        }

        protected override void ExecuteCommand()
        {
            // The database rows are written first, with the template Locked, and the disk copies
            // are dispatched last. Succeeded is set once the copies are requested, not when they
            // finish.
            AddVmTemplateToDb();
            AddVmInterfaces();
            MoveOrCopyAllImageGroups(VmTemplateId, ImprotVmTemplateParameters.Images);
            Succeeded = true;
        }
        protected override void MoveOrCopyAllImageGroups(Guid containerID, IEnumerable<DiskImage> disks)
        {
            foreach (DiskImage diskImage in disks)
            {
                // Unlike export, each disk keeps its own volume_type and volume_format. It is
                // still collapsed into a leaf volume, and PostZero follows wipe_after_delete.
                MoveOrCopyImageGroupParameters tempVar = new MoveOrCopyImageGroupParameters(containerID,
                    diskImage.image_group_id.Value, diskImage.image_guid, MoveParameters.StorageDomainId, MoveOrCopyImageOperation) { ParentCommand = ActionType,
                                                                                                                                        EntityId = Parameters.EntityId,
                                                                                                                                        UseCopyCollapse = true,
                                                                                                                                        VolumeType = diskImage.volume_type,
                                                                                                                                        VolumeFormat = diskImage.volume_format,
                                                                                                                                        CopyVolumeType = CopyVolumeType.LeafVol, PostZero = diskImage.wipe_after_delete, ForceOverride = MoveParameters.ForceOverride};
                MoveOrCopyImageGroupParameters p = tempVar;
                VdcReturnValueBase returnValueBase = Backend.Instance.RunAction(VdcActionType.MoveOrCopyImageGroup, p);
                MoveParameters.ImagesParameters.Add(p);
                // Child task IDs are collected on this command's return value.
                ReturnValue.TaskIdList.AddRange(returnValueBase.InternalTaskIdList);
            }
        }

        protected virtual void AddVmTemplateToDb()
        {
            VmTemplate.vds_group_id = ImprotVmTemplateParameters.VdsGroupId;
            // The template is stored Locked. It stays locked until EndMoveOrCopyCommand unlocks it
            // after the image groups end.
            VmTemplate.status = VmTemplateStatus.Locked;
            DbFacade.Instance.addVmTemplate(VmTemplate);
            // Each disk produces three rows: the disk image, its link to the template, and a
            // dynamic row carrying actual_size.
            foreach (DiskImage image in ImprotVmTemplateParameters.Images)
            {
                // Create disk image entity and insert it to db
                DiskImageTemplate diskImageTemplate = new DiskImageTemplate(
                    image.image_guid,
                    ImprotVmTemplateParameters.VmTemplate.vmt_guid,
                    image.internal_drive_mapping,
                    image.image_guid,
                    string.Empty,
                    string.Empty,
                    CommandBase.Now,
                    image.size,
                    image.description,
                    null);
                DbFacade.Instance.AddDiskImage(image);

                // Attach disk to template
                DbFacade.Instance.addVmTemplateDisk(diskImageTemplate);

                // Store the dynamic part of the disk so that its actual size is known
                DiskImageDynamic ili = new DiskImageDynamic();
                ili.image_id = image.image_guid;
                ili.actual_size = image.actual_size;
                DbFacade.Instance.AddDiskImageDynamic(ili);
            }
        }
        protected virtual void AddVmInterfaces()
        {
            var vmInterface = VmTemplate.Interfaces;

            foreach (Interface vmInterfaceEntry in vmInterface)
            {
                interface_dynamic intDynamic = new interface_dynamic();
                interface_statistics intStatics = new interface_statistics();


                // The dynamic row and the statistics row share one freshly generated ID. The
                // statistics row carries nothing else.
                intStatics.id = intDynamic.id = Guid.NewGuid();
                // The copied interface is tied to VmTemplateId rather than to the interface's
                // original owner. Its address, bonding, gateway, name, network, speed, subnet and
                // type come from the source interface's dynamic part.
                intDynamic.vmt_guid = VmTemplateId;
                intDynamic.addr = vmInterfaceEntry.InterfaceDynamic.addr;
                intDynamic.bond_name = vmInterfaceEntry.InterfaceDynamic.bond_name;
                intDynamic.bond_type = vmInterfaceEntry.InterfaceDynamic.bond_type;
                intDynamic.gateway = vmInterfaceEntry.InterfaceDynamic.gateway;
                intDynamic.name = vmInterfaceEntry.InterfaceDynamic.name;
                intDynamic.network_name = vmInterfaceEntry.InterfaceDynamic.network_name;
                intDynamic.speed = vmInterfaceEntry.InterfaceDynamic.speed;
                intDynamic.subnet = vmInterfaceEntry.InterfaceDynamic.subnet;
                intDynamic.type = vmInterfaceEntry.InterfaceDynamic.type;
                DbFacade.Instance.addVmInterface(intDynamic);
                DbFacade.Instance.addInterfaceStatistics(intStatics);
            }
        }

        protected override void EndMoveOrCopyCommand()
        {
            // The image groups are ended before the template is unlocked, as in the base command.
            EndActionOnAllImageGroups();
            // The template is unlocked before the SPM update. Succeeded is set after both steps.
            VmTemplateHandler.UnLockVmTemplate(VmTemplateId);
            UpdateTemplateInSpm();
            Succeeded = true;
        }

        protected override void UpdateTemplateInSpm()
        {
            // Guid.Empty is passed as the domain, together with the imported disk list. Export
            // passes its domain ID and null instead.
            VmTemplateCommand.UpdateTemplateInSpm(ImprotVmTemplateParameters.StoragePoolId, new List<VmTemplate>() { ImprotVmTemplateParameters.VmTemplate }, Guid.Empty, ImprotVmTemplateParameters.Images);
        }

        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                switch (ActionState)
                {
                    case CommandActionState.EXECUTE:
                        // EXECUTE maps to TEMPLATE_IMPORT or TEMPLATE_IMPORT_FAILED. END_SUCCESS
                        // maps to USER_IMPORTED_TEMPLATE on success. Every other state defers to
                        // the base class.
                        return Succeeded ? AuditLogType.TEMPLATE_IMPORT : AuditLogType.TEMPLATE_IMPORT_FAILED;
                    case CommandActionState.END_SUCCESS:
                        return Succeeded ? AuditLogType.USER_IMPORTED_TEMPLATE : AuditLogType.TEMPLATE_IMPORT_FAILED;
                    default:
                        return base.AuditLogTypeValue;
                }
            }
        }
    }
}
