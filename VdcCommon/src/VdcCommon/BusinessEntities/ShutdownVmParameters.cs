using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace VdcCommon.BusinessEntities
{
    [Serializable]
    [GeneratedCode("svcutil", "3.0.4506.648")]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://service.engine.ovirt.org")]
    public class ShutdownVmParameters : VmOperationParameterBase
    {
        private bool _waitBeforeShutdownField;

        public ShutdownVmParameters()
        {
            this._waitBeforeShutdown = true;
        }

        public ShutdownVmParameters(Guid vmID, bool waitBeforeShutdown)
            : base(vmID)
        {
            this._waitBeforeShutdown = waitBeforeShutdown;
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 0)]
        public bool _waitBeforeShutdown
        {
            get { return _waitBeforeShutdownField; }
            set
            {
                if (_waitBeforeShutdownField != value)
                {
                    _waitBeforeShutdownField = value;
                    RaisePropertyChanged("_waitBeforeShutdown");
                }
            }
        }
    }
}
