namespace VdcCommon.BusinessEntities {
    
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.ovirt.org")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class MoveOrCopyImageGroupParameters : ImagesContainterParametersBase {
        
        private ImageOperation operationField;
        
        private bool operationFieldSpecified;
        
        private bool useCopyCollapseField;
        
        private VolumeFormat volumeFormatField;
        
        private bool volumeFormatFieldSpecified;

        private VolumeType volumeTypeField;

        private bool volumeTypeFieldSpecified;

        private CopyVolumeType copyVolumeTypeField;

        private bool copyVolumeTypeFieldSpecified;
        
        private bool addImageDomainMappingField;

        private bool postZeroField;

        private bool forceOverrideField;
        
        public MoveOrCopyImageGroupParameters() {
        }

        public MoveOrCopyImageGroupParameters(System.Guid containerId, System.Guid imageGroupId, System.Guid leafSnapshotID, System.Guid storageDomainId, ImageOperation operation) : 
                base(leafSnapshotID, string.Empty, containerId) {
            this.StorageDomainId = (guid)storageDomainId;
            this.ImageGroupID = (guid)imageGroupId;
            this.Operation = operation;
            this.UseCopyCollapse = false;
            this.VolumeFormat = VolumeFormat.Unassigned;
            this.VolumeType = VolumeType.Unassigned;
            this.PostZero = false;
            this.ForceOverride = false;
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public ImageOperation Operation {
            get {
                return this.operationField;
            }
            set {
                if ((this.operationField.Equals(value) != true)) {
                    this.operationField = value;
                    this.RaisePropertyChanged("Operation");
                }
                this.operationFieldSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OperationSpecified {
            get {
                return this.operationFieldSpecified;
            }
            set {
                if ((this.operationFieldSpecified.Equals(value) != true)) {
                    this.operationFieldSpecified = value;
                    this.RaisePropertyChanged("OperationSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public bool UseCopyCollapse {
            get {
                return this.useCopyCollapseField;
            }
            set {
                if ((this.useCopyCollapseField.Equals(value) != true)) {
                    this.useCopyCollapseField = value;
                    this.RaisePropertyChanged("UseCopyCollapse");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
        public VolumeFormat VolumeFormat {
            get {
                return this.volumeFormatField;
            }
            set {
                if ((this.volumeFormatField.Equals(value) != true)) {
                    this.volumeFormatField = value;
                    this.RaisePropertyChanged("VolumeFormat");
                }
                this.volumeFormatFieldSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool VolumeFormatSpecified {
            get {
                return this.volumeFormatFieldSpecified;
            }
            set {
                if ((this.volumeFormatFieldSpecified.Equals(value) != true)) {
                    this.volumeFormatFieldSpecified = value;
                    this.RaisePropertyChanged("VolumeFormatSpecified");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=3)]
        public VolumeType VolumeType {
            get {
                return this.volumeTypeField;
            }
            set {
                if ((this.volumeTypeField.Equals(value) != true)) {
                    this.volumeTypeField = value;
                    this.RaisePropertyChanged("VolumeType");
                }
                this.volumeTypeFieldSpecified = true;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool VolumeTypeSpecified {
            get {
                return this.volumeTypeFieldSpecified;
            }
            set {
                if ((this.volumeTypeFieldSpecified.Equals(value) != true)) {
                    this.volumeTypeFieldSpecified = value;
                    this.RaisePropertyChanged("VolumeTypeSpecified");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 4)]
        public CopyVolumeType CopyVolumeType {
            get {
                return this.copyVolumeTypeField;
            }
            set {
                if ((this.copyVolumeTypeField.Equals(value) != true)) {
                    this.copyVolumeTypeField = value;
                    this.RaisePropertyChanged("CopyVolumeType");
                }
                this.copyVolumeTypeFieldSpecified = true;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CopyVolumeTypeSpecified {
            get {
                return this.copyVolumeTypeFieldSpecified;
            }
            set {
                if ((this.copyVolumeTypeFieldSpecified.Equals(value) != true)) {
                    this.copyVolumeTypeFieldSpecified = value;
                    this.RaisePropertyChanged("CopyVolumeTypeSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=5)]
        public bool AddImageDomainMapping {
            get {
                return this.addImageDomainMappingField;
            }
            set {
                if ((this.addImageDomainMappingField.Equals(value) != true)) {
                    this.addImageDomainMappingField = value;
                    this.RaisePropertyChanged("AddImageDomainMapping");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 6)]
        public bool PostZero {
            get {
                return this.postZeroField;
            }
            set {
                if ((this.postZeroField.Equals(value) != true)) {
                    this.postZeroField = value;
                    this.RaisePropertyChanged("PostZero");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 7)]
        public bool ForceOverride {
            get {
                return this.forceOverrideField;
            }
            set {
                if ((this.forceOverrideField.Equals(value) != true)) {
                    this.forceOverrideField = value;
                    this.RaisePropertyChanged("ForceOverride");
                }
            }
        }
    }
}
