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
    public class GetAllIsoImagesListParameters : VdcQueryParametersBase
    {
        private guid StorageDomainIdField;

        private bool? ForceRefreshField;

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 0)]
        public guid StorageDomainId {
            get {
                return this.StorageDomainIdField;
            }
            set {
                if ((nguid)this.StorageDomainIdField != (nguid)value) {
                    this.StorageDomainIdField = value;
                    this.RaisePropertyChanged("StorageDomainId");
                }
            }
        }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = true, Order = 1)]
        public bool? ForceRefresh {
            get {
                return this.ForceRefreshField;
            }
            set {
                if ((this.ForceRefreshField.Equals(value) != true)) {
                    this.ForceRefreshField = value;
                    this.RaisePropertyChanged("ForceRefresh");
                }
            }
        }
    }
}
