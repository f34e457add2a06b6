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
    public class VdsShutdownParameters : VdsActionParameters
    {
        private bool RebootField;

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 0)]
        public bool Reboot {
            get {
                return this.RebootField;
            }
            set {
                if ((this.RebootField.Equals(value) != true)) {
                    this.RebootField = value;
                    this.RaisePropertyChanged("Reboot");
                }
            }
        }
    }
}
