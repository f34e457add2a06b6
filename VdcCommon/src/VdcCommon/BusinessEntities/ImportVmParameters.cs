namespace VdcCommon.BusinessEntities
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    [GeneratedCode("svcutil", "3.0.4506.648"), Serializable, DesignerCategory("code"), XmlType(Namespace="http://service.engine.belraro.org")]
    public class ImportVmParameters : MoveVmParameters
    {
        private VM _vmField;
        private guid _sourceDomainIdField;
        private guid _destDomainIdField;
        private DiskImage[] _imagesField;
        private guid _vdsGroupIdField;

        public ImportVmParameters()
        {
        }

        public ImportVmParameters(VM vm, Guid sourceStorageDomainId, Guid destStorageDomainId, Guid storagePoolId, Guid vdsGroupId) : base(vm.vm_guid, destStorageDomainId)
        {
            this._vm = vm;
            this._sourceDomainId = sourceStorageDomainId;
            this._destDomainId = destStorageDomainId;
            this.StorageDomainId = destStorageDomainId;
            this.StoragePoolId = storagePoolId;
            this._vdsGroupId = vdsGroupId;
        }

        [XmlElement(Order=0, Form=XmlSchemaForm.Unqualified)]
        public VM _vm
        {
            get
            {
                return this._vmField;
            }
            set
            {
                if (this._vmField != value)
                {
                    this._vmField = value;
                    this.RaisePropertyChanged("_vm");
                }
            }
        }

        [XmlElement(Order=1, Form=XmlSchemaForm.Unqualified)]
        public guid _sourceDomainId
        {
            get
            {
                return this._sourceDomainIdField;
            }
            set
            {
                if (this._sourceDomainIdField != value)
                {
                    this._sourceDomainIdField = value;
                    this.RaisePropertyChanged("_sourceDomainId");
                }
            }
        }

        [XmlElement(Order=2, Form=XmlSchemaForm.Unqualified)]
        public guid _destDomainId
        {
            get
            {
                return this._destDomainIdField;
            }
            set
            {
                if (this._destDomainIdField != value)
                {
                    this._destDomainIdField = value;
                    this.RaisePropertyChanged("_destDomainId");
                }
            }
        }

        [XmlElement("_images", Order=3, Form=XmlSchemaForm.Unqualified)]
        public DiskImage[] _images
        {
            get
            {
                if (this._imagesField == null)
                {
                    return new DiskImage[0];
                }
                return this._imagesField;
            }
            set
            {
                if (!object.ReferenceEquals(this._imagesField, value))
                {
                    this._imagesField = value;
                    this.RaisePropertyChanged("_images");
                }
            }
        }

        [XmlElement(Order=4, Form=XmlSchemaForm.Unqualified)]
        public guid _vdsGroupId
        {
            get
            {
                return this._vdsGroupIdField;
            }
            set
            {
                if (this._vdsGroupIdField != value)
                {
                    this._vdsGroupIdField = value;
                    this.RaisePropertyChanged("_vdsGroupId");
                }
            }
        }
    }
}
