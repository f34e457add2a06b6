// Stub of the XML-RPC client library: the errors a call can end in.
using System;

namespace CookComputing.XmlRpc
{
    /// <summary>The request or the reply could not be written or read as XML-RPC.</summary>
    public class XmlRpcException : ApplicationException
    {
        public XmlRpcException(string message) : base(message)
        {
        }

        public XmlRpcException(string message, Exception inner) : base(message, inner)
        {
        }
    }

    /// <summary>A reply value does not fit the type the caller declared.</summary>
    public class XmlRpcTypeMismatchException : XmlRpcException
    {
        public XmlRpcTypeMismatchException(string message) : base(message)
        {
        }
    }

    /// <summary>The server answered with a fault.</summary>
    public class XmlRpcFaultException : XmlRpcException
    {
        public XmlRpcFaultException(int faultCode, string faultString)
            : base("Server returned a fault exception: [" + faultString + "]")
        {
            FaultCode = faultCode;
            FaultString = faultString;
        }

        public int FaultCode { get; private set; }

        public string FaultString { get; private set; }
    }
}
