namespace VdcCommon.BusinessEntities {
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.ovirt.org")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class AttachAdGroupTimeLeasedPoolCommandParameters : ADElementTimeLeasedVmPoolParametersBase {
        
        private ad_groups _adGroupField;
        
        public AttachAdGroupTimeLeasedPoolCommandParameters() {
        }

        public AttachAdGroupTimeLeasedPoolCommandParameters(ad_groups group, time_lease_vm_pool_map map) : 
                base(map) {
            this._adGroup = group;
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
