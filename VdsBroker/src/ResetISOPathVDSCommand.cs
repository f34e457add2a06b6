/*
 * Clears the IsoPrefix held on the shared IRS proxy data by setting it to string.Empty; the
 * command returns nothing.
 */
using VdcCommon.VDSCommands;
using VdcDAL.DbBroker;

namespace VdsBroker{
    class ResetISOPathVDSCommand : IrsBrokerCommand{
        internal ResetISOPathVDSCommand(IrsBaseVDSCommandParameters parameters)
            : base(parameters)
        {
        }

        protected override void ExecuteVDSCommand()
        {
            CurrentIrsProxyData.IsoPrefix = string.Empty;
        }
    }
}
