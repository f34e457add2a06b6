namespace VdcCommon.BusinessEntities
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    [GeneratedCode("svcutil", "3.0.4506.648"), Serializable, DesignerCategory("code"), XmlType(Namespace="http://service.engine.belraro.org")]
    public class ChangeVMClusterParameters : VmOperationParameterBase
    {
        private guid clusterIdField;

        public ChangeVMClusterParameters()
        {
        }

        public ChangeVMClusterParameters(Guid clusterId, Guid vmId)
        {
            this.clusterId = clusterId;
            this.VmId = vmId;
        }

        [XmlElement(Order=0, Form=XmlSchemaForm.Unqualified)]
        public guid clusterId
        {
            get
            {
                return this.clusterIdField;
            }
            set
            {
                if (this.clusterIdField != value)
                {
                    this.clusterIdField = value;
                    this.RaisePropertyChanged("clusterId");
                }
            }
        }
    }
}
