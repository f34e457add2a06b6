namespace VdcCommon.BusinessEntities {
    using System;
    

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.belraro.org")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class GetPowerClientByClientInfoParameters : VdcQueryParametersBase {
        
        private string clientIpField;

        public GetPowerClientByClientInfoParameters() {
        }

        public GetPowerClientByClientInfoParameters(string clientIp) {
            this.ClientIp = clientIp;
        }

        public override RegisterableQueryReturnDataType GetReturnedDataTypeByVdcQueryType(VdcQueryType queryType) {
            return RegisterableQueryReturnDataType.IQUERYABLE;
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=0, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ClientIp {
            get {
                return this.clientIpField;
            }
            set {
                if ((this.clientIpField != value)) {
                    this.clientIpField = value;
                    this.RaisePropertyChanged("ClientIp");
                }
            }
        }
    }
}
