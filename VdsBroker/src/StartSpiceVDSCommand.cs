/*
 * Starts a SPICE session through the broker with the host IP, guest port and ticket captured at
 * construction, and then processes the returned status.
 */
using VdcCommon.VDSCommands;

namespace VdsBroker
{
    internal class StartSpiceVDSCommand : VdsBrokerCommand
    {
        private string _ip;
        private int _port;
        private string _ticket;
        
        internal StartSpiceVDSCommand(StartSpiceVDSCommandParameters parameters)
            : base(parameters)
        {
            _ip = parameters.VdsIp;
            _port = parameters.GuestPort;
            _ticket = parameters.Ticket;
        }
       
        protected override void ExecuteVdsBrokerCommand()
        {
            // The port is passed as an integer, unlike the string arguments used by most other
            // calls.
            status = Broker.startSpice(_ip, _port, _ticket);
            ProceedProxyReturnValue();
        }
    }
}
