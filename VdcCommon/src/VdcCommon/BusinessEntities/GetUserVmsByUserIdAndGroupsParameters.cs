namespace VdcCommon.BusinessEntities {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.ovirt.org")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class GetUserVmsByUserIdAndGroupsParameters : VdcQueryParametersBase {
        
        private guid idField;
        
        private bool includeDiskDataField;
        public GetUserVmsByUserIdAndGroupsParameters(System.Guid id) {
            this.Id = id;
        }

        public GetUserVmsByUserIdAndGroupsParameters() {
            this.includeDiskDataField = false;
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
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public bool IncludeDiskData {
            get {
                return this.includeDiskDataField;
            }
            set {
                if ((this.includeDiskDataField.Equals(value) != true)) {
                    this.includeDiskDataField = value;
                    this.RaisePropertyChanged("IncludeDiskData");
                }
            }
        }
    }
}
