namespace VdcCommon.BusinessEntities {
    
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(VmPoolToAdGroupParameters))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(VmPoolToAdElementParameters))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ADElementTimeLeasedVmPoolParametersBase))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AttachAdGroupTimeLeasedPoolCommandParameters))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DetachAdGroupFromTimeLeasedPoolParameters))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(VmToAdElementParameters))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(VmToUserParameters))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AdGroupElementParametersBase))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SetAdGroupRoleParameters))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(VmToAdGroupParameters))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.ovirt.org")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class AdElementParametersBase : VdcActionParametersBase {
        
        private guid _adElementIdField;
        
        public AdElementParametersBase() {
        }

        public AdElementParametersBase(System.Guid adElementId) {
            this._adElementId = (guid)adElementId;
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public guid _adElementId {
            get {
                return this._adElementIdField;
            }
            set {
                if ((((nguid)this._adElementIdField) != ((nguid)value))) {
                    this._adElementIdField = value;
                    this.RaisePropertyChanged("_adElementId");
                }
            }
        }
    }
}
