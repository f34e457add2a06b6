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
    public class GetAvailableClusterVersionsParameters : VdcQueryParametersBase
    {
        private guid VdsGroupIdField;

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = true, Order = 0)]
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
    }
}
