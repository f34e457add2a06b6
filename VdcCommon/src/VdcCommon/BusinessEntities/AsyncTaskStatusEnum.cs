using System;
using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace VdcCommon.BusinessEntities
{
    [Serializable]
    [XmlType(Namespace = "http://service.engine.ovirt.org")]
    [GeneratedCode("svcutil", "3.0.4506.648")]
    public enum AsyncTaskStatusEnum
    {
        unknown,

        init,

        running,

        finished,

        aborting,

        cleaning,
    }
}
