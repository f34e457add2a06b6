namespace VdcCommon.BusinessEntities {
    
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.ovirt.org")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class SetUserRoleParameters : VdcActionParametersBase {
        
        private VdcUser userField;
        
        private VdcRole roleField;
        
        private bool roleFieldSpecified;
        
        public SetUserRoleParameters() {
        }

        public SetUserRoleParameters(VdcUser user, VdcRole role) {
            this.User = user;
            this.Role = role;
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public VdcUser User {
            get {
                return this.userField;
            }
            set {
                if ((object.ReferenceEquals(this.userField, value) != true)) {
                    this.userField = value;
                    this.RaisePropertyChanged("User");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public VdcRole Role {
            get {
                return this.roleField;
            }
            set {
                if ((this.roleField.Equals(value) != true)) {
                    this.roleField = value;
                    this.RaisePropertyChanged("Role");
                }
                this.roleFieldSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RoleSpecified {
            get {
                return this.roleFieldSpecified;
            }
            set {
                if ((this.roleFieldSpecified.Equals(value) != true)) {
                    this.roleFieldSpecified = value;
                    this.RaisePropertyChanged("RoleSpecified");
                }
            }
        }
    }
}
