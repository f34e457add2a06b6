namespace VdcCommon.BusinessEntities {
    using System;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.belraro.org")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(GetStorageDomainsByVmTemplateIdQueryParameters))]
    public class GetVmTemplatesDisksParameters : GetVmsByVmTemplateGuidParameters {
        
        public GetVmTemplatesDisksParameters() {
        }
        
        public GetVmTemplatesDisksParameters(System.Guid vmTemplateId) : 
                base(vmTemplateId) {
        }
    }
}
