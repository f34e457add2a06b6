namespace VdcCommon.BusinessEntities {
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.ovirt.org")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(GetAvailableClustersByServerCpuParameters))]
    public partial class GetAllServerCpuListParameters : VdcQueryParametersBase {
        
        private version versionField;
        
        public GetAllServerCpuListParameters() {
        }
        
        public GetAllServerCpuListParameters(System.Version version) {
            this.Version = ((VdcCommon.BusinessEntities.version)(version));
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public version Version {
            get {
                return this.versionField;
            }
            set {
                if ((object.ReferenceEquals(this.versionField, value) != true)) {
                    this.versionField = value;
                    this.RaisePropertyChanged("Version");
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.ovirt.org")]
    public partial class GetAvailableClustersByServerCpuParameters : GetAllServerCpuListParameters {
        
        private string cpuNameField;
        
        public GetAvailableClustersByServerCpuParameters() {
        }
        
        public GetAvailableClustersByServerCpuParameters(string cpuName, System.Version version) : 
                base(version) {
            this.CpuName = cpuName;
        }
        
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
    }
}
