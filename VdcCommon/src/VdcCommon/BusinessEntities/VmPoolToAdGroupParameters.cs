namespace VdcCommon.BusinessEntities {
    
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.ovirt.org")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class VmPoolToAdGroupParameters : AdGroupElementParametersBase {
        
        private guid vmPoolIdField;
        
        private bool isInternalField;
        
        public VmPoolToAdGroupParameters() {
        }

        public VmPoolToAdGroupParameters(System.Guid vmPoolId, ad_groups group, bool isInternal) : 
                base(group) {
            this.VmPoolId = (guid)vmPoolId;
            this.IsInternal = isInternal;
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public guid VmPoolId {
            get {
                return this.vmPoolIdField;
            }
            set {
                if ((((nguid)this.vmPoolIdField) != ((nguid)value))) {
                    this.vmPoolIdField = value;
                    this.RaisePropertyChanged("VmPoolId");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public bool IsInternal {
            get {
                return this.isInternalField;
            }
            set {
                if ((this.isInternalField.Equals(value) != true)) {
                    this.isInternalField = value;
                    this.RaisePropertyChanged("IsInternal");
                }
            }
        }
    }
}
