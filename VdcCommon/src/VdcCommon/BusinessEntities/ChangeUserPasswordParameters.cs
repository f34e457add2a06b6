namespace VdcCommon.BusinessEntities {
    
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.ovirt.org")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ChangeUserPasswordParameters : VdcActionParametersBase {
        
        private string _userNameField;
        
        private string _userPasswordField;
        
        private string _newPasswordField;
        
        private string _domainField;
        
        public ChangeUserPasswordParameters() {
        }

        public ChangeUserPasswordParameters(string userName, string userPassword, string newPassword, string domain) {
            this._userName = userName;
            this._userPassword = userPassword;
            this._newPassword = newPassword;
            this._domain = domain;
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public string _userName {
            get {
                return this._userNameField;
            }
            set {
                if ((this._userNameField != value)) {
                    this._userNameField = value;
                    this.RaisePropertyChanged("_userName");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public string _userPassword {
            get {
                return this._userPasswordField;
            }
            set {
                if ((this._userPasswordField != value)) {
                    this._userPasswordField = value;
                    this.RaisePropertyChanged("_userPassword");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
        public string _newPassword {
            get {
                return this._newPasswordField;
            }
            set {
                if ((this._newPasswordField != value)) {
                    this._newPasswordField = value;
                    this.RaisePropertyChanged("_newPassword");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=3)]
        public string _domain {
            get {
                return this._domainField;
            }
            set {
                if ((this._domainField != value)) {
                    this._domainField = value;
                    this.RaisePropertyChanged("_domain");
                }
            }
        }
    }
}
