namespace VdcCommon.BusinessEntities {
    using System;
    

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.belraro.org")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class HasFreeVmsInPoolParameters : GetVmPoolByIdParametersBase {
        
        public HasFreeVmsInPoolParameters() {
        }
        
        public HasFreeVmsInPoolParameters(System.Guid poolId) : 
                base(poolId) {
        }
        
        public override RegisterableQueryReturnDataType GetReturnedDataTypeByVdcQueryType(VdcQueryType queryType) {
            return RegisterableQueryReturnDataType.UNDEFINED;
        }
    }
}
