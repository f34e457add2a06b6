namespace VdcCommon.BusinessEntities {
    using System;
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.ovirt.org")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(VdsNetworkStatistics))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(VmNetworkStatistics))]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public abstract class NetworkStatistics : object, System.ComponentModel.INotifyPropertyChanged {
        
        private guid idField;
        
        private InterfaceStatus statusField;
        
        private bool statusFieldSpecified;
        
        private System.Nullable<double> receiveDropRateField;
        
        private bool receiveDropRateFieldSpecified;
        
        private System.Nullable<double> receiveRateField;
        
        private bool receiveRateFieldSpecified;
        
        private System.Nullable<double> transmitDropRateField;
        
        private bool transmitDropRateFieldSpecified;
        
        private System.Nullable<double> transmitRateField;
        
        private bool transmitRateFieldSpecified;
        
        private System.ComponentModel.PropertyChangedEventHandler propertyChanged;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public guid Id {
            get {
                return this.idField;
            }
            set {
                if ((this.idField != value)) {
                    this.idField = value;
                    this.RaisePropertyChanged("Id");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 1)]
        public InterfaceStatus Status {
            get {
                return this.statusField;
            }
            set {
                if ((this.statusField != value)) {
                    this.statusField = value;
                    this.RaisePropertyChanged("Status");
                }
                this.statusFieldSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool StatusSpecified {
            get {
                return this.statusFieldSpecified;
            }
            set {
                if ((this.statusFieldSpecified != value)) {
                    this.statusFieldSpecified = value;
                    this.RaisePropertyChanged("StatusSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = true, Order = 2)]
        public System.Nullable<double> ReceiveDropRate {
            get {
                return this.receiveDropRateField;
            }
            set {
                if ((this.receiveDropRateField != value)) {
                    this.receiveDropRateField = value;
                    this.RaisePropertyChanged("ReceiveDropRate");
                }
                this.receiveDropRateFieldSpecified = (value != null);
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ReceiveDropRateSpecified {
            get {
                return this.receiveDropRateFieldSpecified;
            }
            set {
                if ((this.receiveDropRateFieldSpecified != value)) {
                    this.receiveDropRateFieldSpecified = value;
                    this.RaisePropertyChanged("ReceiveDropRateSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = true, Order = 3)]
        public System.Nullable<double> ReceiveRate {
            get {
                return this.receiveRateField;
            }
            set {
                if ((this.receiveRateField != value)) {
                    this.receiveRateField = value;
                    this.RaisePropertyChanged("ReceiveRate");
                }
                this.receiveRateFieldSpecified = (value != null);
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ReceiveRateSpecified {
            get {
                return this.receiveRateFieldSpecified;
            }
            set {
                if ((this.receiveRateFieldSpecified != value)) {
                    this.receiveRateFieldSpecified = value;
                    this.RaisePropertyChanged("ReceiveRateSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = true, Order = 4)]
        public System.Nullable<double> TransmitDropRate {
            get {
                return this.transmitDropRateField;
            }
            set {
                if ((this.transmitDropRateField != value)) {
                    this.transmitDropRateField = value;
                    this.RaisePropertyChanged("TransmitDropRate");
                }
                this.transmitDropRateFieldSpecified = (value != null);
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TransmitDropRateSpecified {
            get {
                return this.transmitDropRateFieldSpecified;
            }
            set {
                if ((this.transmitDropRateFieldSpecified != value)) {
                    this.transmitDropRateFieldSpecified = value;
                    this.RaisePropertyChanged("TransmitDropRateSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = true, Order = 5)]
        public System.Nullable<double> TransmitRate {
            get {
                return this.transmitRateField;
            }
            set {
                if ((this.transmitRateField != value)) {
                    this.transmitRateField = value;
                    this.RaisePropertyChanged("TransmitRate");
                }
                this.transmitRateFieldSpecified = (value != null);
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TransmitRateSpecified {
            get {
                return this.transmitRateFieldSpecified;
            }
            set {
                if ((this.transmitRateFieldSpecified != value)) {
                    this.transmitRateFieldSpecified = value;
                    this.RaisePropertyChanged("TransmitRateSpecified");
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
    public class VdsNetworkStatistics : NetworkStatistics {
        
        private guid vdsIdField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public guid VdsId {
            get {
                return this.vdsIdField;
            }
            set {
                if ((this.vdsIdField != value)) {
                    this.vdsIdField = value;
                    this.RaisePropertyChanged("VdsId");
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.ovirt.org")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class VmNetworkStatistics : NetworkStatistics {
        
        private nguid vmIdField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public nguid VmId {
            get {
                return this.vmIdField;
            }
            set {
                if ((this.vmIdField != value)) {
                    this.vmIdField = value;
                    this.RaisePropertyChanged("VmId");
                }
            }
        }
    }
}
