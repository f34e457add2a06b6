using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace VdcCommon.BusinessEntities
{
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://service.engine.ovirt.org")]
    [GeneratedCode("svcutil", "3.0.4506.648")]
    public class StopVmParameters : VmOperationParameterBase
    {
        private StopVmTypeEnum _stopVmTypeField;
        private bool _stopVmTypeFieldSpecified;

        public StopVmParameters()
        {
        }

        public StopVmParameters(Guid vmID, StopVmTypeEnum stopVmType)
            : base(vmID)
        {
            this._stopVmType = stopVmType;
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 0)]
        public StopVmTypeEnum _stopVmType
        {
            get { return _stopVmTypeField; }
            set
            {
                if (_stopVmTypeField != value)
                {
                    _stopVmTypeField = value;
                    RaisePropertyChanged("_stopVmType");
                }
                _stopVmTypeFieldSpecified = true;
            }
        }

        [XmlIgnore]
        public bool _stopVmTypeSpecified
        {
            get { return _stopVmTypeFieldSpecified; }
            set
            {
                if (_stopVmTypeFieldSpecified != value)
                {
                    _stopVmTypeFieldSpecified = value;
                    RaisePropertyChanged("_stopVmTypeSpecified");
                }
            }
        }
    }
}
