/*
 * Accepts max-hosts parameters in the IRS broker command form; its execute step makes no proxy
 * call and sets no return value.
 */
using VdcDAL;
using VdcDAL.DbBroker;
using VdcUtils;
using VdcCommon.VDSCommands;

namespace VdsBroker
{
    class SetMaxHostsVDSCommand : IrsBrokerCommand
    {
        internal SetMaxHostsVDSCommand(SetMaxHostsVDSCommandParameters parameters)
            : base(parameters)
        {
        }

        private SetMaxHostsVDSCommandParameters SetParameters
        {
            get
            {
                return Parameters as SetMaxHostsVDSCommandParameters;
            }
        }

        protected override void ExecuteIrsBrokerCommand()
        {
        }
    }
}
