/*
 * Finds which storage domains in the template's storage pool hold the template's disks. It asks
 * VDS for the domains of the first disk's image group, using GetTemplateDisks from the base query,
 * and keeps only the domains the database has for that pool. An empty list is returned when the
 * template is missing, has no pool or has no disks.
 */
using System;
using VdcDAL;
using VdcDAL.DbBroker;
using System.Collections.Generic;
using VdcCommon.VdcQueries;
using VdcCommon.VDSCommands;
using System.Linq;

namespace VdcBLL
{
    internal class GetStorageDomainsByVmTemplateIdQuery : GetVmTemplatesDisksQuery
    {
        internal GetStorageDomainsByVmTemplateIdQuery(GetStorageDomainsByVmTemplateIdQueryParameters parameters)
            : base(parameters)
        {
        }

        private GetStorageDomainsByVmTemplateIdQueryParameters ParametersData
        {
            get { return Parameters as GetStorageDomainsByVmTemplateIdQueryParameters; }
        }

        protected override void ExecuteQueryCommand()
        {
            List<storage_domains> ret = new List<storage_domains>();

            VmTemplate vmtemplate = DbFacade.Instance.getVmTemplateByVmtGuid(ParametersData.Id);

            if (vmtemplate != null && vmtemplate.storage_pool_id != null)
            {
                List<DiskImage> images = GetTemplateDisks();
                if (images.Count > 0)
                {
                    // Only images.First() is queried, so the result reflects the domains holding
                    // that one image group.
                    List<Guid> storagesIds = (List<Guid>)Backend.Instance.ResourceManager.RunVdsCommand(VdcCommon.VDSCommands.VDSCommandType.GetImageDomainsList,
                        new GetImageDomainsListVDSCommandParameters(vmtemplate.storage_pool_id.Value, images.First().image_group_id.Value)).ReturnValue;

                    foreach (Guid guid in storagesIds)
                    {
                        // Ids the host reports but the database lacks for this pool are dropped.
                        storage_domains storage = DbFacade.Instance.GetStorageDomainsByIdAndStoragePoolId(guid, vmtemplate.storage_pool_id.Value);
                        if (storage != null)
                        {
                            ret.Add(storage);
                        }
                    }
                }
            }

            QueryReturnValue.ReturnValue = ret;
        }
    }
}
