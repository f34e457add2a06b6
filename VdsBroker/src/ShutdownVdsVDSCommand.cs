/*
 * Shuts the host down or reboots it. Once ProceedProxyReturnValue returns, the return value is
 * always VDSStatus.ShuttingDown, whatever the reply holds.
 */
using System;
using VdcCommon.VDSCommands;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcUtils;
using CookComputing.XmlRpc;

namespace VdsBroker
{
    internal class ShutdownVdsVDSCommand : VdsBrokerCommand
    {
        private int _reboot;

        public ShutdownVdsVDSCommand(ShutdownVdsVDSCommandParameters parameters)
            : base(parameters)
        {
            // Convert.ToInt32 maps a boolean true to 1 and false to 0.
            _reboot = Convert.ToInt32(parameters.Reboot);
        }

        protected override void ExecuteVdsBrokerCommand()
        {
            status = Broker.shutdownHost(_reboot);
            // Invoke return value
            ProceedProxyReturnValue();
            ReturnValue = VDSStatus.ShuttingDown;
        }
    }
}
