namespace VdcCommon.BusinessEntities {
    using System;
    

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.belraro.org")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(HasFreeVmsInPoolParameters))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(GetVmPoolsMapByVmPoolIdParameters))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(GetVmPoolByIdParameters))]
    public class GetVmPoolByIdParametersBase : VdcQueryParametersBase {
        
        private guid poolIdField;

        public GetVmPoolByIdParametersBase() {
        }

        public GetVmPoolByIdParametersBase(System.Guid poolId) {
            this.PoolId = (guid)poolId;
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=0, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public guid PoolId {
            get {
                return this.poolIdField;
            }
            set {
                if (((nguid)this.poolIdField != (nguid)value)) {
                    this.poolIdField = value;
                    this.RaisePropertyChanged("PoolId");
                }
            }
        }
    }
}
