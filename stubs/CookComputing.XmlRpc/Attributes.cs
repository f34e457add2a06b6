// Stub of the XML-RPC client library: the attributes the broker's proxy interfaces and reply
// classes carry (remote method name, struct member name, what to do when a member is missing).
using System;

namespace CookComputing.XmlRpc
{
    public enum MappingAction
    {
        Ignore,
        Error
    }

    /// <summary>Marks an interface method as an XML-RPC call; the name defaults to the method's own.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class XmlRpcMethodAttribute : Attribute
    {
        public XmlRpcMethodAttribute()
        {
        }

        public XmlRpcMethodAttribute(string method)
        {
            Method = method;
        }

        public string Method { get; set; }
    }

    /// <summary>Name of the struct member a field or property is sent and read as.</summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class XmlRpcMemberAttribute : Attribute
    {
        public XmlRpcMemberAttribute()
        {
        }

        public XmlRpcMemberAttribute(string member)
        {
            Member = member;
        }

        public string Member { get; set; }
    }

    /// <summary>Ignore: a member missing from a received struct leaves the field as it is; Error: it fails.</summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Class | AttributeTargets.Struct)]
    public class XmlRpcMissingMappingAttribute : Attribute
    {
        public XmlRpcMissingMappingAttribute(MappingAction action)
        {
            Action = action;
        }

        public MappingAction Action { get; private set; }
    }
}
