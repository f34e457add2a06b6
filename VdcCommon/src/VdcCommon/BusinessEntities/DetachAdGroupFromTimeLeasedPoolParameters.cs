namespace VdcCommon.BusinessEntities {
    
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.ovirt.org")]
    public class DetachAdGroupFromTimeLeasedPoolParameters : VmPoolToAdElementParameters {
        
        private bool _isInternalField;
        
        public DetachAdGroupFromTimeLeasedPoolParameters() {
        }

        public DetachAdGroupFromTimeLeasedPoolParameters(System.Guid adElementId, System.Guid vmPoolId, bool isInternal) : 
                base(adElementId, vmPoolId) {
            this._isInternal = isInternal;
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public bool _isInternal {
            get {
                return this._isInternalField;
            }
            set {
                if ((this._isInternalField.Equals(value) != true)) {
                    this._isInternalField = value;
                    this.RaisePropertyChanged("_isInternal");
                }
            }
        }
    }
}
