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
    public class GetStorageDomainsByConnectionParameters : VdcQueryParametersBase
    {
        private guid StoragePoolIdField;

        private string ConnectionField;

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 0)]
        public guid StoragePoolId {
            get {
                return this.StoragePoolIdField;
            }
            set {
                if ((nguid)this.StoragePoolIdField != (nguid)value) {
                    this.StoragePoolIdField = value;
                    this.RaisePropertyChanged("StoragePoolId");
                }
            }
        }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 1)]
        public string Connection {
            get {
                return this.ConnectionField;
            }
            set {
                if (this.ConnectionField != value) {
                    this.ConnectionField = value;
                    this.RaisePropertyChanged("Connection");
                }
            }
        }
    }
}
