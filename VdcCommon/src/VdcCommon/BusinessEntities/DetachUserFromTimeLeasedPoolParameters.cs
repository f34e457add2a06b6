using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace VdcCommon.BusinessEntities
{
    [Serializable]
    [XmlType(Namespace = "http://service.engine.ovirt.org")]
    [DesignerCategory("code")]
    [GeneratedCode("svcutil", "3.0.4506.648")]
    public class DetachUserFromTimeLeasedPoolParameters : VmPoolSimpleUserParameters
    {
        private bool _isInternalField;

        public DetachUserFromTimeLeasedPoolParameters()
        {
        }

        public DetachUserFromTimeLeasedPoolParameters(Guid vmPoolId, Guid userId, bool isInternal) :
            base(vmPoolId, userId)
        {
            _isInternal = isInternal;
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 0)]
        public bool _isInternal
        {
            get
            {
                return _isInternalField;
            }
            set
            {
                if (_isInternalField != value)
                {
                    _isInternalField = value;
                    RaisePropertyChanged("_isInternal");
                }
            }
        }
    }
}
