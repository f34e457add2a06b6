namespace VdcCommon.BusinessEntities {
    using System;
    

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.belraro.org")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(GetExistingStorageDomainListParameters))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(GetDeviceListQueryParameters))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(VGQueryParametersBase))]
    public class VdsIdParametersBase : VdcQueryParametersBase {
        
        private guid vdsIdField;

        public VdsIdParametersBase() {
        }

        public VdsIdParametersBase(System.Guid vdsId) {
            this.VdsId = (guid)vdsId;
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=0, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public guid VdsId {
            get {
                return this.vdsIdField;
            }
            set {
                if (((nguid)this.vdsIdField != (nguid)value)) {
                    this.vdsIdField = value;
                    this.RaisePropertyChanged("VdsId");
                }
            }
        }
    }
}
