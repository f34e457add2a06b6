namespace VdcCommon.BusinessEntities {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.ovirt.org")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ServerCpu : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string cpuNameField;
        
        private int levelField;
        
        private string[] flagsField;
        
        private string vdsVerbDataField;
        
        private System.ComponentModel.PropertyChangedEventHandler propertyChanged;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public string CpuName {
            get {
                return this.cpuNameField;
            }
            set {
                if ((this.cpuNameField != value)) {
                    this.cpuNameField = value;
                    this.RaisePropertyChanged("CpuName");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public int Level {
            get {
                return this.levelField;
            }
            set {
                if ((this.levelField != value)) {
                    this.levelField = value;
                    this.RaisePropertyChanged("Level");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Flags", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
        public string[] Flags {
            get {
                if ((this.flagsField == null)) {
                    return new string[0];
                }
                else {
                    return this.flagsField;
                }
            }
            set {
                if ((object.ReferenceEquals(this.flagsField, value) != true)) {
                    this.flagsField = value;
                    this.RaisePropertyChanged("Flags");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=3)]
        public string VdsVerbData {
            get {
                return this.vdsVerbDataField;
            }
            set {
                if ((this.vdsVerbDataField != value)) {
                    this.vdsVerbDataField = value;
                    this.RaisePropertyChanged("VdsVerbData");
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
