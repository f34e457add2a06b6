using System;
using System.Collections.Generic;
using System.Linq;

namespace VdcCommon.BusinessEntities
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://service.engine.belraro.org")]
    public class tags : object, System.ComponentModel.INotifyPropertyChanged
    {

        private List<tags> childrenList;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public System.Collections.Generic.List<tags> Children
        {
            get
            {
                // The same list is handed out each time, so a child added or removed through it stays.
                return childrenList ?? (childrenList = ChildrenArray.ToList());
            }
            set
            {
                this.ChildrenArray = value.ToArray();
                childrenList = value;
            }
        }

        public tags()
        {
            this.Children = new List<tags>();
        }

        public tags(string description, Guid? parent_id, Boolean? isReadonly, Guid tag_id, string tag_name)
        {
            this.Children = new List<tags>();
            this.description = description;
            this.parent_id = parent_id;
            this.IsReadonly = isReadonly;
            this.tag_id = tag_id;
            this.tag_name = tag_name;

            this.type = TagsType.GeneralTag;
        }

        private tags[] childrenArrayField;

        private System.Nullable<bool> isReadonlyField;

        private bool isReadonlyFieldSpecified;

        private string descriptionField;

        private nguid parent_idField;

        private guid tag_idField;

        private string tag_nameField;

        private TagsType typeField;

        private bool typeFieldSpecified;

        private System.ComponentModel.PropertyChangedEventHandler propertyChanged;

        [System.Xml.Serialization.XmlElementAttribute("ChildrenArray", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public tags[] ChildrenArray
        {
            get
            {
                if (this.childrenList != null)
                {
                    return this.childrenList.ToArray();
                }
                if ((this.childrenArrayField == null))
                {
                    return new tags[0];
                }
                else
                {
                    return this.childrenArrayField;
                }
            }
            set
            {
                if ((this.childrenArrayField != value))
                {
                    this.childrenArrayField = value;
                    this.childrenList = null;
                    this.RaisePropertyChanged("ChildrenArray");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=1)]
        public System.Nullable<bool> IsReadonly
        {
            get
            {
                return this.isReadonlyField;
            }
            set
            {
                System.Nullable<bool> isReadonlyField = this.isReadonlyField;
                System.Nullable<bool> value2 = value;
                if (((((System.Nullable<bool>)isReadonlyField).GetValueOrDefault() == value2.GetValueOrDefault()) 
                            && (((System.Nullable<bool>)isReadonlyField).HasValue == value2.HasValue)) == false)
                {
                    this.isReadonlyField = value;
                    this.RaisePropertyChanged("IsReadonly");
                }
                this.isReadonlyFieldSpecified = value.HasValue;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsReadonlySpecified
        {
            get
            {
                return this.isReadonlyFieldSpecified;
            }
            set
            {
                if ((this.isReadonlyFieldSpecified != value))
                {
                    this.isReadonlyFieldSpecified = value;
                    this.RaisePropertyChanged("IsReadonlySpecified");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
        public string description
        {
            get
            {
                return this.descriptionField;
            }
            set
            {
                if ((this.descriptionField != value))
                {
                    this.descriptionField = value;
                    this.RaisePropertyChanged("description");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=3)]
        public nguid parent_id
        {
            get
            {
                return this.parent_idField;
            }
            set
            {
                if ((this.parent_idField != value))
                {
                    this.parent_idField = value;
                    this.RaisePropertyChanged("parent_id");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=4)]
        public guid tag_id
        {
            get
            {
                return this.tag_idField;
            }
            set
            {
                if (((nguid)this.tag_idField != (nguid)value))
                {
                    this.tag_idField = value;
                    this.RaisePropertyChanged("tag_id");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=5)]
        public string tag_name
        {
            get
            {
                return this.tag_nameField;
            }
            set
            {
                if ((this.tag_nameField != value))
                {
                    this.tag_nameField = value;
                    this.RaisePropertyChanged("tag_name");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=6)]
        public TagsType type
        {
            get
            {
                return this.typeField;
            }
            set
            {
                if ((this.typeField != value))
                {
                    this.typeField = value;
                    this.RaisePropertyChanged("type");
                }
                this.typeFieldSpecified = true;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool typeSpecified
        {
            get
            {
                return this.typeFieldSpecified;
            }
            set
            {
                if ((this.typeFieldSpecified != value))
                {
                    this.typeFieldSpecified = value;
                    this.RaisePropertyChanged("typeSpecified");
                }
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                System.ComponentModel.PropertyChangedEventHandler handler = this.propertyChanged;
                System.ComponentModel.PropertyChangedEventHandler handler2;
                do
                {
                    handler2 = handler;
                    System.ComponentModel.PropertyChangedEventHandler handler3 = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Combine(handler2, value)));
                    handler = System.Threading.Interlocked.CompareExchange<System.ComponentModel.PropertyChangedEventHandler>(ref this.propertyChanged, handler3, handler2);
                }
                    while ((object)handler != (object)handler2);
            }
            remove
            {
                System.ComponentModel.PropertyChangedEventHandler handler = this.propertyChanged;
                System.ComponentModel.PropertyChangedEventHandler handler2;
                do
                {
                    handler2 = handler;
                    System.ComponentModel.PropertyChangedEventHandler handler3 = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Remove(handler2, value)));
                    handler = System.Threading.Interlocked.CompareExchange<System.ComponentModel.PropertyChangedEventHandler>(ref this.propertyChanged, handler3, handler2);
                }
                    while ((object)handler != (object)handler2);
            }
        }

        protected void RaisePropertyChanged(string propertyName)
        {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.propertyChanged;
            if ((propertyChanged != null))
            {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
