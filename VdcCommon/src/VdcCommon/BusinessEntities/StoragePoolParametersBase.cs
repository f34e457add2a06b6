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
    [XmlInclude(typeof(SetStoragePoolStatusParameters))]
    [XmlInclude(typeof(RemoveVgParameters))]
    [XmlInclude(typeof(AddNetworkStoragePoolParameters))]
    [XmlInclude(typeof(StorageServerConnectionParametersBase))]
    [XmlInclude(typeof(StoragePoolManagementParameter))]
    [XmlInclude(typeof(StoragePoolWithStoragesParameter))]
    [XmlInclude(typeof(StorageDomainParametersBase))]
    [XmlInclude(typeof(FenceVdsManualyParameters))]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.belraro.org")]
    public class StoragePoolParametersBase : VdcActionParametersBase {
        
        private guid vdsIdField;

        private guid storagePoolIdField;

        private bool forceDeleteField;

        public StoragePoolParametersBase() {
        }

        public StoragePoolParametersBase(Guid storagePoolId) {
            this.StoragePoolId = (guid)storagePoolId;
        }

        [XmlElement(Order=0, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public guid VdsId {
            get {
                return ((guid )(this.vdsIdField));
            }
            set {
                if (((nguid)this.vdsIdField != (nguid)value)) {
                    this.vdsIdField = value;
                    this.RaisePropertyChanged("VdsId");
                }
            }
        }
        
        [XmlElement(Order=1, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public guid StoragePoolId {
            get {
                return ((guid )(this.storagePoolIdField));
            }
            set {
                if (((nguid)this.storagePoolIdField != (nguid)value)) {
                    this.storagePoolIdField = value;
                    this.RaisePropertyChanged("StoragePoolId");
                }
            }
        }
        
        [XmlElement(Order=2, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool ForceDelete {
            get {
                return this.forceDeleteField;
            }
            set {
                if ((this.forceDeleteField.Equals(value) != true)) {
                    this.forceDeleteField = value;
                    this.RaisePropertyChanged("ForceDelete");
                }
            }
        }
    }
}
