namespace VdcCommon.BusinessEntities {
    using System;
    

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.belraro.org")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class GetVmPoolByIdParameters : GetVmPoolByIdParametersBase {
        
        public GetVmPoolByIdParameters() {
        }
        
        public GetVmPoolByIdParameters(System.Guid poolId) : 
                base(poolId) {
        }

        public override RegisterableQueryReturnDataType GetReturnedDataTypeByVdcQueryType(VdcQueryType queryType) {
            return RegisterableQueryReturnDataType.IQUERYABLE;
        }
    }
}
