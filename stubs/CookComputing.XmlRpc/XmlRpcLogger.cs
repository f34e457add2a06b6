// Stub of the XML-RPC client library: a logger that is attached to a proxy and sees each request and
// response document; subclasses decide where the text goes.
namespace CookComputing.XmlRpc
{
    public class XmlRpcLogger
    {
        public void Attach(IXmlRpcProxy proxy)
        {
            proxy.RequestEvent += OnRequest;
            proxy.ResponseEvent += OnResponse;
        }

        protected virtual void OnRequest(object sender, XmlRpcRequestEventArgs e)
        {
        }

        protected virtual void OnResponse(object sender, XmlRpcResponseEventArgs e)
        {
        }
    }
}
