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
    [Serializable()]
    public class event_subscriber : IVdcQueryable
    {
        private string event_up_nameField;
        private string method_addressField;
        private int method_idField;
        private guid subscriber_idField;
        private string tag_nameField;

        public event_subscriber() {
        }

        public event_subscriber(string event_up_name, int method_id, Guid subscriber_id, string tagName)
        {
            this.event_up_name = event_up_name;
            this.method_id = method_id;
            method_address = String.Empty;
            this.subscriber_id = subscriber_id;
            this.tag_name = tagName;
        }

        public event_subscriber(string event_up_name, int method_id, string method_address, Guid subscriber_id, string tagName)
        {
            this.event_up_name = event_up_name;
            this.method_id = method_id;
            this.method_address = method_address;
            this.subscriber_id = subscriber_id;
            tag_name = tagName;
        }

        private static readonly List<string> _event_subscriberProperties = new List<string> { "event_up_name", "method_id", "method_address", "subscriber_id", "tag_name" };

        [XmlIgnore]
        public override object QueryableId
        {
            get
            {
                return String.Format("{0}{1}{2}{3}", event_up_name, method_id, subscriber_id, tag_name ?? String.Empty);
            }
        }

        [XmlIgnore]
        public override List<string> ChangeablePropertiesList
        {
            get { return _event_subscriberProperties; }
        }

        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified, Order=0)]
        public string event_up_name {
            get {
                return this.event_up_nameField;
            }
            set {
                if ((this.event_up_nameField != value)) {
                    this.event_up_nameField = value;
                    this.RaisePropertyChanged("event_up_name");
                }
            }
        }

        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified, Order=1)]
        public string method_address {
            get {
                return this.method_addressField;
            }
            set {
                if ((this.method_addressField != value)) {
                    this.method_addressField = value;
                    this.RaisePropertyChanged("method_address");
                }
            }
        }

        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified, Order=2)]
        public int method_id {
            get {
                return this.method_idField;
            }
            set {
                if ((this.method_idField != value)) {
                    this.method_idField = value;
                    this.RaisePropertyChanged("method_id");
                }
            }
        }

        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified, Order=3)]
        public guid subscriber_id {
            get {
                return this.subscriber_idField;
            }
            set {
                if ((((nguid) (this.subscriber_idField)) != ((nguid) (value)))) {
                    this.subscriber_idField = value;
                    this.RaisePropertyChanged("subscriber_id");
                }
            }
        }

        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified, Order=4)]
        public string tag_name {
            get {
                return this.tag_nameField;
            }
            set {
                if ((this.tag_nameField != value)) {
                    this.tag_nameField = value;
                    this.RaisePropertyChanged("tag_name");
                }
            }
        }
    }
}
