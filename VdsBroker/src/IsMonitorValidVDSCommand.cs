/*
 * Returns the IsValid flag of the shared IRS proxy data as the command result, without calling the
 * proxy.
 */
using VdcCommon.VDSCommands;

namespace VdsBroker
{
    class IsMonitorValidVDSCommand : IrsBrokerCommand{
        internal IsMonitorValidVDSCommand(IrsBaseVDSCommandParameters parameters)
            : base(parameters)
        {
        }

        protected override void ExecuteIrsBrokerCommand()
        {
            VDSReturnValue.ReturnValue = CurrentIrsProxyData.IsValid;
        }
    }
}
