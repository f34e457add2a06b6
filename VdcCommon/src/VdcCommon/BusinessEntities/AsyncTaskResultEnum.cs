using System;
using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace VdcCommon.BusinessEntities
{
    [Serializable]
    [XmlType(Namespace = "http://service.engine.ovirt.org")]
    [GeneratedCode("svcutil", "3.0.4506.648")]
    public enum AsyncTaskResultEnum
    {
        success,

        failure,

        cleanSuccess,

        cleanFailure,
    }
}
