/*
 * Gets a storage domain's info by running the HSMGetStorageDomainInfo command on the host held in
 * CurrentIrsProxyData. That command's ReturnValue is passed through unchanged as this command's
 * result, and no IRS proxy call is made here.
 */
using CookComputing.XmlRpc;

using VdcDAL;
using VdcCommon;
using VdcCommon.VDSCommands;
using VdcUtils;

using VdcCommon.VdcQueries;
using VdcCommon.Errors;

namespace VdsBroker
{
    internal class GetStorageDomainInfoVDSCommand : IrsBrokerCommand
    {

        internal GetStorageDomainInfoVDSCommand(GetStorageDomainInfoVDSCommandParameters parameters)
            : base(parameters) { }

        private GetStorageDomainInfoVDSCommandParameters GetParameters
        {
            get
            {
                return Parameters as GetStorageDomainInfoVDSCommandParameters;
            }
        }

        protected override void ExecuteIrsBrokerCommand()
        {
            ReturnValue = ResourceManager.Instance.RunVdsCommand(
                VDSCommandType.HSMGetStorageDomainInfo,
                new HSMGetStorageDomainInfoVDSCommandParameters(CurrentIrsProxyData.CurrentVdsId, GetParameters.StorageDomainId)).ReturnValue;
        }
    }
}
