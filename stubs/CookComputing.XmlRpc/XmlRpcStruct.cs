// Stub of the XML-RPC client library: an XML-RPC struct, a hashtable of member name to value.
using System.Collections;

namespace CookComputing.XmlRpc
{
    public class XmlRpcStruct : Hashtable
    {
    }
}
