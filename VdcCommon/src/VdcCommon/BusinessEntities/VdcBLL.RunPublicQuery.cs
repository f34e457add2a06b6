namespace VdcCommon.BusinessEntities {
    using System;
    using System.Xml.Serialization;
    using VdcCommon;
    using System.Collections.Generic;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.ovirt.org")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class RunPublicQuery : object, System.ComponentModel.INotifyPropertyChanged {
        
        private VdcQueryType arg0Field;
        
        private bool arg0FieldSpecified;
        
        private VdcQueryParametersBase arg1Field;
        
        private System.ComponentModel.PropertyChangedEventHandler propertyChanged;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public VdcQueryType arg0 {
            get {
                return this.arg0Field;
            }
            set {
                if ((this.arg0Field != value)) {
                    this.arg0Field = value;
                    this.RaisePropertyChanged("arg0");
                }
                this.arg0FieldSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool arg0Specified {
            get {
                return this.arg0FieldSpecified;
            }
            set {
                if ((this.arg0FieldSpecified != value)) {
                    this.arg0FieldSpecified = value;
                    this.RaisePropertyChanged("arg0Specified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public VdcQueryParametersBase arg1 {
            get {
                return this.arg1Field;
            }
            set {
                if ((object.ReferenceEquals(this.arg1Field, value) != true)) {
                    this.arg1Field = value;
                    this.RaisePropertyChanged("arg1");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
            add {
                System.ComponentModel.PropertyChangedEventHandler handler = this.propertyChanged;
                System.ComponentModel.PropertyChangedEventHandler prev;
                do {
                    prev = handler;
                    System.ComponentModel.PropertyChangedEventHandler next = System.Delegate.Combine(prev, value) as System.ComponentModel.PropertyChangedEventHandler;
                    handler = System.Threading.Interlocked.CompareExchange(ref this.propertyChanged, next, prev);
                } while ((handler != prev));
            }
            remove {
                System.ComponentModel.PropertyChangedEventHandler handler = this.propertyChanged;
                System.ComponentModel.PropertyChangedEventHandler prev;
                do {
                    prev = handler;
                    System.ComponentModel.PropertyChangedEventHandler next = System.Delegate.Remove(prev, value) as System.ComponentModel.PropertyChangedEventHandler;
                    handler = System.Threading.Interlocked.CompareExchange(ref this.propertyChanged, next, prev);
                } while ((handler != prev));
            }
        }
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.propertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
