/*
 * Asks the host to rebuild the master domain of a storage pool. It sends the pool id and name, the
 * new master domain and version, a map of every domain's status, and lock and lease settings read
 * from Config. The returned status goes to the inherited ProceedProxyReturnValue.
 */
using CookComputing.XmlRpc;
using VdcDAL;
using VdcUtils;
using VdcCommon.VDSCommands;
namespace VdsBroker
{
    class ReconstructMasterVDSCommand : VdsBrokerCommand
    {
        internal ReconstructMasterVDSCommand(ReconstructMasterVDSCommandParameters parameters)
            : base(parameters)
        {
        }

        private ReconstructMasterVDSCommandParameters ReconstructParameters
        {
            get { return Parameters as ReconstructMasterVDSCommandParameters; }
        }


        protected override void ExecuteVdsBrokerCommand()
        {
            XmlRpcStruct domainsDictionary = new XmlRpcStruct();
            foreach (storage_pool_iso_map storageInfo in ReconstructParameters.DomainsList)
            {
                // Statuses are sent by name in lowercase, except InActive, which is sent as
                // attached, and a missing status, which is sent as unknown. A domain id listed
                // twice makes Add throw.
                domainsDictionary.Add(storageInfo.storage_id.ToString(),storageInfo.status.HasValue? (storageInfo.status.Value == StorageDomainStatus.InActive ? "attached" : storageInfo.status.Value.ToString().ToLower()) : StorageDomainStatus.Unknown.ToString().ToLower());
            }
                status = Broker.reconstructMaster(ReconstructParameters.StoragePoolId.ToString(), ReconstructParameters.StoragePoolName, ReconstructParameters.MasterDomainId.ToString(),
                                                    domainsDictionary, ReconstructParameters.MasterVersion, Config.GetValue<string>(ConfigValues.LockPolicy), Config.GetValue<int>(ConfigValues.LockRenewalIntervalSec),
                                                    Config.GetValue<int>(ConfigValues.LeaseTimeSec), Config.GetValue<int>(ConfigValues.IoOpTimeoutSec), Config.GetValue<int>(ConfigValues.LeaseRetries));
                ProceedProxyReturnValue();
            
        }
    }
}
