using System;
using VdcCommon.Interfaces;
using VdcDAL.DbBroker;
using VdcDAL.Business_Entities;
using VdcDAL;
using System.Collections.Generic;
using VdcCommon;
using VdcCommon.VdcAction;
using VdcCommon.VDSCommands;
using VdcCommon.VdcQueries;
using VdcUtils;
using System.Linq;

namespace VdcBLL
{
    /// <summary>
    /// Command that Reconstruct Master by these steps:
    /// 1) DB - if asked, set status Maintenance to Storage Domain and calculate Storage Pool status
    /// 2) VDS - If there is not last master and Spm exists - stop the Spm
    /// 3) VDS - If there is not last master - run Reconstruct Master and connect Vdss to the new master
    /// 4) VDS - disconnect all Vdss from Storage
    /// </summary>
    internal class ReconstructMasterDomainCommand : DeactivateStorageDomainCommand
    {
        internal ReconstructMasterDomainCommand(ReconstructMasterParameters parameters)
            : base(parameters)
        {

        }

        /// <summary>
        /// The InitializeVds call checks for a Vds in the pool for master removal.
        /// </summary>
        protected override bool CanDoAction()
        {
            ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_SD_CANNOT_BE_REMOVED.ToString());
            ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_VDS_IN_POOL.ToString());
            // Both messages are added before the check, whatever its result;
            // RecoveryStoragePoolCommand removes the first one by its text.
            return InitializeVds();
        }

        protected override void ExecuteCommand()
        {
            // Deactivate the Domain if asked, must be done before reconstruction, so changes are not overridden
            // Didn't use Base's DeactivateStorageDomain because we need this call to be before the StoragePool status changes
            ProceedStorageDomainTreatmentByDomainType(true);

            bool retVal = false;
            // Only when IsDeactivate is set; otherwise the domain and pool statuses are left as
            // they are.
            if (((ReconstructMasterParameters)Parameters).IsDeactivate)
            {
                SetStorageDomainStatus(StorageDomainStatus.InActive);
                CalcStoragePoolStatusByDomainsStatus();
            }

            retVal = true;
            if (!_isLastMaster)
            {
                VDS vds;
                int? prevSpm = StoragePool.spm_vds_id;
                // check if spm exist and perform Spm stop on it
                if (prevSpm != null)
                {
                    // Reuses the already chosen Vds when it is the SPM; otherwise the SPM host is
                    // loaded from the DB.
                    vds = StoragePool.spm_vds_id.Value == Vds.vds_id ? Vds : DbFacade.Instance.GetVdsByVdsId(StoragePool.spm_vds_id.Value);

                    //Reset Irs - stops SPM
                    int spmId = vds.vds_spm_id.Value;
                    // The && means DisconnectStoragePool runs only if ResetIrs succeeded. A false
                    // result skips reconstruction and reconnection, though storage is still
                    // disconnected below.
                    retVal = Backend.Instance.ResourceManager.RunVdsCommand(VDSCommandType.ResetIrs,
                                                         new ResetIrsVDSCommandParameters(StoragePool.id, vds.host_name, vds.vds_id) { IgnoreStopFailed = true }).Succeeded
                          && Backend.Instance.ResourceManager.RunVdsCommand(VDSCommandType.DisconnectStoragePool,
                                                         new DisconnectStoragePoolVDSCommandParameters(vds.vds_id, StoragePool.id, spmId)).Succeeded;
                }

                if (retVal)
                {
                    List<storage_pool_iso_map> domains = DbFacade.Instance.GetStoragePoolIsoMapByStoragePoolId(StoragePool.id);
                    // all remaining domains in unknown status are passed to the reconstruction as locked
                    foreach (var ir in domains)
                    {
                        StorageDomainStatus? status = ir.status;
                        // The change is made only on the fetched objects sent with the command;
                        // nothing in this method writes it back.
                        if ((status == StorageDomainStatus.Unknown) && (status.HasValue))
                        {
                            ir.status = StorageDomainStatus.Locked;
                        }
                    }
                    retVal = Backend.Instance.ResourceManager.RunVdsCommand(VDSCommandType.ReconstructMaster, new ReconstructMasterVDSCommandParameters
                                                                (Vds.vds_id, StoragePool.id, StoragePool.name, _newMasterStorageDomainId, domains, StoragePool.master_domain_version)).Succeeded;
                }
            }
            // Every running host is disconnected from the domain's storage, whether or not
            // reconstruction ran or succeeded.
            foreach (var vdsItem in AllRunningVdssInPool)
            {
                if (!_isLastMaster)
                {
                    // Connect comes before refresh on each host. Neither result is checked, so one
                    // failing host does not fail the command.
                    if (retVal)
                    {
                        // Connect all Vdss back to new Master
                        Backend.Instance.ResourceManager.
                            RunVdsCommand(VDSCommandType.ConnectStoragePool,
                                          new ConnectStoragePoolVDSCommandParameters
                                (vdsItem.vds_id, StoragePool.id, vdsItem.vds_spm_id.Value, MasterDomainIdFromDb, StoragePool.master_domain_version));

                        Backend.Instance.ResourceManager.RunVdsCommand
                                (VDSCommandType.RefreshStoragePool,
                                new RefreshStoragePoolVDSCommandParameters(vdsItem.vds_id,
                                    StoragePool.id,
                                    _newMasterStorageDomainId,
                                    StoragePool.master_domain_version));
                    }
                }

                StorageHelperDirector.Instance[StorageDomain.storage_type].DisconnectStorageFromDomainByVdsId(StorageDomain, vdsItem.vds_id);
            }

            if (!_isLastMaster)
            {
                if (retVal)
                {
                    // MaxCount is int.MaxValue so the search covers every VM in the pool.
                    var searchParameters = new SearchParameters(String.Format(DesktopsInStoragePoolQuery, StoragePool.name), SearchType.VM) { MaxCount = int.MaxValue };
                    var result = Backend.Instance.RunQuery(VdcQueryType.Search, searchParameters).ReturnValue as IEnumerable<IVdcQueryable>;
                    // Entries that are not VM become null in this list.
                    List<VM> vms = result.Select(a => a as VM).ToList();
                    VmCommand.UpdateVmInSpm(StoragePool.id, vms);
                }
            }
            Succeeded = retVal;

            //In case of master domain reconstruction command fails, hour must be added and the system can handles all other tasks(e.g. run vm, add\remove disk)
            if (!Succeeded)
            {
                EndTime = DateTime.Now.AddHours(1);
                ObjectId = StorageDomain.id.ToString();
            }
        }

        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                // Failure takes precedence; otherwise the outcome depends on whether this was the
                // last master.
                if (!Succeeded)
                {
                    return AuditLogType.RECONSTRUCT_MASTER_FAILED;
                }
                if (!_isLastMaster)
                {
                    return AuditLogType.RECONSTRUCT_MASTER_DONE;
                }
                return AuditLogType.RECONSTRUCT_MASTER_FAILED_NO_MASTER;
            }
        }
    }
}
