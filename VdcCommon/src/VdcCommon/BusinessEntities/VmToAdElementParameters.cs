namespace VdcCommon.BusinessEntities {
    
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(VmToUserParameters))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.ovirt.org")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class VmToAdElementParameters : AdElementParametersBase {
        
        private guid vmIdField;
        
        public VmToAdElementParameters() {
        }

        public VmToAdElementParameters(System.Guid adElementId, System.Guid vmId) : 
                base(adElementId) {
            this.VmId = (guid)vmId;
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public guid VmId {
            get {
                return this.vmIdField;
            }
            set {
                if ((((nguid)this.vmIdField) != ((nguid)value))) {
                    this.vmIdField = value;
                    this.RaisePropertyChanged("VmId");
                }
            }
        }
    }
}
