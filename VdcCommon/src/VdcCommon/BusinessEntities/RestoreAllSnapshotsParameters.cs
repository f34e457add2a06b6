using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace VdcCommon.BusinessEntities
{
    [Serializable]
    [DesignerCategory("code")]
    [GeneratedCode("svcutil", "3.0.4506.648")]
    [XmlType(Namespace = "http://service.engine.ovirt.org")]
    public class RestoreAllSnapshotsParameters : TryBackToAllSnapshotsOfVmParameters
    {
        private DiskImage[] imagesListField;

        #region Constructors

        public RestoreAllSnapshotsParameters() { }

        public RestoreAllSnapshotsParameters(Guid vmId, Guid dstSnapshotId) : base(vmId, dstSnapshotId) {}

        #endregion

        [XmlElement("ImagesList", Form = XmlSchemaForm.Unqualified, Order = 0)]
        public DiskImage[] ImagesList
        {
            get
            {
                if (imagesListField == null)
                {
                    return new DiskImage[0];
                }
                return imagesListField;
            }
            set
            {
                if (imagesListField != value)
                {
                    imagesListField = value;
                    RaisePropertyChanged("ImagesList");
                }
            }
        }
    }
}
