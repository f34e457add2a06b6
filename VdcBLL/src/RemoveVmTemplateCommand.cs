/*
 * Removes a VM template together with its disk images. CanDoAction, and ExecuteCommand again,
 * check that the template exists, is not the blank template, is used by no VM, has a valid SPM in
 * its pool, and has its images ready in every storage domain that holds its first disk. That check
 * also fills StorageDomainsList on the parameters, which are then passed to the image removal
 * action. Execution locks the template, removes it from the SPM and starts
 * RemoveAllVmTemplateImageTemplates. The database row is deleted at once when the template has no
 * disks, and otherwise by either end handler after the image tasks finish.
 */
using System;
using System.Collections.Generic;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcCommon.VDSCommands;
using VdcCommon.Errors;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcCommon;

namespace VdcBLL
{
    internal class RemoveVmTemplateCommand : VmTemplateCommand
    {
        #region Constructors

        internal RemoveVmTemplateCommand(VmTemplateParametersBase parameters)
            : base(parameters)
        {
            VmTemplateId = parameters.VmTemplateId;
            parameters.EntityId = VmTemplateId;
        }

        protected override bool CanDoAction()
        {
            return CanRemoveVmTemplate(VmTemplateId, ReturnValue.CanDoActionMessages);
        }

        /// <summary>
        /// Builds the command from a template id alone, without parameters.
        /// </summary>
        internal RemoveVmTemplateCommand(Guid vmTemplateId)
        {
            VmTemplateId = vmTemplateId;
        }
        #endregion
        #region Command Code
        protected override void ExecuteCommand()
        {
            // The removal checks are repeated at execution time with a throwaway message list, so
            // a failure here only leaves Succeeded unset.
            if (CanRemoveTemplate())
            {
                    // Disks are counted before removal starts. With 0 disks the row is deleted at
                    // once; with 1 or more, deletion is left to EndSuccessfully or EndWithFailure.
                    bool imagesExist = (DbFacade.Instance.GetVmTemplateDisks(VmTemplateId).Count > 0);
                    VmTemplateHandler.LockVmTemplate(VmTemplateId);
                    RemoveTemplateInSpm(VmTemplate.storage_pool_id.Value, VmTemplateId);
                    RemoveVmTemplateImages();
                    if (!imagesExist)
                    {
                        RemoveTemplateFromDb();
                    }
                    Succeeded = true;
                
            }
        }
        #endregion

        private VmTemplateParametersBase VmTemplateParameterData
        {
            get { return Parameters as VmTemplateParametersBase; }
        }

        private bool CanRemoveTemplate()
        {
            List<string> reasons = new List<string>();
            return CanRemoveVmTemplate(VmTemplate.vmt_guid,reasons);
        }

        private bool CanRemoveVmTemplate(Guid vmTemplateId, List<string> errors)
        {
            bool returnValue = true;
            VmTemplate vmt = DbFacade.Instance.getVmTemplateByVmtGuid(vmTemplateId);
            if (vmt != null)
            {
                List<VM> vms = DbFacade.Instance.GetVmsByVmTemplateGuid(vmTemplateId);
                // The blank template is checked first, then whether any VM is based on the
                // template.
                if (vmTemplateId == VmTemplateHandler.BlankVmTemplateId)
                {
                    errors.Add(VdcBllMessages.BLANK_VM_TEMPLATE_CANNOT_BE_REMOVED.ToString());
                    returnValue = false;
                }
                else if (vms.Count != 0)
                {
                    returnValue = false;
                    errors.Add(VdcBllMessages.ACTION_TYPE_FAILED_VM_TEMPLATE_IN_USE.ToString());
                }
                else
                {
                    // A template that has a storage pool needs a valid SPM in that pool; the
                    // returned value is cast straight to bool.
                    if (vmt.storage_pool_id != null)
                    {
                        object isSpmAlive = Backend.Instance.ResourceManager.RunVdsCommand(VDSCommandType.IsValid,
                                                                                        new IrsBaseVDSCommandParameters(
                                                                                            vmt.storage_pool_id.Value)).ReturnValue;
                        if (!(bool) isSpmAlive)
                        {
                            returnValue = false;
                            errors.Add(VdcBllMessages.CANNOT_GET_SPM_ID_WITHIN_STORAGE_POOL.ToString());
                        }
                    }
                    List<DiskImageTemplate> templateImages = DbFacade.Instance.GetVmTemplateDisks(VmTemplateId);
                    if (returnValue && templateImages != null && templateImages.Count > 0)
                    {
                        // we are not able to remove a disk that is locked, so don't check image status in DB.
                        DiskImage firstImage = DbFacade.Instance.GetSnapshotById(templateImages[0].image_guid);
                        // The domain list starts with the first disk's domain and adds every
                        // domain mapped to that disk's image group; it is stored on the parameters
                        // for the image removal action.
                        VmTemplateParameterData.StorageDomainsList = new List<Guid>();
                        VmTemplateParameterData.StorageDomainsList.Add(firstImage.storage_id.Value);
                        foreach (image_group_storage_domain_map map in DbFacade.Instance.Getimage_group_storage_domain_mapByimage_group_id(firstImage.image_group_id.Value))
                        {
                            VmTemplateParameterData.StorageDomainsList.Add(map.storage_domain_id);
                        }

                        // The loop stops at the first domain whose images are not ready.
                        for (int i = 0; returnValue && i < VmTemplateParameterData.StorageDomainsList.Count; i++)
                        {
                            returnValue = isVmTemplateImagesReady(vmTemplateId, VmTemplateParameterData.StorageDomainsList[i],
                                errors, VmTemplateParameterData.CheckDisksExists, true, false, true);
                        }
                    }
                }
            }
            else
            {
                returnValue = false;
                errors.Add(VdcBllMessages.ACTION_TYPE_FAILED_TEMPLATE_DOES_NOT_EXIST.ToString());
            }
            // The remove action and type tokens are added on every outcome.
            errors.Add(VdcBllMessages.VAR__ACTION__REMOVE.ToString());
            errors.Add(VdcBllMessages.VAR__TYPE__VM_TEMPLATE.ToString());
            return returnValue;
        }

        private void RemoveTemplateFromDb()
        {
            RemoveNetwork();
            DbFacade.Instance.removeVmTemplate(VmTemplate.vmt_guid);
        }

        protected void RemoveVmTemplateImages()
        {
            // The child action receives these same parameters, including StorageDomainsList from
            // the check, and its task ids join this command's task list.
            VmTemplateParameterData.EntityId = Parameters.EntityId;
            VdcReturnValueBase retVal = Backend.Instance.RunAction(VdcActionType.RemoveAllVmTemplateImageTemplates,
                                                                   VmTemplateParameterData);
            ReturnValue.TaskIdList.AddRange(retVal.InternalTaskIdList);
        }

        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                if (!Succeeded)
                {
                    return AuditLogType.USER_REMOVE_VM_TEMPLATE_FAILED;
                }
                return AuditLogType.USER_REMOVE_VM_TEMPLATE;
            }
        }

        protected override void EndSuccessfully()
        {
            // Both end handlers delete the template row and its network whatever the outcome of
            // the image tasks, and keep this end step out of the audit log.
            CommandShouldBeLogged = false;
            RemoveTemplateFromDb();
            Succeeded = true;
        }

        protected override void EndWithFailure()
        {
            CommandShouldBeLogged = false;
            RemoveTemplateFromDb();
            Succeeded = true;
        }
    }
}
