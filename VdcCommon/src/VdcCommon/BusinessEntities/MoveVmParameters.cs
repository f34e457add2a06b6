namespace VdcCommon.BusinessEntities
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Xml.Serialization;

    [GeneratedCode("svcutil", "3.0.4506.648"), Serializable, DesignerCategory("code"), XmlType(Namespace="http://service.engine.belraro.org"), XmlInclude(typeof(ImportVmParameters))]
    public class MoveVmParameters : MoveOrCopyParameters
    {
        public MoveVmParameters()
        {
        }

        public MoveVmParameters(Guid vmId, Guid storageDomainId) : base(vmId, storageDomainId)
        {
        }
    }
}
