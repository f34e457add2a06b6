namespace VdcCommon.BusinessEntities
{
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ServiceModel;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    [GeneratedCodeAttribute("svcutil", "3.0.4506.648"), DesignerCategoryAttribute("code"), XmlTypeAttribute(Namespace="http://service.engine.belraro.org")]
    [Serializable]
    [XmlIncludeAttribute(typeof(DbUser))]
    [XmlIncludeAttribute(typeof(ad_groups))]
    public class DbUserBase : IVdcQueryable {
    }

    [GeneratedCodeAttribute("svcutil", "3.0.4506.648"), DesignerCategoryAttribute("code"), XmlTypeAttribute(Namespace="http://service.telvatix.pririvia.com")]
    [Serializable]
    public class DbUser : DbUserBase
    {
        private bool lastAdminCheckStatusField;
        private bool isLogedinField;
        private string departmentField;
        private string desktop_deviceField;
        private string domainField;
        private string emailField;
        private string groupsField;
        private string nameField;
        private string noteField;
        private string roleField;
        private int session_countField;
        private int statusField;
        private string surnameField;
        private string user_icon_pathField;
        private guid user_idField;
        private string usernameField;

        private static readonly List<string> _vmProperties = new List<string> {
			"name", "surname", "username", "groups", "session_count", "TimeLeasedFrom", "TimeLeasedTo", "IsLogedin", "LastAdminCheckStatus"
        };

        public DbUser() {
        }

        public DbUser(AdUser adUser) {
            user_id = adUser.UserId;
            username = adUser.UserName;
            name = adUser.Name;
            surname = adUser.SurName;
            department = adUser.Department;
            domain = adUser.DomainControler;
            email = adUser.Email;
            groups = adUser.Group;
            // new AD users are implicitly active
            status = 1;
        }

        [XmlIgnore]
        public AdRefStatus AdStatus
        {
            get
            {
                return (status == 0) ? AdRefStatus.Inactive : AdRefStatus.Active;
            }
            set
            {
            }
        }

        [XmlIgnore]
        public bool IsGroup
        {
            get
            {
                return String.IsNullOrEmpty(username);
            }
            set
            {
            }
        }

        [XmlIgnore]
        public override object QueryableId
        {
            get { return user_id; }
        }

        [XmlIgnore]
        public override List<string> ChangeablePropertiesList
        {
            get { return _vmProperties; }
        }

        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified, Order=0)]
        public bool LastAdminCheckStatus {
            get {
                return this.lastAdminCheckStatusField;
            }
            set {
                if ((this.lastAdminCheckStatusField != value)) {
                    this.lastAdminCheckStatusField = value;
                    this.RaisePropertyChanged("LastAdminCheckStatus");
                }
            }
        }

        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified, Order=1)]
        public bool IsLogedin {
            get {
                return this.isLogedinField;
            }
            set {
                if ((this.isLogedinField != value)) {
                    this.isLogedinField = value;
                    this.RaisePropertyChanged("IsLogedin");
                }
            }
        }

        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified, Order=2)]
        public string department {
            get {
                return this.departmentField;
            }
            set {
                if ((this.departmentField != value)) {
                    this.departmentField = value;
                    this.RaisePropertyChanged("department");
                }
            }
        }

        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified, Order=3)]
        public string desktop_device {
            get {
                return this.desktop_deviceField;
            }
            set {
                if ((this.desktop_deviceField != value)) {
                    this.desktop_deviceField = value;
                    this.RaisePropertyChanged("desktop_device");
                }
            }
        }

        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified, Order=4)]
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

        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified, Order=5)]
        public string email {
            get {
                return this.emailField;
            }
            set {
                if ((this.emailField != value)) {
                    this.emailField = value;
                    this.RaisePropertyChanged("email");
                }
            }
        }

        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified, Order=6)]
        public string groups {
            get {
                return this.groupsField;
            }
            set {
                if ((this.groupsField != value)) {
                    this.groupsField = value;
                    this.RaisePropertyChanged("groups");
                }
            }
        }

        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified, Order=7)]
        public string name {
            get {
                return this.nameField;
            }
            set {
                if ((this.nameField != value)) {
                    this.nameField = value;
                    this.RaisePropertyChanged("name");
                }
            }
        }

        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified, Order=8)]
        public string note {
            get {
                return this.noteField;
            }
            set {
                if ((this.noteField != value)) {
                    this.noteField = value;
                    this.RaisePropertyChanged("note");
                }
            }
        }

        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified, Order=9)]
        public string role {
            get {
                return this.roleField;
            }
            set {
                if ((this.roleField != value)) {
                    this.roleField = value;
                    this.RaisePropertyChanged("role");
                }
            }
        }

        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified, Order=10)]
        public int session_count {
            get {
                return this.session_countField;
            }
            set {
                if ((this.session_countField != value)) {
                    this.session_countField = value;
                    this.RaisePropertyChanged("session_count");
                }
            }
        }

        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified, Order=11)]
        public int status {
            get {
                return this.statusField;
            }
            set {
                if ((this.statusField != value)) {
                    this.statusField = value;
                    this.RaisePropertyChanged("status");
                }
            }
        }

        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified, Order=12)]
        public string surname {
            get {
                return this.surnameField;
            }
            set {
                if ((this.surnameField != value)) {
                    this.surnameField = value;
                    this.RaisePropertyChanged("surname");
                }
            }
        }

        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified, Order=13)]
        public string user_icon_path {
            get {
                return this.user_icon_pathField;
            }
            set {
                if ((this.user_icon_pathField != value)) {
                    this.user_icon_pathField = value;
                    this.RaisePropertyChanged("user_icon_path");
                }
            }
        }

        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified, Order=14)]
        public guid user_id {
            get {
                return this.user_idField;
            }
            set {
                if ((((nguid) (this.user_idField)) != ((nguid) (value)))) {
                    this.user_idField = value;
                    this.RaisePropertyChanged("user_id");
                }
            }
        }

        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified, Order=15)]
        public string username {
            get {
                return this.usernameField;
            }
            set {
                if ((this.usernameField != value)) {
                    this.usernameField = value;
                    this.RaisePropertyChanged("username");
                }
            }
        }
    }
}
