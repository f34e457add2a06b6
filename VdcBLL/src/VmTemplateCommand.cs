/*
 * Serves as the abstract base for template commands and holds static checks that add message keys
 * to a reasons list and return false when a rule fails: a template name already in use, template
 * images ready, memory size, domain name and priority range. It also sends template OVF
 * descriptions to a storage pool through the UpdateVM host command, removes templates there
 * through RemoveVM, and deletes a template's network interface rows. The checks only add to
 * reasons; callers decide what to do with them.
 */
using System;
using VdcCommon;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcUtils;
using System.Collections.Generic;
using VdcCommon.Interfaces;
using VdcCommon.VdcAction;
using VdcCommon.Ovf;
using VdcCommon.VDSCommands;
using System.Linq;
using VdcCommon.VdcQueries;

namespace VdcBLL
{
    internal abstract class VmTemplateCommand : CommandBase
    {
        private const string X64BIT = "x64";

        protected string mVmTemplateDescription = string.Empty;

        internal VmTemplateCommand(VdcActionParametersBase parameters) : base(parameters)
        {
        }

        internal VmTemplateCommand()
        {
        }

        /// <summary>
        /// Returns true when a template search for "template : name=" plus the name gives any
        /// result.
        /// </summary>
        public static bool isVmTemlateWithSameNameExist(String name)
        {
            SearchParameters p = new SearchParameters("template : name=" + name, SearchType.VmTemplate);
            p.MaxCount = int.MaxValue;
            List<IVdcQueryable> templateList = (List<IVdcQueryable>)Backend.Instance.RunQuery(VdcQueryType.Search, p).ReturnValue;
            return templateList.Count > 0;
        }

        /// <summary>
        /// Checks run in order: storage domain, then image existence, then locked, then illegal.
        /// Each later group runs only while result is still true, so at most one reason is added;
        /// locked and illegal exclude each other through else if.
        /// </summary>
        public static bool isVmTemplateImagesReady(Guid vmTemplateId, Guid storageDomainId, List<string> reasons,
            bool checkImagesExists, bool checkLocked, bool checkIllegal, bool checkStorageDomain)
        {
            bool result = true;

            VmTemplate vmTemplate = DbFacade.Instance.getVmTemplateByVmtGuid(vmTemplateId);

            if (checkStorageDomain)
            {
                storage_domains storageDomain = DbFacade.Instance.GetStorageDomainsByIdAndStoragePoolId(storageDomainId, vmTemplate.storage_pool_id);

                if (storageDomain == null)
                {
                    reasons.Add(VdcBllMessages.VM_DESTINATION_DOMAIN_NOT_EXIST.ToString());
                    result = false;
                }
                else if (storageDomain.status != StorageDomainStatus.Active || storageDomain.status == null)
                {
                    reasons.Add(VdcBllMessages.VM_TEMPLATES_DOMAIN_NOT_ACTIVE.ToString());
                    result = false;
                }
            }

            if (result && checkImagesExists)
            {
               List<DiskImage> images = new List<DiskImage>();

                List<DiskImageTemplate> imageTemplates = DbFacade.Instance.GetVmTemplateDisks(vmTemplateId);
                foreach (DiskImageTemplate diskImageTemplate in imageTemplates)
                {
                    // The blank template's id is skipped when collecting images.
                    if (diskImageTemplate.image_guid != VmTemplateHandler.BlankVmTemplateId)
                        images.Add(DbFacade.Instance.GetSnapshotById(diskImageTemplate.image_guid));
                }

                // All images are checked against the first image's storage pool and the given
                // domain.
                if (images.Count > 0)
                    if (!ImagesHandler.isImagesExists(images, (Guid)images[0].storage_pool_id, storageDomainId))
                    {
                        reasons.Add(VdcBllMessages.VM_TEMPLATES_IMAGES_MISSING.ToString());
                        result = false;
                    }
            }

            if (result)
            {
                if (checkLocked && vmTemplate.status == VmTemplateStatus.Locked)
                {
                    result = false;
                    reasons.Add(VdcBllMessages.VM_TEMPLATE_IS_LOCKED.ToString());
                }
                else if (checkIllegal && vmTemplate.status == VmTemplateStatus.Illegal)
                {
                    result = false;
                    reasons.Add(VdcBllMessages.VM_TEMPLATE_IS_ILLEGAL.ToString());
                }
            }
            return result;
        }

        public static bool IsMemorySizeLegal(VmOsType osType, int memSizeInMB, List<string> reasons, string clsuter_version)
        {
            bool returnValue;
            string osTypeStr = System.Enum.GetName(typeof(VmOsType), (int)osType);
            // An OS counts as 64-bit when it is RHEL5x64 or RHEL6x64, or when its enum name ends
            // in x64 in any letter case.
            bool is64Os = osType == VmOsType.RHEL5x64 || osType == VmOsType.RHEL6x64 || osTypeStr.ToLower().EndsWith(X64BIT);

            if (is64Os)
            {
                // Both bounds are inclusive and are read for the given cluster version.
                returnValue = memSizeInMB >= Config.GetValue<int>(ConfigValues.VM64BitMinMemorySizeInMB, clsuter_version)
                    && memSizeInMB <= Config.GetValue<int>(ConfigValues.VM64BitMaxMemorySizeInMB, clsuter_version);
            }
            else
            {
                returnValue = memSizeInMB >= Config.GetValue<int>(ConfigValues.VM64BitMinMemorySizeInMB, clsuter_version)
                    && memSizeInMB <= Config.GetValue<int>(ConfigValues.VM32BitMaxMemorySizeInMB, clsuter_version);
            }

            if (!returnValue)
            {
                reasons.Add(VdcBllMessages.VM_MEMORY.ToString());
            }
            return returnValue;
        }

        public static bool IsDomainLegal(string domainName, List<string> reasons)
        {
            bool returnValue = true;
            char[] illegalChars = {'&'};

            // Null or empty names pass. A name with '&' fails and adds three reasons: the message
            // key, then "$Domain" and "$Char" entries; for example, "a&b" adds VM_DOMAIN_INVALID,
            // "$Domain a&b" and "$Char &".
            if (!String.IsNullOrEmpty(domainName))
            {
                // Check illegal chars (like '&')
                foreach (char c in illegalChars)
                {
                    if (domainName.Contains(c))
                    {
                        returnValue = false;
                    }
                }

                if (!returnValue)
                {
                    reasons.Add(VdcBllMessages.VM_DOMAIN_INVALID.ToString());
                    reasons.Add(String.Format("${0} {1}", "Domain", domainName));
                    reasons.Add(String.Format("${0} {1}", "Char", "&"));
                }
            }
            return returnValue;
        }

        public static bool IsVmPriorityValueLegal(int value, System.Collections.Generic.List<string> reasons)
        {
            bool returnValue = false;

            // The valid range is 0 to VmPriorityMaxValue, both inclusive; a value out of range
            // adds the message key and a "$MaxValue" entry holding the limit.
            if (value >= 0 && value <= Config.GetValue<int>(ConfigValues.VmPriorityMaxValue))
            {
                returnValue = true;
            }
            else
            {
                reasons.Add(VdcBllMessages.VM_PRIORITY_VALUE_SHOULD_INLCUDE_IN_RANGE.ToString());
                reasons.Add(string.Format("${0} {1}", "MaxValue", Config.GetValue<int>(ConfigValues.VmPriorityMaxValue)));
            }

            return returnValue;
        }

        protected override string Description
        {
            get
            {
                return VmTemplateName;
            }
        }

        internal static bool UpdateTemplateInSpm(Guid storagePoolId, List<VmTemplate> templatesList)
        {
            // Passing Guid.Empty and null images makes the other overload query each template's
            // own disks.
            return UpdateTemplateInSpm(storagePoolId, templatesList, Guid.Empty, null);
        }

        internal static bool UpdateTemplateInSpm(Guid storagePoolId, List<VmTemplate> templatesList, Guid storageDomainId, List<DiskImage> images)
        {
            // Builds one entry per template, mapping the template id to its OVF text and the image
            // group ids of its disks, then sends all entries in a single UpdateVM host command and
            // returns whether it succeeded.
            Dictionary<Guid, KeyValuePair<string, List<Guid>>> OvfDict = new Dictionary<Guid, KeyValuePair<string, List<Guid>>>(templatesList.Count);
            OvfManager ovfManager = new OvfManager();
            foreach (VmTemplate template in templatesList)
            {
                string ovfStr;
                // When images is given, that same list is used for every template in the list.
                List<DiskImage> attachedImages = images ?? (List<DiskImage>)Backend.Instance.RunQuery(VdcQueryType.GetVmTemplatesDisks, new GetVmTemplatesDisksParameters(template.vmt_guid)).ReturnValue;
                // The template's Interfaces are loaded from the database onto the caller's object
                // before it is exported.
                template.Interfaces = DbFacade.Instance.getIterfacesByTemplateId(template.vmt_guid);
                ovfManager.ExportTemplate(out ovfStr, template, attachedImages);
                // Dictionary.Add throws if two templates share a vmt_guid, and .Value throws for a
                // disk with no image_group_id.
                OvfDict.Add(template.vmt_guid, new KeyValuePair<string, List<Guid>>(ovfStr, attachedImages.Select(a => a.image_group_id.Value).ToList()));

            }

            return Backend.Instance.ResourceManager.RunVdsCommand(
                VdcCommon.VDSCommands.VDSCommandType.UpdateVM,
                   new UpdateVMVDSCommandParameters(storagePoolId, OvfDict)
                {
                    StorageDomainId = storageDomainId
                }).Succeeded;

        }


        /// <summary>
        /// Runs RemoveVM for the template on the pool and returns whether it succeeded; the
        /// overload below also sets a storage domain.
        /// </summary>
        protected static bool RemoveTemplateInSpm(Guid storagePoolId, Guid templateId)
        {
            return Backend.Instance.ResourceManager.RunVdsCommand(
                VdcCommon.VDSCommands.VDSCommandType.RemoveVM,
                    new RemoveVMVDSCommandParameters(storagePoolId, templateId)).Succeeded;
        }


        protected static bool RemoveTemplateInSpm(Guid storagePoolId, Guid templateId, Guid storageDomainId)
        {
            return Backend.Instance.ResourceManager.RunVdsCommand(
                VdcCommon.VDSCommands.VDSCommandType.RemoveVM,
                    new RemoveVMVDSCommandParameters(storagePoolId, templateId)
                    {
                        StorageDomainId = storageDomainId
                    }).Succeeded;
        }

        protected void RemoveNetwork()
        {
            // Deletes every network interface row of the template in VmTemplateId, one row at a
            // time.
            List<Interface> interfacesList = DbFacade.Instance.getIterfacesByTemplateId(VmTemplateId);
            foreach (Interface iFace in interfacesList)
            {
                DbFacade.Instance.RemoveVmInterfaceById(iFace.id);
            }
        }
    }
}
