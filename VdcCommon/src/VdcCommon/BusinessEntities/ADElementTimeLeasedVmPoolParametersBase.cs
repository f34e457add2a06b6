namespace VdcCommon.BusinessEntities {
    
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AttachAdGroupTimeLeasedPoolCommandParameters))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.ovirt.org")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ADElementTimeLeasedVmPoolParametersBase : VmPoolToAdElementParameters {
        
        private time_lease_vm_pool_map _mapField;
        
        public ADElementTimeLeasedVmPoolParametersBase() {
        }

        public ADElementTimeLeasedVmPoolParametersBase(time_lease_vm_pool_map map) : 
                base((System.Guid)map.id, (System.Guid)map.vm_pool_id) {
            this._map = map;
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public time_lease_vm_pool_map _map {
            get {
                return this._mapField;
            }
            set {
                if ((object.ReferenceEquals(this._mapField, value) != true)) {
                    this._mapField = value;
                    this.RaisePropertyChanged("_map");
                }
            }
        }
    }
}
