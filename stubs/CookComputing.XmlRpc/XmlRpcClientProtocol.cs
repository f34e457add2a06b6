// Stub of the XML-RPC client library: the proxy's base, which sends a methodCall over HTTP(S) to Url,
// waits at most Timeout milliseconds, and reads the methodResponse into the method's return type.
using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace CookComputing.XmlRpc
{
    /// <summary>
    /// The library's request and response event args carry the request or response stream, a proxy
    /// id and a request number; these carry the method name and the XML text instead.
    /// </summary>
    public class XmlRpcRequestEventArgs : EventArgs
    {
        public XmlRpcRequestEventArgs(string methodName, string xml)
        {
            MethodName = methodName;
            Xml = xml;
        }

        public string MethodName { get; private set; }

        public string Xml { get; private set; }
    }

    public class XmlRpcResponseEventArgs : EventArgs
    {
        public XmlRpcResponseEventArgs(string methodName, string xml)
        {
            MethodName = methodName;
            Xml = xml;
        }

        public string MethodName { get; private set; }

        public string Xml { get; private set; }
    }

    public delegate void XmlRpcRequestEventHandler(object sender, XmlRpcRequestEventArgs args);

    public delegate void XmlRpcResponseEventHandler(object sender, XmlRpcResponseEventArgs args);

    /// <summary>What every generated proxy offers besides the interface's own calls.</summary>
    public interface IXmlRpcProxy
    {
        string Url { get; set; }

        int Timeout { get; set; }

        X509CertificateCollection ClientCertificates { get; }

        event XmlRpcRequestEventHandler RequestEvent;

        event XmlRpcResponseEventHandler ResponseEvent;
    }

    public class XmlRpcClientProtocol : IXmlRpcProxy
    {
        private readonly X509CertificateCollection _clientCertificates = new X509CertificateCollection();

        public XmlRpcClientProtocol()
        {
            Timeout = 100000;
        }

        public string Url { get; set; }

        public int Timeout { get; set; }

        public X509CertificateCollection ClientCertificates
        {
            get { return _clientCertificates; }
        }

        public event XmlRpcRequestEventHandler RequestEvent;

        public event XmlRpcResponseEventHandler ResponseEvent;

        /// <summary>Sends the call of an interface method (named by its XmlRpcMethod attribute) with these arguments.</summary>
        public object Invoke(MethodInfo method, object[] args)
        {
            XmlRpcMethodAttribute attr = (XmlRpcMethodAttribute)Attribute.GetCustomAttribute(method, typeof(XmlRpcMethodAttribute));
            string methodName = attr != null && !string.IsNullOrEmpty(attr.Method) ? attr.Method : method.Name;
            return Invoke(methodName, method.ReturnType, args);
        }

        public object Invoke(string methodName, Type returnType, object[] args)
        {
            if (string.IsNullOrEmpty(Url))
            {
                throw new XmlRpcException("proxy has no Url");
            }
            string requestXml = XmlRpcSerializer.SerializeRequest(methodName, args);
            if (RequestEvent != null)
            {
                RequestEvent(this, new XmlRpcRequestEventArgs(methodName, requestXml));
            }

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(Url);
            request.Method = "POST";
            request.ContentType = "text/xml";
            request.UserAgent = "XML-RPC.NET";
            request.Timeout = Timeout;
            request.ReadWriteTimeout = Timeout;
            // Keep-alive is always off here, while the library's proxy has a KeepAlive property
            // that defaults to true.
            request.KeepAlive = false;
            foreach (X509Certificate cert in _clientCertificates)
            {
                request.ClientCertificates.Add(cert);
            }
            byte[] body = Encoding.UTF8.GetBytes(requestXml);
            request.ContentLength = body.Length;
            using (Stream s = request.GetRequestStream())
            {
                s.Write(body, 0, body.Length);
            }

            string responseXml;
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                responseXml = reader.ReadToEnd();
            }
            if (ResponseEvent != null)
            {
                ResponseEvent(this, new XmlRpcResponseEventArgs(methodName, responseXml));
            }
            return XmlRpcSerializer.ParseResponse(responseXml, returnType);
        }
    }
}
