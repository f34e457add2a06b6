/*
 * Imports a VM template described by an external candidate instead of copying a local VM.
 * CanDoAction fetches the candidate info with the GetCandidateInfo query into _candidateInfo, and
 * ExecuteCommand and the overridden steps then use it, so validation must come first. The
 * candidate is rejected when its info is missing, its template GUID is already in use, any of its
 * image GUIDs is already known to storage, or its name is taken. Execution stores the candidate's
 * own template data as a Locked row under its original GUID and hands the disk images to an
 * AddTemplateImagesFromImport action; no network interfaces are copied.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcCommon.VDSCommands;
using VdcCommon.Errors;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcCommon;
using VdcUtils;

namespace VdcBLL
{
    internal class AddVmTemplateFromImportCommand : AddVmTemplateCommand
    {
        /// <summary>
        /// Candidate info loaded by GetAndCheckCandidateInfo; null until CanDoAction has run.
        /// </summary>
        protected TemplateCandidateInfo _candidateInfo;

        #region ctor

        internal AddVmTemplateFromImportCommand(AddVmTemplateFromImportParameters parameters)
            : base(parameters)
        {
        }


        #endregion

        #region Properties
        private AddVmTemplateFromImportParameters AddTemplateFromImportParams
        {
            get { return Parameters as AddVmTemplateFromImportParameters; }
        }

        #endregion

        #region Command Code

        protected override bool CanDoAction()
        {
            bool returnVal = true;
            // The checks run in order and the first failure skips the rest; the name check uses
            // the name already replaced by VmTemplateNewName when one was given.
            if (!GetAndCheckCandidateInfo())
            {
                returnVal = false;
            }
            else if (!CheckCandidateImagesGUIDsLegal())
            {
                returnVal = false;
            }
            else if (isVmTemlateWithSameNameExist(_candidateInfo.VmTemplateData.name))
            {
                QLogger.Instance.ErrorFormat("VmTemplateHandler::AddVmTemplateFromImportCommand::CanDoAction: Cannot import candidate {0}, a template with the same name already exists in VDC", _candidateInfo.VmTemplateData.name);
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VM_TEMPLATE_CANNOT_IMPORT_TEMPLATE_ALREADY_EXISTS_WITH_NAME.ToString());
                returnVal = false;
            }
            // The action and type tokens are added only when a check failed and left at least one
            // message.
            if (!returnVal && ReturnValue.CanDoActionMessages.Count > 0)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VAR__ACTION__IMPORT.ToString());
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VAR__TYPE__VM_TEMPLATE.ToString());
            }
            return returnVal;
        }

        private bool GetAndCheckCandidateInfo()
        {
            _candidateInfo = Backend.Instance.RunQuery(VdcQueryType.GetCandidateInfo, AddTemplateFromImportParams.CandidateInfoParams).ReturnValue as TemplateCandidateInfo;
            if (_candidateInfo == null)
            {
                QLogger.Instance.ErrorFormat("VmTemplateHandler::AddVmTemplateFromImportCommand::GetAndCheckCandidateInfo: Cannot import candidate {0}, candidate info returned as null from IRS",
                    AddTemplateFromImportParams.CandidateInfoParams.CandidateIdOrName);
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VM_TEMPLATE_CANNOT_IMPORT_ILLEGAL_CANDIDATE.ToString());
                return false;
            }
            // A non-empty VmTemplateNewName replaces the candidate's name in both the template
            // data and VmTemplateName; a null or empty new name keeps the candidate's own name.
            _candidateInfo.VmTemplateData.name = VmTemplateName = !string.IsNullOrEmpty(AddTemplateFromImportParams.VmTemplateNewName) ? AddTemplateFromImportParams.VmTemplateNewName : _candidateInfo.VmTemplateData.name;
            // if exists template with given GUID, reject
            VmTemplate existingTemplate = Backend.Instance.RunQuery(VdcQueryType.GetVmTemplate, new GetVmTemplateParameters(_candidateInfo.VmTemplateData.vmt_guid)).ReturnValue as VmTemplate;
            // The candidate keeps its own template GUID on import, so a template already stored
            // under that GUID blocks the import.
            if (existingTemplate != null)
            {
                QLogger.Instance.ErrorFormat("VmTemplateHandler::AddVmTemplateFromImportCommand::GetAndCheckCandidateInfo: Cannot import candidate {0}, there is already a template with its GUID ({1}) in VDC.",
                    _candidateInfo.CandidateDisplayName, _candidateInfo.VmTemplateData.vmt_guid);
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VM_TEMPLATE_CANNOT_IMPORT_TEMPLATE_GUID_ALREADY_EXISTS.ToString());
                return false;
            }
            return true;
        }

        private bool CheckCandidateImagesGUIDsLegal()
        {
            Dictionary<string, List<DiskImage>> imageDescriptors = _candidateInfo.ImagesData;

            // no images no problem
            if (imageDescriptors != null && imageDescriptors.Count > 0)
            {
                foreach (List<DiskImage> imageList in imageDescriptors.Values)
                {
                    if (imageList != null && imageList.Count > 0)
                    {
                        foreach (DiskImage image in imageList)
                        {
                            Guid imageGuid = image.image_guid;
                            // Missing pool, domain or image group ids are sent as Guid.Empty.
                            Guid storagePoolGuid = image.storage_pool_id.HasValue ? image.storage_pool_id.Value : Guid.Empty;
                            Guid storageDomainGuid = image.storage_id.HasValue ? image.storage_id.Value : Guid.Empty;
                            Guid imageGroupGuid = image.image_group_id.HasValue ? image.image_group_id.Value : Guid.Empty;
                            VDSReturnValue vdsReturnValue = Backend.Instance.ResourceManager.RunVdsCommand(VDSCommandType.GetImageInfo, new GetImageInfoVDSCommandParameters(storagePoolGuid, storageDomainGuid, imageGroupGuid, imageGuid));
                            // Only a bool false from GetImageInfo lets an image pass; a null
                            // result, a non-bool value or true rejects the whole candidate at the
                            // first such image.
                            if (vdsReturnValue == null || vdsReturnValue.ReturnValue == null || !(vdsReturnValue.ReturnValue is bool) || ((bool)vdsReturnValue.ReturnValue))
                            {
                                QLogger.Instance.ErrorFormat("VmTemplateHandler::AddVmTemplateFromImportCommand::CheckCandidateImagesGUIDsLegal: Cannot import candidate, Image {0} already exists in IRS",
                                    imageGuid);
                                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VM_TEMPLATE_CANNOT_IMPORT_IMAGE_GUID_ALREADY_EXISTS.ToString());
                                return false;
                            }
                        }
                    }
                }
            }
            return true;
        }
        protected override void AddVmTemplateToDb()
        {
            // The imported row is marked Locked before it is written.
            _candidateInfo.VmTemplateData.status = VmTemplateStatus.Locked;
            DbFacade.Instance.addVmTemplate(_candidateInfo.VmTemplateData);
            // The result is the candidate's own template GUID, not a newly generated one.
            ActionReturnValue = _candidateInfo.VmTemplateData.vmt_guid;
        }

        protected override void AddVmTemplateImages()
        {
            // The template's GUID serves as the master VM id and is passed both as a string and as
            // a Guid.
            Guid masterVmID = _candidateInfo.VmTemplateData.vmt_guid;
            // Only the first image of each disk list is passed as that disk's id. Null or empty
            // lists are skipped, because CheckCandidateImagesGUIDsLegal accepts them.
            Dictionary<string, List<DiskImage>> images = _candidateInfo.ImagesData == null ? new Dictionary<string, List<DiskImage>>() : _candidateInfo.ImagesData.Where(pair => pair.Value != null && pair.Value.Count > 0).ToDictionary(pair => pair.Key, pair => pair.Value);
            // Each remaining disk key maps to the image GUID of the first entry in its list.
            Dictionary<string, Guid> DiskGuidList = images.ToDictionary(pair => pair.Key, pair => pair.Value[0].image_guid);
            Backend.Instance.RunAction(VdcActionType.AddTemplateImagesFromImport, new AddImagesFromImportParameters(
                masterVmID.ToString(), masterVmID, DiskGuidList,
                AddTemplateFromImportParams.CandidateInfoParams.Path,
                AddTemplateFromImportParams.CandidateInfoParams.CandidateSource,
                AddTemplateFromImportParams.Force, images));
        }

        /// <summary>
        /// Unlike the base execution, no GUID is generated, no master VM is checked and no
        /// interfaces are copied; the imported name is added as a custom value for the audit log.
        /// </summary>
        protected override void ExecuteCommand()
        {
            ActionReturnValue = System.Guid.Empty;
            AddCustomValue("ImportedVmTemplateName", _candidateInfo.VmTemplateData.name);
            AddVmTemplateToDb();
            AddVmTemplateImages();
            Succeeded = true;
        }

        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                // Succeeded alone selects the log type, whatever the action state.
                return (Succeeded ? AuditLogType.USER_IMPORTED_VM_TEMPLATE : AuditLogType.USER_IMPORTED_VM_TEMPLATE_FAILED);
            }
        }
        #endregion
    }
}
