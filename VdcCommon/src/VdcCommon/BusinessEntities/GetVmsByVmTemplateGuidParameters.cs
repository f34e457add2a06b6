namespace VdcCommon.BusinessEntities {
    using System;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.belraro.org")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(GetVmTemplatesDisksParameters))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(GetStorageDomainsByVmTemplateIdQueryParameters))]
    public class GetVmsByVmTemplateGuidParameters : VdcQueryParametersBase {
        
        private guid idField;

        public GetVmsByVmTemplateGuidParameters() {
        }

        public GetVmsByVmTemplateGuidParameters(System.Guid id) {
            this.Id = (guid)id;
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=0, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public guid Id {
            get {
                return this.idField;
            }
            set {
                if (((nguid)this.idField != (nguid)value)) {
                    this.idField = value;
                    this.RaisePropertyChanged("Id");
                }
            }
        }
    }
}
