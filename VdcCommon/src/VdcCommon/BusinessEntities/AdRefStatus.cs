using System;
using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace VdcCommon.BusinessEntities
{
    [Serializable]
    [GeneratedCode("svcutil", "3.0.4506.648")]
    [XmlType(Namespace = "http://service.engine.ovirt.org")]
    public enum AdRefStatus
    {
        Inactive,
        Active,
    }
}
