namespace VdcCommon.BusinessEntities
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    [GeneratedCode("svcutil", "3.0.4506.648"), Serializable, DesignerCategory("code"), XmlType(Namespace="http://service.engine.belraro.org"), XmlInclude(typeof(AddVmAndAttachToPoolParameters)), XmlInclude(typeof(AddVmAndAttachToUserParameters)), XmlInclude(typeof(AddVmFromScratchParameters)), XmlInclude(typeof(AddVmFromTemplateParameters)), XmlInclude(typeof(AddVMFromImportCandidateParameters))]
    public class VmManagementParametersBase : VmOperationParameterBase
    {
        private VM _vmField;
        private bool dontCheckTemplateImagesField;
        private guid storageDomainIdField;
        private bool makeCreatorExplicitOwnerField;

        public VmManagementParametersBase()
        {
        }

        public VmManagementParametersBase(VM vm) : base(vm.vm_guid)
        {
            this._vm = vm;
        }

        [XmlElement(Order=0, Form=XmlSchemaForm.Unqualified)]
        public bool MakeCreatorExplicitOwner
        {
            get
            {
                return this.makeCreatorExplicitOwnerField;
            }
            set
            {
                if (this.makeCreatorExplicitOwnerField != value)
                {
                    this.makeCreatorExplicitOwnerField = value;
                    this.RaisePropertyChanged("MakeCreatorExplicitOwner");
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
        public bool DontCheckTemplateImages
        {
            get
            {
                return this.dontCheckTemplateImagesField;
            }
            set
            {
                if (this.dontCheckTemplateImagesField != value)
                {
                    this.dontCheckTemplateImagesField = value;
                    this.RaisePropertyChanged("DontCheckTemplateImages");
                }
            }
        }

        [XmlElement(Order=3, Form=XmlSchemaForm.Unqualified)]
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
    }
}
