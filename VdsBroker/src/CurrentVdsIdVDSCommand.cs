/*
 * Reports which host the shared IRS proxy data currently points at, returning
 * CurrentIrsProxyData.CurrentVdsId as the command's result without calling the proxy.
 */
using VdcDAL;
using VdcDAL.DbBroker;
using VdcUtils;
using VdcCommon.VDSCommands;

namespace VdsBroker
{
    class CurrentVdsIdVDSCommand : IrsBrokerCommand{
        internal CurrentVdsIdVDSCommand(IrsBaseVDSCommandParameters parameters)
            : base(parameters)
        {
        }

        protected override void ExecuteIrsBrokerCommand()
        {
            VDSReturnValue.ReturnValue = CurrentIrsProxyData.CurrentVdsId;
        }
    }
}
