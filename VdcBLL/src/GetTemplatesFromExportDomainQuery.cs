/*
 * Lists VM templates stored on an export domain. It reuses the VM query's ExecuteVerb and
 * IsValidExportDomain and overrides only how OVF data becomes results. Results map each template
 * to its disk images, and a domain that is not ImportExport gives an empty map.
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
    internal class GetTemplatesFromExportDomainQuery : GetVmsFromExportDomainQuery
    {
        #region Ctor

        internal GetTemplatesFromExportDomainQuery(GetAllFromExportDomainQueryParamenters parameters)
            : base(parameters)
        {
        }

        #endregion Ctor

        #region Methods

        protected override void ExecuteQueryCommand()
        {
            storage_domain_static storage_static = DbFacade.Instance.GetStorageDomainStaticById(GetAllFromExportDomainParameters.StorageDomainId);
            if (storage_static.storage_domain_type == StorageDomainType.ImportExport)
            {
                VDSReturnValue curRetValue = ExecuteVerb();
                BuildOvfReturnValue(curRetValue.ReturnValue);
            }
            else
            {
                Dictionary<VmTemplate, List<DiskImage>> retValue = new Dictionary<VmTemplate, List<DiskImage>>();
                QueryReturnValue.ReturnValue = retValue;
            }
        }

        protected override void BuildOvfReturnValue(object obj)
        {
            bool shouldAdd = true;
            // The host's ReturnValue is cast to List<string>, one OVF document per entry.
            List<string> vmsOVF = (List<string>)obj;
            OvfManager manger = new OvfManager();
            Dictionary<VmTemplate, List<DiskImage>> retVmTemplates = new Dictionary<VmTemplate, List<DiskImage>>();

            //get the existed object
            List<VmTemplate> currentVMTemplateList = DbFacade.Instance.getAllFromVmTemplates();
            // Built from the database so that templates already imported can be skipped; Add
            // throws if two templates share a vmt_guid.
            Dictionary<Guid, VmTemplate> vmTemplateDic = new Dictionary<Guid, VmTemplate>();
            foreach (VmTemplate a in currentVMTemplateList)
                vmTemplateDic.Add(a.vmt_guid, a);

            if (IsValidExportDomain())
            {
                foreach (string vmOVF in vmsOVF)
                {
                    // VM OVFs are skipped here; GetVmsFromExportDomainQuery handles those.
                    if (manger.IsOvfTemplate(vmOVF))
                    {
                        VmTemplate template;
                        List<DiskImage> images;
                        manger.ImportTemplate(vmOVF, out template, out images);
                        //if the vm is already in the database
                        shouldAdd = GetAllFromExportDomainParameters.GetAll ? shouldAdd : !vmTemplateDic.ContainsKey(template.vmt_guid);
                        if (shouldAdd)
                        {
                            retVmTemplates.Add(template, images);
                        }
                    }
                }
            }
            QueryReturnValue.ReturnValue = retVmTemplates;
        }

        
        #endregion Methods
    }
}
