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
    public class MaintananceVdsParameters : VdsActionParameters
    {
        private bool _isInternalField;

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 0)]
        public bool _isInternal {
            get {
                return this._isInternalField;
            }
            set {
                if ((this._isInternalField.Equals(value) != true)) {
                    this._isInternalField = value;
                    this.RaisePropertyChanged("_isInternal");
                }
            }
        }
    }
}
