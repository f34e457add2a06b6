namespace VdcCommon.BusinessEntities
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    [GeneratedCode("svcutil", "3.0.4506.648"), Serializable, DesignerCategory("code"), XmlType(Namespace="http://service.engine.belraro.org")]
    public class UpdateVmDiskParameters : AddDiskToVmParameters
    {
        private guid imageIdField;

        public UpdateVmDiskParameters()
        {
        }

        public UpdateVmDiskParameters(Guid vmId, Guid imageId, DiskImageBase diskInfo) : base(vmId, diskInfo)
        {
            this.ImageId = imageId;
        }

        [XmlElement(Order=0, Form=XmlSchemaForm.Unqualified)]
        public guid ImageId
        {
            get
            {
                return this.imageIdField;
            }
            set
            {
                if (this.imageIdField != value)
                {
                    this.imageIdField = value;
                    this.RaisePropertyChanged("ImageId");
                }
            }
        }
    }
}
