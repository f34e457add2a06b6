/*
 * Read-only queries over VM templates: each pulls rows through DbFacade, or in one case through
 * the Search query, and hands the result to QueryReturnValue.ReturnValue. The queries that return
 * templates by id, all templates or by storage domain load each template's disks with
 * VmTemplateHandler.UpdateDisksFromDb first. The storage pool query returns the search results as
 * they are, with the blank template added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VdcCommon;
using VdcCommon.Interfaces;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcDAL.DbBroker;
using VmTemplate = VdcDAL.VmTemplate;

namespace VdcBLL
{
    internal class GetVmTemplateQuery : QueriesCommandBase
    {
        internal GetVmTemplateQuery(GetVmTemplateParameters parameters) : base(parameters) { }

        protected override void ExecuteQueryCommand()
        {
            VmTemplate vmt = DbFacade.Instance.getVmTemplateByVmtGuid(((GetVmTemplateParameters)Parameters).Id);
            // Disks are loaded into the template before it is returned.
            VmTemplateHandler.UpdateDisksFromDb(vmt);
            QueryReturnValue.ReturnValue = vmt;
        }
    }

    internal class GetAllVmTemplatesQuery : QueriesCommandBase
    {
        internal GetAllVmTemplatesQuery(VdcQueryParametersBase parameters) : base(parameters) { }

        protected override void ExecuteQueryCommand()
        {
            List<VmTemplate> templates = DbFacade.Instance.getAllFromVmTemplates();
            // Each template in the list gets its disks loaded, one call per template.
            templates.ForEach(vmt => VmTemplateHandler.UpdateDisksFromDb(vmt));
            QueryReturnValue.ReturnValue = templates;
        }
    }

    internal class GetVmsByVmTemplateGuidQuery : QueriesCommandBase
    {
        internal GetVmsByVmTemplateGuidQuery(GetVmsByVmTemplateGuidParameters parameters) : base(parameters) { }


        protected override void ExecuteQueryCommand()
        {
            // Returns the database rows as they are, without loading disks.
            QueryReturnValue.ReturnValue = DbFacade.Instance.GetVmsByVmTemplateGuid((Parameters as GetVmsByVmTemplateGuidParameters).Id);
        }
    }

    internal class GetVmTemplatesDisksQuery : QueriesCommandBase
    {
        internal GetVmTemplatesDisksQuery(GetVmTemplatesDisksParameters parameters) : base(parameters) { }

        private GetVmTemplatesDisksParameters ParametersData
        {
            get { return Parameters as GetVmTemplatesDisksParameters; }
        }

        protected override void ExecuteQueryCommand()
        {
            QueryReturnValue.ReturnValue = GetTemplateDisks();
        }

        protected List<DiskImage> GetTemplateDisks()
        {
            // Each template image record is resolved to its image through GetSnapshotById; records
            // whose image is not found are skipped, so the list can be shorter than the records,
            // or empty.
            List<DiskImageTemplate> dit = DbFacade.Instance.getImageTemplateByVmt(ParametersData.Id);
            List<DiskImage> templateDisks = new List<DiskImage>();
            foreach (DiskImageTemplate t in dit)
            {
                DiskImage image = DbFacade.Instance.GetSnapshotById(t.image_guid);
                if (image != null)
                    templateDisks.Add(image);
            }
            return templateDisks;
        }
    }

    internal class GetVmTemplatesByStoragePoolIdQuery : QueriesCommandBase
    {
        internal GetVmTemplatesByStoragePoolIdQuery(GetVmTemplatesByStoragePoolIdParameters parameters) : base(parameters) { }

        protected override void ExecuteQueryCommand()
        {
            storage_pool sp = DbFacade.Instance.GetStoragePoolById(((GetVmTemplatesByStoragePoolIdParameters)Parameters).StoragePoolId);
            // The data center name goes into a search string, e.g. "Templates: DataCenter = dc1",
            // and the templates come from the Search query rather than a direct lookup.
            SearchParameters searchParams = new SearchParameters(string.Format("Templates: DataCenter = {0}", sp.name), SearchType.VmTemplate);
            searchParams.MaxCount = int.MaxValue;//fetch all return value
            VdcQueryReturnValue ret = Backend.Instance.RunQuery(VdcQueryType.Search, searchParams);
            // On a null or failed search, ReturnValue is left unset.
            if (ret!=null && ret.Succeeded)
            {
                List<VmTemplate> templates = ((System.Collections.IEnumerable)ret.ReturnValue).Cast<VmTemplate>().ToList();
                //adding Blank template to the list
                VmTemplate blankVmt = DbFacade.Instance.getVmTemplateByVmtGuid(VmTemplateHandler.BlankVmTemplateId);
                // The blank template is put first unless the search already returned it, as judged
                // by VmTemplate's Equals.
                if (!templates.Contains(blankVmt))
                {
                    templates.Insert(0, blankVmt);
                }
                QueryReturnValue.ReturnValue = templates;
            }
        }
    }

    internal class GetVmTemplatesFromStorageDomainQuery : QueriesCommandBase
    {
        internal GetVmTemplatesFromStorageDomainQuery(StorageDomainQueryParametersBase parameters) : base(parameters) { }

        protected override void ExecuteQueryCommand()
        {
            List<VmTemplate> templates = DbFacade.Instance.getVmTemplatesByStorageDomainId(((StorageDomainQueryParametersBase)Parameters).StorageDomainId);
            foreach (VmTemplate vmt in templates)
            {
                VmTemplateHandler.UpdateDisksFromDb(vmt);
                // Each template's disks are ordered by name after loading.
                vmt.DiskList.Sort(new ImagesComparerByName());
            }
            // Reverse turns the comparer's order around, so templates come out in the opposite of
            // the VmTemplateComparerByDiskSize order.
            templates.Sort(new VmTemplateComparerByDiskSize());
            templates.Reverse();
            QueryReturnValue.ReturnValue = templates;
        }
    }
}
