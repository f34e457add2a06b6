/*
 * Connects every running host in a pool to a set of LUNs and returns the LUN records, undoing the
 * connections if any step fails. The SPM host turns each LUN id into a record. ConnectVdsToLun
 * then connects and checks every other running host and appends each host id to a shared list.
 * That list and the processed LUNs drive the rollback. On success the LUN list becomes the
 * action's return value.
 */
using System.Collections.Generic;
using System.Linq;
using VdcCommon.VdcAction;
using VdcCommon.VDSCommands;
using VdcDAL;

namespace VdcBLL
{
    internal class ConnectAllHostsToLunCommand : StorageDomainCommandBase
    {
        internal ConnectAllHostsToLunCommand(ExtendSANStorageDomainParameters parameters)
            : base(parameters)
        {
        }

        private ExtendSANStorageDomainParameters ExtendSANStorageDomainParametersData
        {
            get { return Parameters as ExtendSANStorageDomainParameters; }
        }

        protected override void ExecuteCommand()
        {
            List<int> connectedVds = new List<int>();
            List<LUNs> processedLuns = new List<LUNs>();
            bool allConnected = true;
            // First throws if no running host in the pool is SPM. The SPM id is put in the list up
            // front so that the rollback also disconnects the SPM.
            VDS spmVds = AllRunningVdssInPool.Where(vds => vds.spm_status == VdsSpmStatus.SPM).First();
            connectedVds.Add(spmVds.vds_id);

            foreach (string lunId in ExtendSANStorageDomainParametersData.LunIds)
            {
                LUNs lun = (LUNs)Backend.Instance.ResourceManager.RunVdsCommand(
                    VDSCommandType.GetDeviceInfo,
                    new GetDeviceInfoVDSCommandParameters(spmVds.vds_id, lunId)).ReturnValue;
                if (lun == null)
                {
                    allConnected = false;
                    break;
                }
                // Each record is tagged with the domain's storage value as its volume group.
                lun.volume_group_id = StorageDomain.storage;
                processedLuns.Add(lun);
                if (!ConnectVdsToLun(lun, connectedVds))
                {
                    allConnected = false;
                    break;
                }
            }

            if (allConnected)
            {
                ReturnValue.ActionReturnValue = processedLuns;
                CommandShouldBeLogged = false;
                Succeeded = true;
                return;
            }

            // roll back the connections made so far
            foreach (LUNs lun in processedLuns)
            {
                // Example: LUNs A and B with running hosts SPM 1, 2 and 3 give the list 1, 2, 3,
                // 2, 3, since host ids are appended once per LUN. Every processed LUN is
                // disconnected from every id in the list.
                foreach (int vdsId in connectedVds)
                {
                    StorageHelperDirector.Instance[StoragePool.storage_pool_type].DisconnectStorageFromLunByVdsId(StorageDomain, vdsId, lun);
                }
            }
        }

        private bool ConnectVdsToLun(LUNs lun, List<int> connectedVds)
        {
            bool returnValue = true;
            foreach (VDS vds in AllRunningVdssInPool.Where(vd => vd.spm_status != VdsSpmStatus.SPM))
            {
                // The id is added before the attempt, so a host that fails is still disconnected
                // during rollback. A host counts as connected only when both the connect call and
                // a GetDeviceInfo call on that host succeed.
                connectedVds.Add(vds.vds_id);
                if (!StorageHelperDirector.Instance[StoragePool.storage_pool_type].ConnectStorageToLunByVdsId(StorageDomain, vds.vds_id, lun)
                    || !Backend.Instance.ResourceManager.RunVdsCommand(
                        VDSCommandType.GetDeviceInfo,
                        new GetDeviceInfoVDSCommandParameters(vds.vds_id, lun.LUN_id)).Succeeded)
                {
                    VdcUtils.QLogger.Instance.ErrorFormat("Could not connect host {0} to lun {1}", vds.vds_name, lun.LUN_id);
                    Vds = vds;
                    returnValue = false;
                    break;
                }
            }
            return returnValue;
        }

        public override VdcDAL.AuditLogType AuditLogTypeValue
        {
            get
            {
                return AuditLogType.USER_CONNECT_HOSTS_TO_LUN_FAILED;
            }
        }
    }
}
