namespace VdcCommon.BusinessEntities {
    using System;
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.telvatix.pririvia.com")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class VdcLoginReturnValueBase : VdcReturnValueBase {
        
        private LoginResult loginResultField;
        
        private bool loginResultFieldSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public LoginResult LoginResult {
            get {
                return this.loginResultField;
            }
            set {
                if ((this.loginResultField != value)) {
                    this.loginResultField = value;
                    this.RaisePropertyChanged("LoginResult");
                }
                this.loginResultFieldSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LoginResultSpecified {
            get {
                return this.loginResultFieldSpecified;
            }
            set {
                if ((this.loginResultFieldSpecified != value)) {
                    this.loginResultFieldSpecified = value;
                    this.RaisePropertyChanged("LoginResultSpecified");
                }
            }
        }
    }


    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.ovirt.org")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class EndAction : object, System.ComponentModel.INotifyPropertyChanged {
        
        private VdcActionType arg0Field;
        
        private bool arg0FieldSpecified;
        
        private VdcActionParametersBase arg1Field;
        
        private System.ComponentModel.PropertyChangedEventHandler propertyChanged;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public VdcActionType arg0 {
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
        public VdcActionParametersBase arg1 {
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


    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.ovirt.org")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class RunPublicQueryResponse : object, System.ComponentModel.INotifyPropertyChanged {
        
        private VdcQueryReturnValue returnField;
        
        private System.ComponentModel.PropertyChangedEventHandler propertyChanged;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public VdcQueryReturnValue @return {
            get {
                return this.returnField;
            }
            set {
                if ((object.ReferenceEquals(this.returnField, value) != true)) {
                    this.returnField = value;
                    this.RaisePropertyChanged("return");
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


    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.telvatix.pririvia.com")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class SearchReturnValue : VdcQueryReturnValue {
        
        private bool _validSearchField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public bool _validSearch {
            get {
                return this._validSearchField;
            }
            set {
                if ((this._validSearchField != value)) {
                    this._validSearchField = value;
                    this.RaisePropertyChanged("_validSearch");
                }
            }
        }
    }
}
