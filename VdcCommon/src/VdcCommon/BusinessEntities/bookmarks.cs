namespace VdcCommon.BusinessEntities
{
    using System;
    using System.ServiceModel;
    using System.Xml.Schema;
    using System.Xml.Serialization;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.ComponentModel;

    [GeneratedCodeAttribute("svcutil", "3.0.4506.648"), DesignerCategoryAttribute("code"), XmlTypeAttribute(Namespace="http://service.telvatix.pririvia.com")]
    [Serializable]
    public class bookmarks : IVdcQueryable
    {
        private guid bookmark_idField;
        private string bookmark_nameField;
        private string bookmark_valueField;

        private static readonly List<string> _bookmarkProperties = new List<string> { "bookmark_name", "bookmark_value" };

        [XmlIgnore]
        public override object QueryableId
        {
            get { return bookmark_id; }
        }

        [XmlIgnore]
        public override List<string> ChangeablePropertiesList
        {
            get { return _bookmarkProperties; }
        }

        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified, Order=0)]
        public guid bookmark_id
        {
            get {
                return this.bookmark_idField;
            }
            set {
                if ((((nguid) (this.bookmark_idField)) != ((nguid) (value)))) {
                    this.bookmark_idField = value;
                    this.RaisePropertyChanged("bookmark_id");
                }
            }
        }

        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified, Order=1)]
        public string bookmark_name
        {
            get {
                return this.bookmark_nameField;
            }
            set {
                if ((this.bookmark_nameField != value)) {
                    this.bookmark_nameField = value;
                    this.RaisePropertyChanged("bookmark_name");
                }
            }
        }

        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified, Order=2)]
        public string bookmark_value
        {
            get {
                return this.bookmark_valueField;
            }
            set {
                if ((this.bookmark_valueField != value)) {
                    this.bookmark_valueField = value;
                    this.RaisePropertyChanged("bookmark_value");
                }
            }
        }
    }
}
