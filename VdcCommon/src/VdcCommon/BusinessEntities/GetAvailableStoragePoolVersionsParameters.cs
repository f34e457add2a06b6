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
    public class GetAvailableStoragePoolVersionsParameters : VdcQueryParametersBase
    {
        private nguid StoragePoolIdField;

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 0)]
        public nguid StoragePoolId {
            get {
                return this.StoragePoolIdField;
            }
            set {
                if (this.StoragePoolIdField != value) {
                    this.StoragePoolIdField = value;
                    this.RaisePropertyChanged("StoragePoolId");
                }
            }
        }
    }
}
