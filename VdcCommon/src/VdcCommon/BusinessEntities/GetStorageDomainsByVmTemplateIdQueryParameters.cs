namespace VdcCommon.BusinessEntities {
    using System;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.belraro.org")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class GetStorageDomainsByVmTemplateIdQueryParameters : VdcCommon.BusinessEntities.GetVmTemplatesDisksParameters {

        public GetStorageDomainsByVmTemplateIdQueryParameters()
        {
        }

        public GetStorageDomainsByVmTemplateIdQueryParameters(Guid vmTemplateId) : base(vmTemplateId)
        {
        }
    }
}
