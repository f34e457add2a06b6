/*
 * Runs ResetIrs for the request's pool with the current IRS host name and host id; because the
 * name passed is mCurrentIrsHost, the host check in ResetIrsVDSCommand matches.
 */
using VdcCommon.VDSCommands;
using VdcDAL.DbBroker;

namespace VdsBroker{
    class SpmStopOnIrsVDSCommand : IrsBrokerCommand{
        internal SpmStopOnIrsVDSCommand(IrsBaseVDSCommandParameters parameters)
            : base(parameters)
        {
        }
        protected override void ExecuteIrsBrokerCommand()
        {
            ResourceManager.Instance.RunVdsCommand(VDSCommandType.ResetIrs,
                new ResetIrsVDSCommandParameters(IrsBaseVDSCommandParametersValue.StoragePoolId, CurrentIrsProxyData.mCurrentIrsHost, CurrentIrsProxyData.CurrentVdsId));
        }
    }
}
