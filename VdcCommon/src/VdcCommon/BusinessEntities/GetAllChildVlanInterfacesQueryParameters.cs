namespace VdcCommon.BusinessEntities {
    using System;
    

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.belraro.org")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class GetAllChildVlanInterfacesQueryParameters : VdcQueryParametersBase {
        
        private guid vdsIdField;

        private VdcCommon.BusinessEntities.NetworkInterface interfaceField;

        public GetAllChildVlanInterfacesQueryParameters() {
        }

        public GetAllChildVlanInterfacesQueryParameters(System.Guid vdsId, VdcCommon.BusinessEntities.NetworkInterface iface) {
            this.VdsId = (guid)vdsId;
            this.Interface = iface;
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

        [System.Xml.Serialization.XmlElementAttribute(Order=1, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public VdcCommon.BusinessEntities.NetworkInterface Interface {
            get {
                return this.interfaceField;
            }
            set {
                if ((object.ReferenceEquals(this.interfaceField, value) != true)) {
                    this.interfaceField = value;
                    this.RaisePropertyChanged("Interface");
                }
            }
        }
    }
}
