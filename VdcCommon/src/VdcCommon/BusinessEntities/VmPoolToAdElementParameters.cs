namespace VdcCommon.BusinessEntities {
    
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DetachAdGroupFromTimeLeasedPoolParameters))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ADElementTimeLeasedVmPoolParametersBase))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AttachAdGroupTimeLeasedPoolCommandParameters))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.ovirt.org")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class VmPoolToAdElementParameters : AdElementParametersBase {
        
        private guid _vmPoolIdField;
        
        public VmPoolToAdElementParameters() {
        }

        public VmPoolToAdElementParameters(System.Guid adElementId, System.Guid vmPoolId) : 
                base(adElementId) {
            this._vmPoolId = (guid)vmPoolId;
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public guid _vmPoolId {
            get {
                return this._vmPoolIdField;
            }
            set {
                if ((((nguid)this._vmPoolIdField) != ((nguid)value))) {
                    this._vmPoolIdField = value;
                    this.RaisePropertyChanged("_vmPoolId");
                }
            }
        }
    }
}
