/*
 * Exports a stored template to an export-type storage domain. CanDoAction checks the destination,
 * the template and its source domain in a fixed order and stops at the first failure.
 * ExecuteCommand locks the template, then starts one MoveOrCopyImageGroup action per disk. Each
 * disk is collapsed into a preallocated RAW leaf volume on the export domain. The parameter set
 * for each disk goes into MoveParameters.ImagesParameters, and its task IDs go into
 * ReturnValue.TaskIdList. UpdateTemplateInSpm sends the template definition to the export domain
 * with no image list.
 */
using System;
using System.Collections.Generic;
using VdcCommon.VdcAction;
using VdcDAL;

namespace VdcBLL
{
    internal class ExportVmTemplateCommand : MoveOrCopyTemplateCommand
    {
        internal ExportVmTemplateCommand(MoveOrCopyParameters parameters)
            : base(parameters)
        {
            // The template is identified by the container ID. Its storage pool then becomes the
            // pool for the whole command.
            VmTemplateId = parameters.ContainerId;
            StoragePoolId = VmTemplate.storage_pool_id;
        }

        private MoveOrCopyParameters MoveOrCopyParameters
        {
            get
            {
                return Parameters as MoveOrCopyParameters;
            }
        }

        protected override void ExecuteCommand()
        {
            // The template is locked before any copy is dispatched, so it is already locked while
            // the copy tasks run. Succeeded is set once the actions are dispatched, not when they
            // complete.
            VmTemplateHandler.LockVmTemplate(VmTemplateId);
            MoveOrCopyAllImageGroups();
            Succeeded = true;
        }

        protected override void MoveOrCopyAllImageGroups(Guid containerID, IEnumerable<DiskImage> disks)
        {
            foreach (DiskImage diskImage in disks)
            {
                // Every exported disk is forced into a single collapsed, preallocated RAW leaf
                // volume, whatever its source format. image_group_id is nullable and read with
                // .Value, so each disk must have one. PostZero follows the disk's
                // wipe_after_delete flag.
                MoveOrCopyImageGroupParameters tempVar = new MoveOrCopyImageGroupParameters(containerID,
                    diskImage.image_group_id.Value, diskImage.image_guid, MoveParameters.StorageDomainId, MoveOrCopyImageOperation) { ParentCommand = ActionType,
                                                                                                                                        EntityId = Parameters.EntityId,
                                                                                                                                        UseCopyCollapse = true,
                                                                                                                                        CopyVolumeType = CopyVolumeType.LeafVol,
                                                                                                                                        VolumeType = VolumeType.Preallocated,
                                                                                                                                        VolumeFormat = VolumeFormat.RAW, PostZero = diskImage.wipe_after_delete, ForceOverride = MoveParameters.ForceOverride};
                MoveOrCopyImageGroupParameters p = tempVar;

                // The source domain is set only when SourceDomain is known. Otherwise the
                // parameters keep their default.
                if (SourceDomain != null)
                {
                    p.SourceDomainId = SourceDomain.id;
                }

                VdcReturnValueBase returnValueBase = Backend.Instance.RunAction(VdcActionType.MoveOrCopyImageGroup, p);
                MoveParameters.ImagesParameters.Add(p);
                // The child task IDs are gathered on this command's return value, so its
                // completion can be tracked against them.
                ReturnValue.TaskIdList.AddRange(returnValueBase.InternalTaskIdList);
            }
        }

        protected override bool CanDoAction()
        {
            // Each check runs only while returnValue is still true, and each failing check adds
            // its own message. The order is: the destination domain must be valid and of type
            // ImportExport, the base checks must pass, and the domain must be active in the
            // template's pool.
            bool returnValue = ImportExportCommon.CheckStorageDomain(MoveParameters.StorageDomainId, ReturnValue.CanDoActionMessages);
            if (returnValue && StorageDomain.storage_domain_type != StorageDomainType.ImportExport)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_STORAGE_DOMAIN_TYPE_NOT_SUPPORTED.ToString());
                returnValue = false;
            }
            if (returnValue)
            {
                returnValue = base.CanDoAction();
            }
            if (returnValue)
            {
                returnValue = IsDomainActive(StorageDomain.id, VmTemplate.storage_pool_id.Value);
            }
            if (returnValue)
            {
                // Per-disk configuration is rejected for export. Any non-empty DiskInfoList fails
                // the action.
                if (MoveParameters.DiskInfoList != null && MoveParameters.DiskInfoList.Count > 0)
                {
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_DISK_CONFIGURATION_NOT_SUPPORTED.ToString());
                    returnValue = false;
                }
            }
            if (returnValue)
            {
                // Unless ForceOverride is set, the export is refused when the template already
                // exists on the target export domain.
                if (!MoveParameters.ForceOverride)
                {
                    returnValue = !ExportVmCommand.CheckTemplateInStorageDomain(VmTemplate.storage_pool_id.Value, MoveParameters.StorageDomainId, VmTemplateId);
                    if (!returnValue)
                        ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VM_TEMPLATE_EXIST_IN_EXPORT_DOMAIN.ToString());
                }
            }

            if (returnValue)
            {
                // Only the first template disk is checked for existence.
                DiskImage disk = TemplateDisks[0];
                if (disk == null)
                {
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_DISK_NOT_EXIST.ToString());
                    returnValue = false;
                }
                if (returnValue && SourceDomain == null)
                {
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_STORAGE_DOMAIN_NOT_EXIST.ToString());
                    returnValue = false;
                }
            }
            if (returnValue)
            {
                returnValue = IsDomainActive(SourceDomain.id, VmTemplate.storage_pool_id);
            }

            if (returnValue)
            {
                // The source must be a regular data domain, so a template held on an ISO or export
                // domain cannot be exported.
                if (SourceDomain.storage_domain_type == StorageDomainType.ISO || SourceDomain.storage_domain_type == StorageDomainType.ImportExport)
                {
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_DISK_CONFIGURATION_NOT_SUPPORTED.ToString());
                    returnValue = false;
                }
            }

            if (!returnValue)
            {
                // These two messages are appended after whichever failure reason was added first.
                // They are added only on failure.
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VAR__ACTION__EXPORT.ToString());
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VAR__TYPE__TEMPLATE.ToString());
            }
            return returnValue;
        }

        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                switch (ActionState)
                {
                    case CommandActionState.EXECUTE:
                        // EXECUTE maps to TEMPLATE_EXPORT or TEMPLATE_EXPORT_FAILED. END_SUCCESS
                        // maps to USER_EXPORT_TEMPLATE on success. Every other state defers to the
                        // base class.
                        return Succeeded ? AuditLogType.TEMPLATE_EXPORT : AuditLogType.TEMPLATE_EXPORT_FAILED;
                    case CommandActionState.END_SUCCESS:
                        return Succeeded ? AuditLogType.USER_EXPORT_TEMPLATE : AuditLogType.TEMPLATE_EXPORT_FAILED;
                    default:
                        return base.AuditLogTypeValue;
                }
            }
        }

        protected override void UpdateTemplateInSpm()
        {
            // The export domain ID is passed with a null image list. Import passes Guid.Empty and
            // its image list instead.
            VmTemplateCommand.UpdateTemplateInSpm(VmTemplate.storage_pool_id.Value, new List<VmTemplate>() { VmTemplate }, MoveParameters.StorageDomainId, null);
        }

    }
}
