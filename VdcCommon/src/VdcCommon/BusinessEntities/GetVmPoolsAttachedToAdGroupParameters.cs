namespace VdcCommon.BusinessEntities {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.ovirt.org")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class GetVmPoolsAttachedToAdGroupParameters : VdcQueryParametersBase {
        
        private guid idField;
        public GetVmPoolsAttachedToAdGroupParameters() {
        }
        
        public GetVmPoolsAttachedToAdGroupParameters(System.Guid id) {
            this.Id = id;
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public guid Id {
            get {
                return this.idField;
            }
            set {
                if ((this.idField != value)) {
                    this.idField = value;
                    this.RaisePropertyChanged("Id");
                }
            }
        }
    }
}
