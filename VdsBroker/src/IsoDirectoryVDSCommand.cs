/*
 * Returns the IsoDirectory value held on the shared IRS proxy data as the command result, without
 * a proxy call.
 */
using VdcDAL;
using VdcDAL.DbBroker;
using VdcCommon.VDSCommands;

namespace VdsBroker
{
    class IsoDirectoryVDSCommand : IrsBrokerCommand{
        internal IsoDirectoryVDSCommand(IrsBaseVDSCommandParameters parameters)
            : base(parameters)
        {
        }

        protected override void ExecuteIrsBrokerCommand()
        {
            VDSReturnValue.ReturnValue = CurrentIrsProxyData.IsoDirectory;
        }
    }
}
