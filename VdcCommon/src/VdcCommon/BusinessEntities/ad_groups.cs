using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace VdcCommon.BusinessEntities
{
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://service.engine.ovirt.org")]
    [GeneratedCode("svcutil", "3.0.4506.648")]
    public class ad_groups : DbUserBase
    {
        private string domainField;
        private guid idField;
        private string nameField;
        private AdRefStatus statusField;
        private bool statusFieldSpecified;

        public ad_groups()
        {
        }

        public ad_groups(Guid id, string name)
        {
            this.id = id;
            this.name = name;
        }

        public ad_groups(Guid id, string name, string domain)
            : this(id, name)
        {
            this.domain = domain;
        }

        [XmlIgnore]
        public override object QueryableId
        {
            get { return id; }
        }

        [XmlIgnore]
        public override List<String> ChangeablePropertiesList
        {
            get
            {
                return null;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 0)]
        public string domain
        {
            get { return domainField; }
            set
            {
                if (domainField != value)
                {
                    domainField = value;
                    RaisePropertyChanged("domain");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 1)]
        public guid id
        {
            get { return idField; }
            set
            {
                if ((nguid)idField != (nguid)value)
                {
                    idField = value;
                    RaisePropertyChanged("id");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 2)]
        public string name
        {
            get { return nameField; }
            set
            {
                if (nameField != value)
                {
                    nameField = value;
                    RaisePropertyChanged("name");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 3)]
        public AdRefStatus status
        {
            get { return statusField; }
            set
            {
                if (statusField != value)
                {
                    statusField = value;
                    RaisePropertyChanged("status");
                }
                statusFieldSpecified = true;
            }
        }

        [XmlIgnore]
        public bool statusSpecified
        {
            get { return statusFieldSpecified; }
            set
            {
                if (statusFieldSpecified != value)
                {
                    statusFieldSpecified = value;
                    RaisePropertyChanged("statusSpecified");
                }
            }
        }
    }
}
