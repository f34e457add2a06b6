namespace VdcCommon.BusinessEntities {
    using System;
    

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.belraro.org")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AttachNetworkToVdsGroupParameter))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(VdsGroupOperationParameters))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DisplayNetworkToVdsGroupParameters))]
    public class VdsGroupParametersBase : VdcActionParametersBase {
        
        private guid _vdsGroupIdField;

        public VdsGroupParametersBase(System.Guid vdsGroupId) {
            this._vdsGroupId = (guid)vdsGroupId;
        }

        public VdsGroupParametersBase() {
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=0, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public guid _vdsGroupId {
            get {
                return this._vdsGroupIdField;
            }
            set {
                if (((nguid)this._vdsGroupIdField != (nguid)value)) {
                    this._vdsGroupIdField = value;
                    this.RaisePropertyChanged("_vdsGroupId");
                }
            }
        }
    }
}
