namespace VdcCommon.BusinessEntities {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.ovirt.org")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class GetAllUsersInVdcRoleParameters : VdcQueryParametersBase {
        
        private VdcRole idField;
        
        private bool idFieldSpecified;
        public GetAllUsersInVdcRoleParameters() {
        }
        
        public GetAllUsersInVdcRoleParameters(VdcRole id) {
            this.Id = id;
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public VdcRole Id {
            get {
                return this.idField;
            }
            set {
                if ((this.idField.Equals(value) != true)) {
                    this.idField = value;
                    this.RaisePropertyChanged("Id");
                }
                this.idFieldSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IdSpecified {
            get {
                return this.idFieldSpecified;
            }
            set {
                if ((this.idFieldSpecified.Equals(value) != true)) {
                    this.idFieldSpecified = value;
                    this.RaisePropertyChanged("IdSpecified");
                }
            }
        }
    }
}
