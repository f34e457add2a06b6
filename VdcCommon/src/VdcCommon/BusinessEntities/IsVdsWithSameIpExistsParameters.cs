namespace VdcCommon.BusinessEntities {
    using System;
    

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.belraro.org")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class IsVdsWithSameIpExistsParameters : VdcQueryParametersBase {
        
        private string ipAddressField;

        public IsVdsWithSameIpExistsParameters() {
        }

        public IsVdsWithSameIpExistsParameters(string ipAddress) {
            this.IpAddress = ipAddress;
        }

        public override RegisterableQueryReturnDataType GetReturnedDataTypeByVdcQueryType(VdcQueryType queryType) {
            return RegisterableQueryReturnDataType.UNDEFINED;
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=0, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IpAddress {
            get {
                return this.ipAddressField;
            }
            set {
                if ((this.ipAddressField != value)) {
                    this.ipAddressField = value;
                    this.RaisePropertyChanged("IpAddress");
                }
            }
        }
    }
}
