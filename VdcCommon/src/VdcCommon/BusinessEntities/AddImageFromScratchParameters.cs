using System;
using System.Xml.Serialization;

namespace VdcCommon.BusinessEntities
{
    [XmlInclude(typeof(AddImageFromImportParameters))]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.belraro.org")]
    public class AddImageFromScratchParameters : ImagesActionsParametersBase {
        
        private guid masterVmIdField;

        private DiskImageBase diskInfoField;

        public AddImageFromScratchParameters() {
        }

        public AddImageFromScratchParameters(Guid imageId, Guid vmTemplateId, DiskImageBase diskInfo)
                : base(imageId) {
            this.MasterVmId = (guid)vmTemplateId;
            this.DiskInfo = diskInfo;
        }

        [XmlElement(Order=0, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public guid MasterVmId {
            get {
                return this.masterVmIdField;
            }
            set {
                if (((nguid)this.masterVmIdField != (nguid)value)) {
                    this.masterVmIdField = value;
                    this.RaisePropertyChanged("MasterVmId");
                }
            }
        }
        
        [XmlElement(Order=1, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DiskImageBase DiskInfo {
            get {
                return this.diskInfoField;
            }
            set {
                if ((object.ReferenceEquals(this.diskInfoField, value) != true)) {
                    this.diskInfoField = value;
                    this.RaisePropertyChanged("DiskInfo");
                }
            }
        }
    }
}
