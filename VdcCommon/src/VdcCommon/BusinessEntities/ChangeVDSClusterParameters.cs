namespace VdcCommon.BusinessEntities {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.ovirt.org")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ChangeVDSClusterParameters : VdsActionParameters {
        
        private guid clusterIdField;
        public ChangeVDSClusterParameters() {
        }
        
        public ChangeVDSClusterParameters(System.Guid clusterId, System.Guid vdsId) {
            this.clusterId = clusterId;
            this.VdsId = vdsId;
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public guid clusterId {
            get {
                return this.clusterIdField;
            }
            set {
                if ((this.clusterIdField != value)) {
                    this.clusterIdField = value;
                    this.RaisePropertyChanged("clusterId");
                }
            }
        }
    }
}
