namespace VdcCommon.BusinessEntities
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    [GeneratedCode("svcutil", "3.0.4506.648"), Serializable, DesignerCategory("code"), XmlType(Namespace="http://service.engine.belraro.org")]
    public class AddVmInterfaceParameters : VmOperationParameterBase
    {
        private VmNetworkInterface interfaceField;

        public AddVmInterfaceParameters()
        {
        }

        public AddVmInterfaceParameters(Guid vmId, VmNetworkInterface iface) : base(vmId)
        {
            this.Interface = iface;
        }

        [XmlElement(Order=0, Form=XmlSchemaForm.Unqualified)]
        public VmNetworkInterface Interface
        {
            get
            {
                return this.interfaceField;
            }
            set
            {
                if (!object.ReferenceEquals(this.interfaceField, value))
                {
                    this.interfaceField = value;
                    this.RaisePropertyChanged("Interface");
                }
            }
        }
    }
}
