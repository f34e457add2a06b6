namespace VdcCommon.BusinessEntities
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    [GeneratedCode("svcutil", "3.0.4506.648"), Serializable, DesignerCategory("code"), XmlType(Namespace="http://service.engine.belraro.org"), XmlInclude(typeof(UpdateVmDiskParameters))]
    public class AddDiskToVmParameters : VmOperationParameterBase
    {
        private DiskImageBase diskInfoField;
        private guid privateVmSnapshotIdField;
        private guid storageDomainIdField;

        public AddDiskToVmParameters()
        {
        }

        public AddDiskToVmParameters(Guid vmId, DiskImageBase diskInfo) : base(vmId)
        {
            this.DiskInfo = diskInfo;
        }

        [XmlElement(Order=0, Form=XmlSchemaForm.Unqualified)]
        public DiskImageBase DiskInfo
        {
            get
            {
                return this.diskInfoField;
            }
            set
            {
                if (!object.ReferenceEquals(this.diskInfoField, value))
                {
                    this.diskInfoField = value;
                    this.RaisePropertyChanged("DiskInfo");
                }
            }
        }

        [XmlElement(Order=1, Form=XmlSchemaForm.Unqualified)]
        public guid StorageDomainId
        {
            get
            {
                return this.storageDomainIdField;
            }
            set
            {
                if (this.storageDomainIdField != value)
                {
                    this.storageDomainIdField = value;
                    this.RaisePropertyChanged("StorageDomainId");
                }
            }
        }

        [XmlElement(Order=2, Form=XmlSchemaForm.Unqualified)]
        public guid privateVmSnapshotId
        {
            get
            {
                return this.privateVmSnapshotIdField;
            }
            set
            {
                if (this.privateVmSnapshotIdField != value)
                {
                    this.privateVmSnapshotIdField = value;
                    this.RaisePropertyChanged("privateVmSnapshotId");
                }
            }
        }
    }
}
