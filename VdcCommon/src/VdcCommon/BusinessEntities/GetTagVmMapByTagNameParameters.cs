namespace VdcCommon.BusinessEntities
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Xml.Serialization;

    [GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [DesignerCategoryAttribute("code")]
    [SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://service.engine.belraro.org")]
    public class GetTagVmMapByTagNameParameters : GetTagByTagNameParametersBase {
        
        public GetTagVmMapByTagNameParameters()
        {
        }

        public GetTagVmMapByTagNameParameters(string tagName) 
            : base (tagName)
        {
        }

        public override RegisterableQueryReturnDataType GetReturnedDataTypeByVdcQueryType(VdcQueryType queryType)
        {
            return RegisterableQueryReturnDataType.UNDEFINED;
        }

    }
}
