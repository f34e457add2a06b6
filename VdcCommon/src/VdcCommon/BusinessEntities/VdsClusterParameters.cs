using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Xml.Serialization;

#pragma warning disable 108
#pragma warning disable 114

namespace VdcCommon.BusinessEntities {

    [GeneratedCode("svcutil", "3.0.4506.648")]
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://service.engine.ovirt.org")]
    public class VdsClusterParameters : VdsActionParameters
    {
        private guid VdsGroupIdField;

        private VdsNetworkInterface[] InterfacesField;

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 0)]
        public guid VdsGroupId {
            get {
                return this.VdsGroupIdField;
            }
            set {
                if ((nguid)this.VdsGroupIdField != (nguid)value) {
                    this.VdsGroupIdField = value;
                    this.RaisePropertyChanged("VdsGroupId");
                }
            }
        }

        [XmlElement("Interfaces", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 1)]
        public VdsNetworkInterface[] Interfaces {
            get {
                if ((this.InterfacesField == null)) {
                    return new VdsNetworkInterface[0];
                }
                return this.InterfacesField;
            }
            set {
                if ((object.ReferenceEquals(this.InterfacesField, value) != true)) {
                    this.InterfacesField = value;
                    this.RaisePropertyChanged("Interfaces");
                }
            }
        }
    }
}
