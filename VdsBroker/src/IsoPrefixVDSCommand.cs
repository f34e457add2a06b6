/*
 * Returns the IsoPrefix value held on the shared IRS proxy data as the command result; no proxy
 * call is made.
 */
using VdcDAL;
using VdcDAL.DbBroker;
using VdcCommon.VDSCommands;

namespace VdsBroker
{
    class IsoPrefixVDSCommand : IrsBrokerCommand{
        internal IsoPrefixVDSCommand(IrsBaseVDSCommandParameters parameters)
            : base(parameters)
        {
        }

        protected override void ExecuteIrsBrokerCommand()
        {
            VDSReturnValue.ReturnValue = CurrentIrsProxyData.IsoPrefix;
        }
    }
}
