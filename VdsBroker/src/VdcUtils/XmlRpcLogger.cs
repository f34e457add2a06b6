using CookComputing.XmlRpc;

namespace VdcUtils
{
    /// <summary>
    /// Logger attached to the host and storage proxies (VdsManager, IrsBrokerCommand): writes each
    /// XML-RPC request and response to the log when the option LogXmlRpcData is on.
    /// </summary>
    public class XmlRpcLogger : CookComputing.XmlRpc.XmlRpcLogger
    {
        protected override void OnRequest(object sender, XmlRpcRequestEventArgs e)
        {
            if (Config.GetValue<bool>(ConfigValues.LogXmlRpcData))
            {
                QLogger.Instance.DebugFormat("XML-RPC request {0} to {1}:\n{2}", e.MethodName, ((IXmlRpcProxy)sender).Url, e.Xml);
            }
        }

        protected override void OnResponse(object sender, XmlRpcResponseEventArgs e)
        {
            if (Config.GetValue<bool>(ConfigValues.LogXmlRpcData))
            {
                QLogger.Instance.DebugFormat("XML-RPC response {0} from {1}:\n{2}", e.MethodName, ((IXmlRpcProxy)sender).Url, e.Xml);
            }
        }
    }
}
