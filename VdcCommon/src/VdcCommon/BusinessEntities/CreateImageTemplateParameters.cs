using System;
using System.Xml.Serialization;

namespace VdcCommon.BusinessEntities
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.belraro.org")]
    public class CreateImageTemplateParameters : ImagesActionsParametersBase {
        
        private guid destinationStorageDomainIdField;

        private guid vmTemplateIdField;

        private guid vmIdField;

        private string vmTemplateNameField;

        public CreateImageTemplateParameters() {
        }

        public CreateImageTemplateParameters(Guid imageId, Guid vmTemplateId, string vmTemplateName, Guid vmId)
                : base(imageId) {
            this.VmTemplateId = (guid)vmTemplateId;
            this.VmTemplateName = vmTemplateName;
            this.VmId = (guid)vmId;
        }

        [XmlElement(Order=0, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public guid DestinationStorageDomainId {
            get {
                return ((guid)this.destinationStorageDomainIdField);
            }
            set {
                if (((nguid)this.destinationStorageDomainIdField != (nguid)value)) {
                    this.destinationStorageDomainIdField = value;
                    this.RaisePropertyChanged("DestinationStorageDomainId");
                }
            }
        }
        
        [XmlElement(Order=1, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public guid VmTemplateId {
            get {
                return this.vmTemplateIdField;
            }
            set {
                if (((nguid)this.vmTemplateIdField != (nguid)value)) {
                    this.vmTemplateIdField = value;
                    this.RaisePropertyChanged("VmTemplateId");
                }
            }
        }
        
        [XmlElement(Order=2, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public guid VmId {
            get {
                return this.vmIdField;
            }
            set {
                if (((nguid)this.vmIdField != (nguid)value)) {
                    this.vmIdField = value;
                    this.RaisePropertyChanged("VmId");
                }
            }
        }
        
        [XmlElement(Order=3, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string VmTemplateName {
            get {
                return this.vmTemplateNameField;
            }
            set {
                if ((this.vmTemplateNameField != value)) {
                    this.vmTemplateNameField = value;
                    this.RaisePropertyChanged("VmTemplateName");
                }
            }
        }
    }
}
