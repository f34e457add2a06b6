namespace VdcCommon.BusinessEntities {
    
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SetAdGroupRoleParameters))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(VmPoolToAdGroupParameters))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(VmToAdGroupParameters))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.ovirt.org")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class AdGroupElementParametersBase : AdElementParametersBase {
        
        private ad_groups _adGroupField;
        
        public AdGroupElementParametersBase() {
        }

        public AdGroupElementParametersBase(ad_groups adGroup) : 
                base((System.Guid)adGroup.id) {
            this._adGroup = adGroup;
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public ad_groups _adGroup {
            get {
                return this._adGroupField;
            }
            set {
                if ((object.ReferenceEquals(this._adGroupField, value) != true)) {
                    this._adGroupField = value;
                    this.RaisePropertyChanged("_adGroup");
                }
            }
        }
    }
}
