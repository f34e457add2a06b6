/*
 * Read-only queries over VMs, hosts and import candidates. Each reads its typed parameters, calls
 * the database facade or the backend, and places the result in QueryReturnValue.ReturnValue. Three
 * are single database lookups. GetVmByVmIdQuery and GetTopSizeVmsFromStorageDomainQuery also fill
 * in disks and related data on the VMs they load. GetCandidateInfoQuery resolves an import
 * candidate either by ID through a VDS command or by display name through the GetImportCandidates
 * query, then discards a result whose type does not match the requested one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcUtils;
using System.Data;
using VdcCommon;
using VdcCommon.VDSCommands;
using VdcCommon.Interfaces;
using SearchBackend;

namespace VdcBLL
{
    #region GetCandidateInfoQuery

    internal class GetCandidateInfoQuery : GetImportCandidatesBase
    {
        internal GetCandidateInfoQuery(CandidateInfoParameters parameters)
            : base(parameters)
        {
        }

        protected CandidateInfoParameters CandidateInfoParameters
        {
            get { return Parameters as CandidateInfoParameters; }
        }

        /// <summary>
        /// The result is null whenever the candidate is not found or its runtime type does not
        /// match CandidateType, and each such case logs a warning.
        /// </summary>
        protected override void ExecuteQueryCommand()
        {
            ImportCandidateInfoBase value = null;

            // The ID path is taken when the parameter is not a name, and for KVM sources even when
            // IsName is set; the host ID passed is Guid.Empty.
            if (!CandidateInfoParameters.IsName || CandidateInfoParameters.CandidateSource == ImportCandidateSourceEnum.KVM)
            {
                // Search for the specified ID
                value = ((ImportCandidateInfoBase)Backend.Instance.ResourceManager.RunVdsCommand(VdcCommon.VDSCommands.VDSCommandType.GetCandidateInfo,
                    new GetCandidateInfoVDSCommandParameters(Guid.Empty, CandidateInfoParameters.CandidateIdOrName, CandidateInfoParameters.Path, CandidateInfoParameters.CandidateSource, CandidateInfoParameters.CandidateType)).ReturnValue);
            }
            else
            {
                // Search for the desired name (may be multiple results)
                var result = (Dictionary<string, ImportCandidateInfoBase>)Backend.Instance.RunQuery(VdcQueryType.GetImportCandidates,
                        new GetImportCandidatesQueryParameters(ImportParameters.Path, ImportParameters.CandidateSource, ImportParameters.CandidateType)).ReturnValue;

                // The name search takes path, source and type from the base class ImportParameters
                // and reindexes the returned candidates by display name. ToDictionary throws
                // ArgumentException when two candidates share a display name. The catch then scans
                // the original ID-keyed result and takes the first match in its enumeration order.
                try
                {
                    var candidateDict = result.ToDictionary(a => a.Value.CandidateDisplayName, a => a.Value);
                    
                    if (candidateDict.ContainsKey(CandidateInfoParameters.CandidateIdOrName))
                        value = candidateDict[CandidateInfoParameters.CandidateIdOrName];
                }
                catch (ArgumentException)
                {
                    // thrown when several candidates have the same name
                    VdcUtils.QLogger.Instance.WarnFormat(
                        "GetCandidateInfoQuery::ExecuteQueryCommand: There are several import candidates " +
                        "(path: {0}, source {1}, type {2}) with the same name.", ImportParameters.Path, ImportParameters.CandidateSource, ImportParameters.CandidateType);

                    foreach (string id in result.Keys)
                    {
                        if (result[id].CandidateDisplayName == CandidateInfoParameters.CandidateIdOrName)
                        {
                            value = result[id];
                            break;
                        }
                    }
                }

            }

            if (value == null)
            {
                string warningMessage =
                    string.Format("GetCandidateInfoQuery: Could not find candidate '{0}'.", CandidateInfoParameters.CandidateIdOrName);

                VdcUtils.QLogger.Instance.Warn(warningMessage);
            }

            // A null value also fails this test, so a missing VM candidate logs both the not-found
            // warning and this one; the template check below behaves the same way.
            if (!(value is VmCandidateInfo) && CandidateInfoParameters.CandidateType == ImportCandidateTypeEnum.VM)
            {
                string warningMessage =
                    "GetCandidateInfoQuery: Info was request for a Desktop, but a non-Desktop identifier was supplied.";

                VdcUtils.QLogger.Instance.Warn(warningMessage);
                value = null;
            }

            if (!(value is TemplateCandidateInfo) && CandidateInfoParameters.CandidateType == ImportCandidateTypeEnum.TEMPLATE)
            {
                string warningMessage =
                    "GetCandidateInfoQuery: Info was requested for a Template, but a non-Template identifier was supplied.";

                VdcUtils.QLogger.Instance.Warn(warningMessage);
                value = null;
            }

            QueryReturnValue.ReturnValue = value;
        }
    }
    #endregion

    #region GetVmByVmIdQuery
    internal class GetVmByVmIdQuery : QueriesCommandBase
    {
        internal GetVmByVmIdQuery(GetVmByVmIdParameters parameters)
            : base(parameters)
        {
        }

        /// <summary>
        /// When no VM has the ID, ReturnValue is left unset; otherwise the VM's disks and guest
        /// agent version are loaded before it is returned.
        /// </summary>
        protected override void ExecuteQueryCommand()
        {           
            var vm = DbFacade.Instance.GetvmsBy_vm_guid((Parameters as GetVmByVmIdParameters).Id);
            if (vm != null)
            {
                VmHandler.updateDisksFromDb(vm);                
                VmHandler.UpdateVmGuestAgentVersion(vm);
                QueryReturnValue.ReturnValue = vm;
            }
        }
    }
    #endregion

    #region GetVmsRunningOnVDSQuery
    internal class GetVmsRunningOnVDSQuery : QueriesCommandBase
    {
        internal GetVmsRunningOnVDSQuery(GetVmsRunningOnVDSParameters parameters)
            : base(parameters)
        {
        }

        protected override void ExecuteQueryCommand()
        {
            QueryReturnValue.ReturnValue = DbFacade.Instance.Getvms_running_on_vds(((GetVmsRunningOnVDSParameters)Parameters).Id);
        }
    }
    #endregion

    #region GetVmsRunningOnVDSCountQuery
    internal class GetVmsRunningOnVDSCountQuery : QueriesCommandBase
    {
        internal GetVmsRunningOnVDSCountQuery(GetVmsRunningOnVDSCountParameters parameters)
            : base(parameters)
        {
        }

        protected override void ExecuteQueryCommand()
        {
            // Returns the count stored on the host's dynamic record rather than counting VM rows.
            QueryReturnValue.ReturnValue = DbFacade.Instance.GetVdsDynamicById(((GetVmsRunningOnVDSCountParameters)Parameters).Id).vm_count;
        }
    }
    #endregion

    #region GetDedicatedVmQuery
    internal class GetDedicatedVmQuery : QueriesCommandBase
    {
        internal GetDedicatedVmQuery(GetDedicatedVmParameters parameters)
            : base(parameters)
        {
        }

        protected override void ExecuteQueryCommand()
        {
            QueryReturnValue.ReturnValue = DbFacade.Instance.GetVmsDedicatedToPowerClientByVdsId(((GetDedicatedVmParameters)Parameters).Id);
        }
    }
    #endregion

    #region GetPowerClientQuery

    internal class GetPowerClientQuery : QueriesCommandBase
    {
        internal GetPowerClientQuery(VdcQueryParametersBase parameters)
            : base(parameters)
        {
        }

        protected override void ExecuteQueryCommand()
        {
            GetPowerClientByClientInfoParameters parameters = Parameters as GetPowerClientByClientInfoParameters;

            QueryReturnValue.ReturnValue = GetPowerClient(parameters.ClientIp);
        }

        /// <summary>
        /// Returns the host only when the address matches exactly one host and that host's type is
        /// PowerClient. A null or empty IP, no match or several matches all yield null. Both debug
        /// lines are written only when LogClientIp is enabled in configuration.
        /// </summary>
        private VDS GetPowerClient(string client_ip)
        {
            VDS powerClient = null;
            if (!string.IsNullOrEmpty(client_ip))
            {
                if (Config.GetValue<bool>(VdcUtils.ConfigValues.LogClientIp))
                {
                    QLogger.Instance.DebugFormat("Checking if client is a power client. client IP={0}", client_ip);
                }
                List<VDS> vdss = DbFacade.Instance.GetVdsByHost(client_ip);
                if (vdss.Count == 1 && vdss[0].vds_type.Equals(VDSType.PowerClient))
                {
                    if (Config.GetValue<bool>(VdcUtils.ConfigValues.LogClientIp))
                    {
                        QLogger.Instance.DebugFormat("Client is a power client. client IP={0}", client_ip);
                    }
                    powerClient = vdss[0];
                }
            }
            return powerClient;
        }
    }

    #endregion

    #region GetTopSizeVmsFromStorageDomainQuery

    internal class GetTopSizeVmsFromStorageDomainQuery : QueriesCommandBase
    {
        internal GetTopSizeVmsFromStorageDomainQuery(StorageDomainQueryParametersBase parameters)
            : base(parameters)
        {
        }

        /// <summary>
        /// Each VM gets its disks loaded, its disk list sorted by name, and every disk in DiskMap
        /// extended with the snapshots returned for its image.
        /// </summary>
        protected override void ExecuteQueryCommand()
        {
            List<VM> vms = DbFacade.Instance.GetVmsByStorageDomainId(((StorageDomainQueryParametersBase)Parameters).StorageDomainId);

            foreach (VM vm in vms)
            {
                VmHandler.updateDisksFromDb(vm);
                vm.DiskList.Sort(new ImagesComparerByName());
                foreach (DiskImage disk in vm.DiskMap.Values)
                {
                    // Getting all snapshots for the current disk
                    disk.Snapshots.AddRange(ImagesHandler.getAllImageSnapshots(disk.image_guid, disk.it_guid));
                }
            }
            // Sorting the vms by disk size in descending order
            vms.Sort(new VmsComparerByDiskSize());
            // Sort followed by Reverse gives descending size order. The range length is capped by
            // the VM count: with 7 VMs and a configured limit of 5, the first 5 are returned; with
            // 3 VMs, all 3 are.
            vms.Reverse();

            // returning only the top Config 
            QueryReturnValue.ReturnValue = vms.GetRange(0, Math.Min(vms.Count, Config.GetValue<int>(ConfigValues.NumberOfVmsForTopSizeVms)));
        }
    }

    #endregion
}
