using System;
using System.Xml.Serialization;

namespace VdcCommon.BusinessEntities
{
    [XmlInclude(typeof(MoveOrCopyParameters))]
    [XmlInclude(typeof(MoveOrCopyImageGroupParameters))]
    [XmlInclude(typeof(MoveVmParameters))]
    [XmlInclude(typeof(ImportVmParameters))]
    [XmlInclude(typeof(StorageDomainManagementParameter))]
    [XmlInclude(typeof(AddSANStorageDomainParameters))]
    [XmlInclude(typeof(StorageDomainPoolParametersBase))]
    [XmlInclude(typeof(ReconstructMasterParameters))]
    [XmlInclude(typeof(RecoveryStoragePoolParameters))]
    [XmlInclude(typeof(DetachStorageDomainFromPoolParameters))]
    [XmlInclude(typeof(ExtendSANStorageDomainParameters))]
    [XmlInclude(typeof(CreateSnapshotFromTemplateParameters))]
    [XmlInclude(typeof(RemoveStorageDomainParameters))]
    [XmlInclude(typeof(AddImageFromScratchParameters))]
    [XmlInclude(typeof(AddImageFromImportParameters))]
    [XmlInclude(typeof(CreateImageTemplateParameters))]
    [XmlInclude(typeof(ImagesContainterParametersBase))]
    [XmlInclude(typeof(MoveMultipleImageGroupsParameters))]
    [XmlInclude(typeof(CreateCloneOfTemplateParameters))]
    [XmlInclude(typeof(RemoveImageParameters))]
    [XmlInclude(typeof(ImprotVmTemplateParameters))]
    [XmlInclude(typeof(ImagesActionsParametersBase))]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.belraro.org")]
    public class StorageDomainParametersBase : StoragePoolParametersBase {

        private guid storageDomainIdField;

        private bool isInternalField;

        public StorageDomainParametersBase()
            : base() {
        }

        public StorageDomainParametersBase(Guid storageDomainId)
                : base(System.Guid.Empty) {
            this.StorageDomainId = (guid)storageDomainId;
        }

        [XmlElement(Order=0, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public guid StorageDomainId {
            get {
                return ((guid )(this.storageDomainIdField));
            }
            set {
                if (((nguid)this.storageDomainIdField != (nguid)value)) {
                    this.storageDomainIdField = value;
                    this.RaisePropertyChanged("StorageDomainId");
                }
            }
        }

        [XmlElement(Order=1, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool IsInternal {
            get {
                return this.isInternalField;
            }
            set {
                if ((this.isInternalField.Equals(value) != true)) {
                    this.isInternalField = value;
                    this.RaisePropertyChanged("IsInternal");
                }
            }
        }
    }
}
