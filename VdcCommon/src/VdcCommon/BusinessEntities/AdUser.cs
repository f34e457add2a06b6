namespace VdcCommon.BusinessEntities
{
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Xml.Serialization;


    [GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [DesignerCategoryAttribute("code")]
    [SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://service.engine.belraro.org")]
    public class AdUser : IVdcQueryable {
        
        private string departmentField;
        
        private string domainControlerField;
        
        private string emailField;
        
        private string groupField;
        
        private string nameField;
        
        private string passwordField;
        
        private bool passwordExpiredField;
        
        private string surNameField;
        
        private string titleField;
        
        private guid userIdField;
        
        private string userNameField;
        
        [XmlIgnoreAttribute()]
        public override object QueryableId {
            get {
                return UserId;
            }
        }

        [XmlIgnoreAttribute()]
        public override List<string> ChangeablePropertiesList
        {
            get { return null; }
        }
        
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public string Department {
            get {
                return this.departmentField;
            }
            set {
                if ((this.departmentField != value)) {
                    this.departmentField = value;
                    this.RaisePropertyChanged("Department");
                }
            }
        }
        
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public string DomainControler {
            get {
                return this.domainControlerField;
            }
            set {
                if ((this.domainControlerField != value)) {
                    this.domainControlerField = value;
                    this.RaisePropertyChanged("DomainControler");
                }
            }
        }
        
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
        public string Email {
            get {
                return this.emailField;
            }
            set {
                if ((this.emailField != value)) {
                    this.emailField = value;
                    this.RaisePropertyChanged("Email");
                }
            }
        }
        
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=3)]
        public string Group {
            get {
                return this.groupField;
            }
            set {
                if ((this.groupField != value)) {
                    this.groupField = value;
                    this.RaisePropertyChanged("Group");
                }
            }
        }
        
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=4)]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                if ((this.nameField != value)) {
                    this.nameField = value;
                    this.RaisePropertyChanged("Name");
                }
            }
        }
        
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=5)]
        public string Password {
            get {
                return this.passwordField;
            }
            set {
                if ((this.passwordField != value)) {
                    this.passwordField = value;
                    this.RaisePropertyChanged("Password");
                }
            }
        }
        
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=6)]
        public bool PasswordExpired {
            get {
                return this.passwordExpiredField;
            }
            set {
                if ((this.passwordExpiredField != value)) {
                    this.passwordExpiredField = value;
                    this.RaisePropertyChanged("PasswordExpired");
                }
            }
        }
        
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=7)]
        public string SurName {
            get {
                return this.surNameField;
            }
            set {
                if ((this.surNameField != value)) {
                    this.surNameField = value;
                    this.RaisePropertyChanged("SurName");
                }
            }
        }
        
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=8)]
        public string Title {
            get {
                return this.titleField;
            }
            set {
                if ((this.titleField != value)) {
                    this.titleField = value;
                    this.RaisePropertyChanged("Title");
                }
            }
        }
        
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=9)]
        public guid UserId {
            get {
                return this.userIdField;
            }
            set {
                if ((this.userIdField != value)) {
                    this.userIdField = value;
                    this.RaisePropertyChanged("UserId");
                }
            }
        }
        
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=10)]
        public string UserName {
            get {
                return this.userNameField;
            }
            set {
                if ((this.userNameField != value)) {
                    this.userNameField = value;
                    this.RaisePropertyChanged("UserName");
                }
            }
        }
    }
}
