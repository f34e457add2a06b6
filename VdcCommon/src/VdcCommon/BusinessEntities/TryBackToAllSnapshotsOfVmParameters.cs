using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace VdcCommon.BusinessEntities
{
    [Serializable]
    [XmlInclude(typeof(RestoreAllSnapshotsParameters))]
    [GeneratedCode("svcutil", "3.0.4506.648")]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://service.engine.ovirt.org")]
    public class TryBackToAllSnapshotsOfVmParameters : VmOperationParameterBase
    {
        private guid _dstSnapshotIdField;

        #region Constructors

        public TryBackToAllSnapshotsOfVmParameters() { }

        public TryBackToAllSnapshotsOfVmParameters(Guid vmId, Guid dstSnapshotId)
            : base(vmId)
        {
            _dstSnapshotId = dstSnapshotId;
        }

        #endregion

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 0)]
        public guid _dstSnapshotId
        {
            get { return _dstSnapshotIdField; }
            set
            {
                if ((nguid)_dstSnapshotIdField != (nguid)value)
                {
                    _dstSnapshotIdField = value;
                    RaisePropertyChanged("_dstSnapshotId");
                }
            }
        }
    }
}
