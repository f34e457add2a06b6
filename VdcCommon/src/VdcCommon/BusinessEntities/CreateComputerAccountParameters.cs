namespace VdcCommon.BusinessEntities {
    
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.ovirt.org")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class CreateComputerAccountParameters : VdcActionParametersBase {
        
        private string _pathField;
        
        private guid vmIdField;
        
        private string _userNameField;
        
        private string _userPasswordField;
        
        private string _domainField;
        
        public CreateComputerAccountParameters() {
        }

        public CreateComputerAccountParameters(string path, System.Guid vmId, string userName, string userPassword, string domain) {
            this._path = path;
            this.VmId = (guid)vmId;
            this._userName = userName;
            this._userPassword = userPassword;
            this._domain = domain;
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public string _path {
            get {
                return this._pathField;
            }
            set {
                if ((this._pathField != value)) {
                    this._pathField = value;
                    this.RaisePropertyChanged("_path");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public guid VmId {
            get {
                return this.vmIdField;
            }
            set {
                if ((((nguid)this.vmIdField) != ((nguid)value))) {
                    this.vmIdField = value;
                    this.RaisePropertyChanged("VmId");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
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
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=3)]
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
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=4)]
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
