namespace VdcCommon.BusinessEntities {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.belraro.org")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class VdsStatistics : object, System.ComponentModel.INotifyPropertyChanged {
        
        private guid idField;
        
        private System.Nullable<double> cpu_idleField;
        
        private bool cpu_idleFieldSpecified;
        
        private System.Nullable<double> cpu_loadField;
        
        private bool cpu_loadFieldSpecified;
        
        private System.Nullable<double> cpu_sysField;
        
        private bool cpu_sysFieldSpecified;
        
        private System.Nullable<double> cpu_userField;
        
        private bool cpu_userFieldSpecified;
        
        private int ksm_cpu_percentField;
        
        private bool ksm_cpu_percentFieldSpecified;
        
        private long ksm_pagesField;
        
        private bool ksm_pagesFieldSpecified;
        
        private System.Nullable<bool> ksm_stateField;
        
        private bool ksm_stateFieldSpecified;
        
        private System.Nullable<long> mem_availableField;
        
        private bool mem_availableFieldSpecified;
        
        private System.Nullable<long> mem_sharedField;
        
        private bool mem_sharedFieldSpecified;
        
        private long swap_freeField;
        
        private bool swap_freeFieldSpecified;
        
        private long swap_totalField;
        
        private bool swap_totalFieldSpecified;
        
        private System.Nullable<int> usage_cpu_percentField;
        
        private bool usage_cpu_percentFieldSpecified;
        
        private System.Nullable<int> usage_mem_percentField;
        
        private bool usage_mem_percentFieldSpecified;
        
        private System.Nullable<int> usage_network_percentField;
        
        private bool usage_network_percentFieldSpecified;
        
        private System.ComponentModel.PropertyChangedEventHandler propertyChangedField;
        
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
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=1)]
        public System.Nullable<double> cpu_idle {
            get {
                return this.cpu_idleField;
            }
            set {
                if ((this.cpu_idleField != value)) {
                    this.cpu_idleField = value;
                    this.RaisePropertyChanged("cpu_idle");
                }
                this.cpu_idleFieldSpecified = value.HasValue;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool cpu_idleSpecified {
            get {
                return this.cpu_idleFieldSpecified;
            }
            set {
                if ((this.cpu_idleFieldSpecified != value)) {
                    this.cpu_idleFieldSpecified = value;
                    this.RaisePropertyChanged("cpu_idleSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=2)]
        public System.Nullable<double> cpu_load {
            get {
                return this.cpu_loadField;
            }
            set {
                if ((this.cpu_loadField != value)) {
                    this.cpu_loadField = value;
                    this.RaisePropertyChanged("cpu_load");
                }
                this.cpu_loadFieldSpecified = value.HasValue;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool cpu_loadSpecified {
            get {
                return this.cpu_loadFieldSpecified;
            }
            set {
                if ((this.cpu_loadFieldSpecified != value)) {
                    this.cpu_loadFieldSpecified = value;
                    this.RaisePropertyChanged("cpu_loadSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=3)]
        public System.Nullable<double> cpu_sys {
            get {
                return this.cpu_sysField;
            }
            set {
                if ((this.cpu_sysField != value)) {
                    this.cpu_sysField = value;
                    this.RaisePropertyChanged("cpu_sys");
                }
                this.cpu_sysFieldSpecified = value.HasValue;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool cpu_sysSpecified {
            get {
                return this.cpu_sysFieldSpecified;
            }
            set {
                if ((this.cpu_sysFieldSpecified != value)) {
                    this.cpu_sysFieldSpecified = value;
                    this.RaisePropertyChanged("cpu_sysSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=4)]
        public System.Nullable<double> cpu_user {
            get {
                return this.cpu_userField;
            }
            set {
                if ((this.cpu_userField != value)) {
                    this.cpu_userField = value;
                    this.RaisePropertyChanged("cpu_user");
                }
                this.cpu_userFieldSpecified = value.HasValue;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool cpu_userSpecified {
            get {
                return this.cpu_userFieldSpecified;
            }
            set {
                if ((this.cpu_userFieldSpecified != value)) {
                    this.cpu_userFieldSpecified = value;
                    this.RaisePropertyChanged("cpu_userSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=5)]
        public int ksm_cpu_percent {
            get {
                return this.ksm_cpu_percentField;
            }
            set {
                if ((this.ksm_cpu_percentField != value)) {
                    this.ksm_cpu_percentField = value;
                    this.RaisePropertyChanged("ksm_cpu_percent");
                }
                this.ksm_cpu_percentFieldSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ksm_cpu_percentSpecified {
            get {
                return this.ksm_cpu_percentFieldSpecified;
            }
            set {
                if ((this.ksm_cpu_percentFieldSpecified != value)) {
                    this.ksm_cpu_percentFieldSpecified = value;
                    this.RaisePropertyChanged("ksm_cpu_percentSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=6)]
        public long ksm_pages {
            get {
                return this.ksm_pagesField;
            }
            set {
                if ((this.ksm_pagesField != value)) {
                    this.ksm_pagesField = value;
                    this.RaisePropertyChanged("ksm_pages");
                }
                this.ksm_pagesFieldSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ksm_pagesSpecified {
            get {
                return this.ksm_pagesFieldSpecified;
            }
            set {
                if ((this.ksm_pagesFieldSpecified != value)) {
                    this.ksm_pagesFieldSpecified = value;
                    this.RaisePropertyChanged("ksm_pagesSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=7)]
        public System.Nullable<bool> ksm_state {
            get {
                return this.ksm_stateField;
            }
            set {
                if ((System.Nullable.Equals(this.ksm_stateField, value) != true)) {
                    this.ksm_stateField = value;
                    this.RaisePropertyChanged("ksm_state");
                }
                this.ksm_stateFieldSpecified = value.HasValue;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ksm_stateSpecified {
            get {
                return this.ksm_stateFieldSpecified;
            }
            set {
                if ((this.ksm_stateFieldSpecified != value)) {
                    this.ksm_stateFieldSpecified = value;
                    this.RaisePropertyChanged("ksm_stateSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=8)]
        public System.Nullable<long> mem_available {
            get {
                return this.mem_availableField;
            }
            set {
                if ((System.Nullable.Equals(this.mem_availableField, value) != true)) {
                    this.mem_availableField = value;
                    this.RaisePropertyChanged("mem_available");
                }
                this.mem_availableFieldSpecified = value.HasValue;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mem_availableSpecified {
            get {
                return this.mem_availableFieldSpecified;
            }
            set {
                if ((this.mem_availableFieldSpecified != value)) {
                    this.mem_availableFieldSpecified = value;
                    this.RaisePropertyChanged("mem_availableSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=9)]
        public System.Nullable<long> mem_shared {
            get {
                return this.mem_sharedField;
            }
            set {
                if ((System.Nullable.Equals(this.mem_sharedField, value) != true)) {
                    this.mem_sharedField = value;
                    this.RaisePropertyChanged("mem_shared");
                }
                this.mem_sharedFieldSpecified = value.HasValue;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mem_sharedSpecified {
            get {
                return this.mem_sharedFieldSpecified;
            }
            set {
                if ((this.mem_sharedFieldSpecified != value)) {
                    this.mem_sharedFieldSpecified = value;
                    this.RaisePropertyChanged("mem_sharedSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=10)]
        public long swap_free {
            get {
                return this.swap_freeField;
            }
            set {
                if ((this.swap_freeField != value)) {
                    this.swap_freeField = value;
                    this.RaisePropertyChanged("swap_free");
                }
                this.swap_freeFieldSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool swap_freeSpecified {
            get {
                return this.swap_freeFieldSpecified;
            }
            set {
                if ((this.swap_freeFieldSpecified != value)) {
                    this.swap_freeFieldSpecified = value;
                    this.RaisePropertyChanged("swap_freeSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=11)]
        public long swap_total {
            get {
                return this.swap_totalField;
            }
            set {
                if ((this.swap_totalField != value)) {
                    this.swap_totalField = value;
                    this.RaisePropertyChanged("swap_total");
                }
                this.swap_totalFieldSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool swap_totalSpecified {
            get {
                return this.swap_totalFieldSpecified;
            }
            set {
                if ((this.swap_totalFieldSpecified != value)) {
                    this.swap_totalFieldSpecified = value;
                    this.RaisePropertyChanged("swap_totalSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=12)]
        public System.Nullable<int> usage_cpu_percent {
            get {
                return this.usage_cpu_percentField;
            }
            set {
                if ((System.Nullable.Equals(this.usage_cpu_percentField, value) != true)) {
                    this.usage_cpu_percentField = value;
                    this.RaisePropertyChanged("usage_cpu_percent");
                }
                this.usage_cpu_percentFieldSpecified = value.HasValue;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool usage_cpu_percentSpecified {
            get {
                return this.usage_cpu_percentFieldSpecified;
            }
            set {
                if ((this.usage_cpu_percentFieldSpecified != value)) {
                    this.usage_cpu_percentFieldSpecified = value;
                    this.RaisePropertyChanged("usage_cpu_percentSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=13)]
        public System.Nullable<int> usage_mem_percent {
            get {
                return this.usage_mem_percentField;
            }
            set {
                if ((System.Nullable.Equals(this.usage_mem_percentField, value) != true)) {
                    this.usage_mem_percentField = value;
                    this.RaisePropertyChanged("usage_mem_percent");
                }
                this.usage_mem_percentFieldSpecified = value.HasValue;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool usage_mem_percentSpecified {
            get {
                return this.usage_mem_percentFieldSpecified;
            }
            set {
                if ((this.usage_mem_percentFieldSpecified != value)) {
                    this.usage_mem_percentFieldSpecified = value;
                    this.RaisePropertyChanged("usage_mem_percentSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=14)]
        public System.Nullable<int> usage_network_percent {
            get {
                return this.usage_network_percentField;
            }
            set {
                if ((System.Nullable.Equals(this.usage_network_percentField, value) != true)) {
                    this.usage_network_percentField = value;
                    this.RaisePropertyChanged("usage_network_percent");
                }
                this.usage_network_percentFieldSpecified = value.HasValue;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool usage_network_percentSpecified {
            get {
                return this.usage_network_percentFieldSpecified;
            }
            set {
                if ((this.usage_network_percentFieldSpecified != value)) {
                    this.usage_network_percentFieldSpecified = value;
                    this.RaisePropertyChanged("usage_network_percentSpecified");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
            add {
                System.ComponentModel.PropertyChangedEventHandler h = this.propertyChangedField;
                System.ComponentModel.PropertyChangedEventHandler h2 = null;
                do {
                    h2 = h;
                    System.ComponentModel.PropertyChangedEventHandler h3 = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Combine(h2, value)));
                    h = System.Threading.Interlocked.CompareExchange(ref this.propertyChangedField, h3, h2);
                } 
                while (((object)h != (object)h2));
            }
            remove {
                System.ComponentModel.PropertyChangedEventHandler h = this.propertyChangedField;
                System.ComponentModel.PropertyChangedEventHandler h2 = null;
                do {
                    h2 = h;
                    System.ComponentModel.PropertyChangedEventHandler h3 = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Remove(h2, value)));
                    h = System.Threading.Interlocked.CompareExchange(ref this.propertyChangedField, h3, h2);
                } 
                while (((object)h != (object)h2));
            }
        }
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.propertyChangedField;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
