/*
 * Gets the ISO list for a storage pool by running the HsmGetIsoList command on the host recorded
 * in CurrentIrsProxyData, rather than calling the IRS proxy itself. When that proxy data is not
 * valid, it returns an empty list without running anything.
 */
using System.Collections.Generic;
using CookComputing.XmlRpc;

using VdcDAL;
using VdcCommon;
using VdcCommon.VDSCommands;
using VdcUtils;

using VdcCommon.VdcQueries;
using VdcCommon.Errors;

namespace VdsBroker
{
    internal class GetIsoListVDSCommand : IrsBrokerCommand
    {
        internal GetIsoListVDSCommand(IrsBaseVDSCommandParameters parameters)
            : base(parameters) { }

        protected override void ExecuteIrsBrokerCommand()
        {
            if (CurrentIrsProxyData.IsValid)
            {
                ReturnValue = ResourceManager.Instance.RunVdsCommand(
                    VDSCommandType.HsmGetIsoList,
                    new HSMGetIsoListParameters(CurrentIrsProxyData.CurrentVdsId, ((IrsBaseVDSCommandParameters)Parameters).StoragePoolId)).ReturnValue;
            }
            else
            {
                ReturnValue = new List<string>();
            }
        }
    }
}
