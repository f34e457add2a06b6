using System;
using System.Xml.Serialization;

namespace VdcCommon.BusinessEntities
{
    [XmlInclude(typeof(RemoveImageParameters))]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [XmlInclude(typeof(MoveMultipleImageGroupsParameters))]
    [XmlInclude(typeof(MoveOrCopyImageGroupParameters))]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.belraro.org")]
    public class ImagesContainterParametersBase : ImagesActionsParametersBase {
        
        private string _driveField;
        
        private guid _containerIdField;

        private string _defaultDriveField;

        private bool wipeAfterDeleteField;

        public ImagesContainterParametersBase()
            : base()
        {
        }

        public ImagesContainterParametersBase(Guid imageId, string drive, Guid containerId)
            : base(imageId)
        {
            _drive = String.IsNullOrEmpty(drive) ? _defaultDrive : drive;
            _containerId = (guid)containerId;
        }

        [XmlElement(Order = 0, Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string _drive
        {
            get
            {
                return this._driveField;
            }
            set
            {
                if ((this._driveField != value))
                {
                    this._driveField = value;
                    this.RaisePropertyChanged("_drive");
                }
            }
        }

        [XmlElement(Order = 1, Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public guid _containerId
        {
            get
            {
                return this._containerIdField;
            }
            set
            {
                if (((nguid)this._containerIdField != (nguid)value))
                {
                    this._containerIdField = value;
                    this.RaisePropertyChanged("_containerId");
                }
            }
        }
        
        [XmlElement(Order=2, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string _defaultDrive {
            get {
                return this._defaultDriveField;
            }
            set {
                if ((this._defaultDriveField != value)) {
                    this._defaultDriveField = value;
                    this.RaisePropertyChanged("_defaultDrive");
                }
            }
        }

        [XmlElement(Order=3, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool WipeAfterDelete {
            get {
                return this.wipeAfterDeleteField;
            }
            set {
                if ((this.wipeAfterDeleteField.Equals(value) != true)) {
                    this.wipeAfterDeleteField = value;
                    this.RaisePropertyChanged("WipeAfterDelete");
                }
            }
        }
    }
}
