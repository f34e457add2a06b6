using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Xml.Serialization;

#pragma warning disable 108
#pragma warning disable 114

namespace VdcCommon.BusinessEntities {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.telvatix.pririvia.com")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class listIVdcQueryableUpdatedDataValues : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string csharpworkaroundField;
        
        private ListIVdcQueryableUpdatedData[] valueField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public string csharpworkaround {
            get {
                return this.csharpworkaroundField;
            }
            set {
                if (this.csharpworkaroundField != value) {
                    this.csharpworkaroundField = value;
                    this.RaisePropertyChanged("csharpworkaround");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("value", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public ListIVdcQueryableUpdatedData[] value {
            get {
                if ((this.valueField == null)) {
                    return new ListIVdcQueryableUpdatedData[0];
                }
                else {
                    return this.valueField;
                }
            }
            set {
                if ((object.ReferenceEquals(this.valueField, value) != true)) {
                    this.valueField = value;
                    this.RaisePropertyChanged("value");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
