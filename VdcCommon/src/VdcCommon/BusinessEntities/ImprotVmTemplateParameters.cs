namespace VdcCommon.BusinessEntities
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    [GeneratedCode("svcutil", "3.0.4506.648"), Serializable, DesignerCategory("code"), XmlType(Namespace="http://service.engine.belraro.org")]
    public class ImprotVmTemplateParameters : MoveOrCopyParameters
    {
        private guid sourceDomainIdField;
        private guid destDomainIdField;
        private VmTemplate vmTemplateField;
        private DiskImage[] privateImagesField;
        private guid vdsGroupIdField;

        public ImprotVmTemplateParameters()
        {
        }

        public ImprotVmTemplateParameters(Guid storagePoolId, Guid sourceDomainId, Guid destDomainId, Guid vdsGroupId, VmTemplate template) : base(template.Id, destDomainId)
        {
            this.VmTemplate = template;
            this.DestDomainId = destDomainId;
            this.SourceDomainId = sourceDomainId;
            this.StorageDomainId = this.DestDomainId;
            this.StoragePoolId = storagePoolId;
            this.VdsGroupId = vdsGroupId;
        }

        [XmlElement(Order=0, Form=XmlSchemaForm.Unqualified)]
        public guid SourceDomainId
        {
            get
            {
                return this.sourceDomainIdField;
            }
            set
            {
                if (this.sourceDomainIdField != value)
                {
                    this.sourceDomainIdField = value;
                    this.RaisePropertyChanged("SourceDomainId");
                }
            }
        }

        [XmlElement(Order=1, Form=XmlSchemaForm.Unqualified)]
        public guid DestDomainId
        {
            get
            {
                return this.destDomainIdField;
            }
            set
            {
                if (this.destDomainIdField != value)
                {
                    this.destDomainIdField = value;
                    this.RaisePropertyChanged("DestDomainId");
                }
            }
        }

        [XmlElement(Order=2, Form=XmlSchemaForm.Unqualified)]
        public VmTemplate VmTemplate
        {
            get
            {
                return this.vmTemplateField;
            }
            set
            {
                if (!object.ReferenceEquals(this.vmTemplateField, value))
                {
                    this.vmTemplateField = value;
                    this.RaisePropertyChanged("VmTemplate");
                }
            }
        }

        [XmlElement("privateImages", Order=3, Form=XmlSchemaForm.Unqualified)]
        public DiskImage[] privateImages
        {
            get
            {
                if (this.privateImagesField == null)
                {
                    return new DiskImage[0];
                }
                return this.privateImagesField;
            }
            set
            {
                if (!object.ReferenceEquals(this.privateImagesField, value))
                {
                    this.privateImagesField = value;
                    this.RaisePropertyChanged("privateImages");
                }
            }
        }

        [XmlElement(Order=4, Form=XmlSchemaForm.Unqualified)]
        public guid VdsGroupId
        {
            get
            {
                return this.vdsGroupIdField;
            }
            set
            {
                if (this.vdsGroupIdField != value)
                {
                    this.vdsGroupIdField = value;
                    this.RaisePropertyChanged("VdsGroupId");
                }
            }
        }
    }
}
