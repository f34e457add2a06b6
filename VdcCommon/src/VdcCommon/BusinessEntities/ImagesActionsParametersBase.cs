using System;
using System.Xml.Serialization;

namespace VdcCommon.BusinessEntities
{
    [XmlInclude(typeof(RemoveImageParameters))]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.belraro.org")]
    [XmlInclude(typeof(AddImageFromScratchParameters))]
    [XmlInclude(typeof(AddImageFromImportParameters))]
    [XmlInclude(typeof(CreateImageTemplateParameters))]
    [XmlInclude(typeof(ImagesContainterParametersBase))]
    [XmlInclude(typeof(MoveMultipleImageGroupsParameters))]
    [XmlInclude(typeof(MoveOrCopyImageGroupParameters))]
    [XmlInclude(typeof(CreateCloneOfTemplateParameters))]
    [XmlInclude(typeof(CreateSnapshotFromTemplateParameters))]
    public class ImagesActionsParametersBase : StorageDomainParametersBase {
        
        private guid imageIdField;

        private guid destinationImageIdField;

        private string descriptionField;

        private guid vmSnapshotIdField;

        private guid imageGroupIDField;

        public ImagesActionsParametersBase() {
        }

        public ImagesActionsParametersBase(Guid imageId)
                : base(System.Guid.Empty) {
            this.ImageId = (guid)imageId;
        }

        [XmlElement(Order=0, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public guid ImageId {
            get {
                return ((guid )(this.imageIdField));
            }
            set {
                if (((nguid)this.imageIdField != (nguid)value)) {
                    this.imageIdField = value;
                    this.RaisePropertyChanged("ImageId");
                }
            }
        }
        
        [XmlElement(Order=1, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public guid DestinationImageId {
            get {
                return ((guid )(this.destinationImageIdField));
            }
            set {
                if (((nguid)this.destinationImageIdField != (nguid)value)) {
                    this.destinationImageIdField = value;
                    this.RaisePropertyChanged("DestinationImageId");
                }
            }
        }
        
        [XmlElement(Order=2, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                if ((this.descriptionField != value)) {
                    this.descriptionField = value;
                    this.RaisePropertyChanged("Description");
                }
            }
        }

        [XmlElement(Order = 3, Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public guid VmSnapshotId
        {
            get
            {
                return this.vmSnapshotIdField;
            }
            set
            {
                if (((nguid)this.vmSnapshotIdField != (nguid)value))
                {
                    this.vmSnapshotIdField = value;
                    this.RaisePropertyChanged("VmSnapshotId");
                }
            }
        }

        [XmlElement(Order = 4, Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public guid ImageGroupID
        {
            get
            {
                return this.imageGroupIDField;
            }
            set
            {
                if (((nguid)this.imageGroupIDField != (nguid)value))
                {
                    this.imageGroupIDField = value;
                    this.RaisePropertyChanged("ImageGroupID");
                }
            }
        }
    }
}
