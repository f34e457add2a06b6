/*
 * Fetches details of one LUN from the host by its LUNID, checks the reply status through
 * ProceedProxyReturnValue, then converts the returned LUN struct with the parser
 * GetDeviceListVDSCommand provides and makes it the command's return value.
 */
using VdcCommon;
using VdcCommon.VDSCommands;
using VdcDAL;
using VdcUtils;
using CookComputing.XmlRpc;
namespace VdsBroker
{
    internal class GetDeviceInfoVDSCommand : VdsBrokerCommand
    {
        OneLUNReturnForXmlRpc _result;
        internal GetDeviceInfoVDSCommand(GetDeviceInfoVDSCommandParameters parameters)
            : base(parameters)
        {

        }
        private GetDeviceInfoVDSCommandParameters GetParameters
        {
            get { return (Parameters as GetDeviceInfoVDSCommandParameters); }
        }

        protected override void ExecuteVdsBrokerCommand()
        {
            _result = Broker.getDeviceInfo(GetParameters.LUNID);
            ProceedProxyReturnValue();
            // Parsing runs only after the status check, so a reply whose check throws never
            // reaches ParseLunFromXmlRpc.
            ReturnValue = GetDeviceListVDSCommand.ParseLunFromXmlRpc(_result.lunInfo);
        }

        protected override StatusForXmlRpc ReturnStatus
        {
            get { return _result.mStatus; }
        }

        protected override object ReturnValueFromBroker
        {
            get { return _result; }
        }
    }
}
