namespace VdcCommon.BusinessEntities
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    [GeneratedCode("svcutil", "3.0.4506.648"), Serializable, DesignerCategory("code"), XmlType(Namespace="http://service.engine.belraro.org")]
    public class RemoveVmInterfaceParameters : VmOperationParameterBase
    {
        private guid interfaceIdField;

        public RemoveVmInterfaceParameters()
        {
        }

        public RemoveVmInterfaceParameters(Guid vmId, Guid ifaceId) : base(vmId)
        {
            this.InterfaceId = ifaceId;
        }

        [XmlElement(Order=0, Form=XmlSchemaForm.Unqualified)]
        public guid InterfaceId
        {
            get
            {
                return this.interfaceIdField;
            }
            set
            {
                if (this.interfaceIdField != value)
                {
                    this.interfaceIdField = value;
                    this.RaisePropertyChanged("InterfaceId");
                }
            }
        }
    }
}
