namespace VdcCommon.BusinessEntities
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    [GeneratedCode("svcutil", "3.0.4506.648"), Serializable, DesignerCategory("code"), XmlType(Namespace="http://service.engine.belraro.org")]
    public class HibernateVmParameters : VmOperationParameterBase
    {
        private bool automaticSuspendField;

        public HibernateVmParameters()
        {
        }

        public HibernateVmParameters(Guid vmId) : base(vmId)
        {
        }

        [XmlElement(Order=0, Form=XmlSchemaForm.Unqualified)]
        public bool AutomaticSuspend
        {
            get
            {
                return this.automaticSuspendField;
            }
            set
            {
                if (this.automaticSuspendField != value)
                {
                    this.automaticSuspendField = value;
                    this.RaisePropertyChanged("AutomaticSuspend");
                }
            }
        }
    }
}
