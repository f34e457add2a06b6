/*
 * Removes a template and its disks from an export domain. CanDoAction loads the template and its
 * disk list from the GetTemplatesFromExportDomain query and stores them in VmTemplate and the
 * parameters' Images. It then checks that both exist, that the domain is an active ImportExport
 * domain, and that any same-GUID template in the database is not Locked. ExecuteCommand issues
 * RemoveVM on the domain and then a forced RemoveAllVmImages, collecting its task IDs. Both end
 * paths only turn off logging and mark success.
 */
using System;
using System.Linq;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcCommon.VDSCommands;
using VdcDAL;
using VdcDAL.DbBroker;

namespace VdcBLL
{
    internal class RemoveVmTemplateFromImportExportCommand : RemoveVmTemplateCommand
    {
        internal RemoveVmTemplateFromImportExportCommand(VmTemplateImportExportParameters parameters)
            : base(parameters)
        {
            StorageDomainId = parameters.StorageDomainId;
        }

        private VmTemplateImportExportParameters VmTemplateImportExportParameters
        {
            get
            {
                return Parameters as VmTemplateImportExportParameters;
            }
        }

        protected override bool CanDoAction()
        {
            bool returnValue = true;

            if (returnValue)
            {
                VdcQueryReturnValue queryReturnValue = Backend.Instance.RunQuery(VdcQueryType.GetTemplatesFromExportDomain, new GetAllFromExportDomainQueryParamenters(VmTemplateImportExportParameters.StoragePoolId, VmTemplateImportExportParameters.StorageDomainId) { GetAll = true });
                // The assignment inside the condition makes returnValue equal the query's success.
                // A failed query leaves VmTemplate and Images as they were.
                if (returnValue = queryReturnValue.Succeeded)
                {
                    // Take images
                    var imagesTemplates = ((System.Collections.Generic.Dictionary<VdcDAL.VmTemplate, System.Collections.Generic.List<VdcDAL.DiskImage>>)queryReturnValue.ReturnValue);
                    // Both lookups use the same GUID match. With no match, the images and the
                    // template are both null.
                    var images = imagesTemplates.FirstOrDefault(t => t.Key.vmt_guid == VmTemplateImportExportParameters.VmTemplateId).Value;

                    VmTemplate = imagesTemplates.FirstOrDefault(t => t.Key.vmt_guid == VmTemplateImportExportParameters.VmTemplateId).Key;

                    VmTemplateImportExportParameters.Images = images;

                    if (images != null)
                    {
                        returnValue = true;
                    }
                }
            }

            // These two checks run even after a failed query, so several messages can be added
            // together.
            if (VmTemplate == null)
            {
                returnValue = false;
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_TEMPLATE_DOES_NOT_EXIST.ToString());
            }
            if (VmTemplateImportExportParameters.Images == null || VmTemplateImportExportParameters.Images.Count <= 0)
            {
                // Template with no disks attached
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_NO_DISKS_ATTACHED_TO_TEMPLATE.ToString());
                returnValue = false;
            }
            if (returnValue)
            {
                // This overload writes its own failure messages into the list passed in.
                returnValue = StorageDomainCommandBase.IsDomainActive(VmTemplateImportExportParameters.StorageDomainId, VmTemplateImportExportParameters.StoragePoolId, ReturnValue.CanDoActionMessages);
            }
            if (returnValue)
            {
                var storDomain = DbFacade.Instance.GetStorageDomainsByIdAndStoragePoolId(VmTemplateImportExportParameters.StorageDomainId, VmTemplateImportExportParameters.StoragePoolId);

                // A domain of the wrong type returns at once. That skips the two trailing messages
                // and the lock check below.
                if (storDomain.storage_domain_type != StorageDomainType.ImportExport)
                {
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_DISK_CONFIGURATION_NOT_SUPPORTED.ToString());
                    return false;
                }
            }
            // These messages are added before the lock check. A refusal because of TEMPLATE_LOCKED
            // therefore does not carry them.
            if (!returnValue)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VAR__ACTION__REMOVE.ToString());
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VAR__TYPE__TEMPLATE_FROM_EXPORT_DOMAIN.ToString());
            }
            if (returnValue)
            {
                VmTemplate tmp = DbFacade.Instance.getVmTemplateByVmtGuid(VmTemplateId);
                if (tmp != null)
                {
                    // A template with the same GUID in the database blocks removal only while it
                    // is Locked. If it is absent from the database, nothing is blocked.
                    returnValue = tmp.status != VmTemplateStatus.Locked;
                    if (!returnValue)
                    {
                        ReturnValue.CanDoActionMessages.Add(VdcBllMessages.TEMPLATE_LOCKED.ToString());
                    }
                }
            }
            return returnValue;
        }

        protected override void ExecuteCommand()
        {
            // EntityId is set before the child action copies it, so the image removal carries the
            // template ID.
            Parameters.EntityId = VmTemplateId;
            Backend.Instance.ResourceManager.RunVdsCommand(VDSCommandType.RemoveVM,
                   new RemoveVMVDSCommandParameters(VmTemplateImportExportParameters.StoragePoolId, VmTemplateId)
                   { StorageDomainId = VmTemplateImportExportParameters.StorageDomainId });
            var images = VmTemplateImportExportParameters.Images;
            // Each disk is pointed at the export domain and pool, so the image removal acts on the
            // copies stored there.
            foreach (var img in images)
            {
                img.storage_id = VmTemplateImportExportParameters.StorageDomainId;
                img.storage_pool_id = VmTemplateImportExportParameters.StoragePoolId;
            }

            // ForceDelete is set on the removal, and its task IDs are added to this command's
            // return value.
            VdcReturnValueBase vdcRetVal = Backend.Instance.RunAction(VdcActionType.RemoveAllVmImages,
                new RemoveAllVmImagesParameters(VmId, images)
                {
                    ParentCommand = ActionType,
                    EntityId = Parameters.EntityId, ForceDelete=true,
                });

            ReturnValue.TaskIdList.AddRange(vdcRetVal.InternalTaskIdList);
            Succeeded = true;
        }

        public override AuditLogType AuditLogTypeValue
        {
            // Only Succeeded is consulted; the action state is not.
            get { return Succeeded ? AuditLogType.TEMPLATE_REMOVE : AuditLogType.TEMPLATE_REMOVE_FAILED; }
        }

        protected override void EndSuccessfully()
        {
            EndRemoveTemplate();
        }
        protected override void EndWithFailure()
        {
            EndRemoveTemplate();
        }
        protected void EndRemoveTemplate()
        {
            // Both end paths suppress logging and report success. No further cleanup happens at
            // the end stage.
            CommandShouldBeLogged = false;
            Succeeded = true;
        }

    }
}
