/*
 * Lists VMs stored on an export domain by asking VDS for their OVF documents and parsing each one
 * with OvfManager. ExecuteQueryCommand checks the domain's stored type, ExecuteVerb fetches the
 * OVFs for the requested ids, and BuildOvfReturnValue turns them into VM objects with images and a
 * disk map. GetTemplatesFromExportDomainQuery reuses the same path and overrides
 * BuildOvfReturnValue.
 */
using System;
using System.Collections.Generic;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcCommon.VDSCommands;
using VdcCommon.Ovf;

namespace VdcBLL
{
    internal class GetVmsFromExportDomainQuery : QueriesCommandBase
    {
        internal GetVmsFromExportDomainQuery(GetAllFromExportDomainQueryParamenters parameters)
            : base(parameters)
        {
        }

        protected GetAllFromExportDomainQueryParamenters GetAllFromExportDomainParameters
        {
            get { return Parameters as GetAllFromExportDomainQueryParamenters; }
        }

        protected override void ExecuteQueryCommand()
        {
            storage_domain_static storage_static = DbFacade.Instance.GetStorageDomainStaticById(GetAllFromExportDomainParameters.StorageDomainId);
            if (storage_static.storage_domain_type == StorageDomainType.ImportExport)
            {
                VDSReturnValue curRetValue = ExecuteVerb(); ;
                BuildOvfReturnValue(curRetValue.ReturnValue);
            }
            else
            {
                // A domain that is not an export domain yields an empty list, not an error.
                QueryReturnValue.ReturnValue = new List<VM>();
            }
        }

        /// <summary>
        /// The VM id list from the parameters is passed through to GetVmsInfo along with the pool
        /// and domain.
        /// </summary>
        protected VDSReturnValue ExecuteVerb()
        {
            VDSReturnValue retValue=Backend.Instance.ResourceManager.RunVdsCommand(
                VdcCommon.VDSCommands.VDSCommandType.GetVmsInfo,
                new GetVmsInfoVDSCommandParameters(GetAllFromExportDomainParameters.StoragePoolId)
                {StorageDomainId = GetAllFromExportDomainParameters.StorageDomainId,
                VmIdList = GetAllFromExportDomainParameters.Ids});
            
            return retValue;
        }

        /// <summary>
        /// Unlike the type check in ExecuteQueryCommand, this looks the domain up within the
        /// requested pool, so a domain outside that pool gives false and an empty result.
        /// </summary>
        protected bool IsValidExportDomain()
        {
           
            storage_domains storage = DbFacade.Instance.GetStorageDomainsByIdAndStoragePoolId(GetAllFromExportDomainParameters.StorageDomainId, GetAllFromExportDomainParameters.StoragePoolId);
            if (storage != null && storage.storage_domain_type == StorageDomainType.ImportExport)
                return true;
            return false;

        }


        protected virtual void BuildOvfReturnValue(object obj)
        {
            bool shouldAdd = true;
            List<string> vmsOVF = (List<string>)obj;
            OvfManager manger = new OvfManager();
            List<VM> retVms = new List<VM>();
            //get the existed object
            List<VM> currentVMList = DbFacade.Instance.GetAllFrom_vms();
            Dictionary<Guid, VM> vmDic = new Dictionary<Guid, VM>();
            // Add throws on a repeated vm_guid from the database.
            foreach (VM a in currentVMList)
                vmDic.Add(a.vm_guid, a);

            if (IsValidExportDomain())
            {
                foreach (string vmOVF in vmsOVF)
                {
                    if (!manger.IsOvfTemplate(vmOVF))
                    {
                        VM vm;
                        List<DiskImage> images;
                        manger.ImportVm(vmOVF, out vm, out images);
                        //if the vm is already in the database
                        shouldAdd = GetAllFromExportDomainParameters.GetAll ? shouldAdd : !vmDic.ContainsKey(vm.vm_guid);
                        if (shouldAdd)
                        {
                            vm.Images = images;
                            // For each key from GetImagesLeaf, the last image in its list goes
                            // into DiskMap; e.g. a key with three images maps to the third.
                            Dictionary<string, List<DiskImage>> imageMap = ImportVmCommand.GetImagesLeaf(images);
                            foreach (string key in imageMap.Keys)
                            {
                                List<DiskImage> imagesByType = imageMap[key];
                                vm.DiskMap.Add(key, imagesByType[imagesByType.Count - 1]);
                            }
                            retVms.Add(vm);
                        }
                    }
                }
            }
            QueryReturnValue.ReturnValue = retVms;
        }
    }
}
