/*
 * Lists the storage domains a host can see for a given storage type, domain type and path that the
 * database does not yet know. It asks the host through HSMGetStorageDomainsList, subtracts the ids
 * already stored, and fetches HSMGetStorageDomainInfo for each remaining id. If the list call
 * fails, the return value is not set. An empty host list yields an empty result without a database
 * read.
 */
using System;
using System.Collections.Generic;
using VdcCommon.VdcQueries;
using VdcCommon.VDSCommands;
using VdcDAL;
using VdcDAL.DbBroker;

namespace VdcBLL
{

    internal class GetExistingStorageDomainListQuery : QueriesCommandBase
    {
        internal GetExistingStorageDomainListQuery(GetExistingStorageDomainListParameters parameters)
            : base(parameters)
        {
        }

        private GetExistingStorageDomainListParameters GetExistingStorageDomainListParametersData
        {
            get { return Parameters as GetExistingStorageDomainListParameters; }
        }

        protected override void ExecuteQueryCommand()
        {
            List<storage_domain_static> domainList = new List<storage_domain_static>();

            VDSReturnValue retValue = Backend.Instance.ResourceManager.RunVdsCommand(
                                                                                    VDSCommandType.HSMGetStorageDomainsList,
                                                                                    new HSMGetStorageDomainsListVDSCommandParameters(((VdsIdParametersBase)Parameters).VdsId,
                                                                                                                                    Guid.Empty,
                                                                                                                                    GetExistingStorageDomainListParametersData.StorageType,
                                                                                                                                    GetExistingStorageDomainListParametersData.StorageDomainType,
                                                                                                                                    GetExistingStorageDomainListParametersData.Path));

            if (retValue.Succeeded)
            {
                List<Guid> domains = (List<Guid>)retValue.ReturnValue;
                HashSet<Guid> currentDomainIds = new HashSet<Guid>();

                // The set of known ids is built only when the host reported something, which skips
                // the full domain read otherwise.
                if (domains.Count > 0)
                {
                    List<storage_domains> currentDomainsList = DbFacade.Instance.GetAllFromStorageDomains();
                    foreach (storage_domains domain in currentDomainsList)
                    {
                        currentDomainIds.Add(domain.id);
                    }

                    foreach (Guid id in domains)
                    {
                        // e.g. the host reports A, B and C and the database holds B: info is
                        // fetched for A and C, giving two entries in the host's order.
                        if (!currentDomainIds.Contains(id))
                        {
                            // The info call's ReturnValue is cast straight to
                            // storage_domain_static, and each unknown id costs one more host call.
                            storage_domain_static domainStatic = (storage_domain_static)Backend.Instance.ResourceManager.RunVdsCommand(
                                VdcCommon.VDSCommands.VDSCommandType.HSMGetStorageDomainInfo,
                                new HSMGetStorageDomainInfoVDSCommandParameters(((VdsIdParametersBase)Parameters).VdsId, id)).ReturnValue;
                            domainList.Add(domainStatic);
                        }
                    }
                }

                QueryReturnValue.ReturnValue = domainList;
            }
        }
    }
}
