namespace VdcCommon.BusinessEntities {
    
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.ovirt.org")]
    public class SetAdGroupRoleParameters : AdGroupElementParametersBase {
        
        private bool _isRestoredField;
        
        public SetAdGroupRoleParameters() {
        }

        public SetAdGroupRoleParameters(ad_groups adGroup, bool isRestored) : 
                base(adGroup) {
            this._isRestored = isRestored;
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public bool _isRestored {
            get {
                return this._isRestoredField;
            }
            set {
                if ((this._isRestoredField.Equals(value) != true)) {
                    this._isRestoredField = value;
                    this.RaisePropertyChanged("_isRestored");
                }
            }
        }
    }
}
