/*
 * Base class for the export-domain cmdlets. It gives them one helper that runs a query through the
 * frontend for a given data center and storage domain. The all flag is copied to GetAll, and the
 * result is returned as is, null included.
 */
using System;
using VdcCommon.VdcAction;
using VdcDAL;
using VdcCommon.VdcQueries;
using VdcFrontend;
using VdcCommon;

namespace CalvaRix
{
    public abstract class CLIImprtExportCmdlet : PSStorage
    {
        internal VdcQueryReturnValue GetFromExportDomain(VdcQueryType VdcQueryTypeGetFromExportDomain, Guid DataCenterId, Guid StorageDomainId, bool all)
        {
            VdcQueryReturnValue res = Frontend.RunQuery(
                                                        VdcQueryTypeGetFromExportDomain ,
                                                        new GetAllFromExportDomainQueryParamenters(DataCenterId, StorageDomainId) { GetAll = all});
            return res;
        }
    }
}
