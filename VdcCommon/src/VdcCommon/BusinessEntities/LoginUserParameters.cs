namespace VdcCommon.BusinessEntities {
    
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.ovirt.org")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class LoginUserParameters : VdcActionParametersBase {
        
        private string userNameField;
        
        private string userPasswordField;
        
        private string domainField;
        
        private string osField;
        
        private string browserField;
        
        private string clientTypeField;
        
        private VdcActionType actionTypeField;
        
        private bool actionTypeFieldSpecified;
        
        private bool isAdminField;
        
        private VdcActionType actionTypeField1;
        
        private bool actionTypeField1Specified;
        
        public LoginUserParameters(string _userName, string _userPassword, string _domain, string _os, string _browser, string _clientType) {
            this.ActionType = VdcActionType.LoginUser;
            this.userName = _userName;
            this.userPassword = _userPassword;
            this.domain = _domain.Trim();
            this.os = _os;
            this.browser = _browser;
            this.clientType = _clientType;
        }
        
        public LoginUserParameters() {
            this.actionType = VdcActionType.LoginUser;
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public string userName {
            get {
                return this.userNameField;
            }
            set {
                if ((this.userNameField != value)) {
                    this.userNameField = value;
                    this.RaisePropertyChanged("userName");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public string userPassword {
            get {
                return this.userPasswordField;
            }
            set {
                if ((this.userPasswordField != value)) {
                    this.userPasswordField = value;
                    this.RaisePropertyChanged("userPassword");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
        public string domain {
            get {
                return this.domainField;
            }
            set {
                if ((this.domainField != value)) {
                    this.domainField = value;
                    this.RaisePropertyChanged("domain");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=3)]
        public string os {
            get {
                return this.osField;
            }
            set {
                if ((this.osField != value)) {
                    this.osField = value;
                    this.RaisePropertyChanged("os");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=4)]
        public string browser {
            get {
                return this.browserField;
            }
            set {
                if ((this.browserField != value)) {
                    this.browserField = value;
                    this.RaisePropertyChanged("browser");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=5)]
        public string clientType {
            get {
                return this.clientTypeField;
            }
            set {
                if ((this.clientTypeField != value)) {
                    this.clientTypeField = value;
                    this.RaisePropertyChanged("clientType");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=6)]
        public VdcActionType ActionType {
            get {
                return this.actionTypeField;
            }
            set {
                if ((this.actionTypeField.Equals(value) != true)) {
                    this.actionTypeField = value;
                    this.RaisePropertyChanged("ActionType");
                }
                this.actionTypeFieldSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ActionTypeSpecified {
            get {
                return this.actionTypeFieldSpecified;
            }
            set {
                if ((this.actionTypeFieldSpecified.Equals(value) != true)) {
                    this.actionTypeFieldSpecified = value;
                    this.RaisePropertyChanged("ActionTypeSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=7)]
        public bool IsAdmin {
            get {
                return this.isAdminField;
            }
            set {
                if ((this.isAdminField.Equals(value) != true)) {
                    this.isAdminField = value;
                    this.RaisePropertyChanged("IsAdmin");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=8)]
        public VdcActionType actionType {
            get {
                return this.actionTypeField1;
            }
            set {
                if ((this.actionTypeField1.Equals(value) != true)) {
                    this.actionTypeField1 = value;
                    this.RaisePropertyChanged("actionType");
                }
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool actionTypeSpecified {
            get {
                return this.actionTypeField1Specified;
            }
            set {
                if ((this.actionTypeField1Specified.Equals(value) != true)) {
                    this.actionTypeField1Specified = value;
                    this.RaisePropertyChanged("actionTypeSpecified");
                }
            }
        }
    }
}
