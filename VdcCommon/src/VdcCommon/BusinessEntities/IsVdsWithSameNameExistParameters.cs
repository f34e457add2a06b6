namespace VdcCommon.BusinessEntities {
    using System;
    

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.belraro.org")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class IsVdsWithSameNameExistParameters : VdcQueryParametersBase {
        
        private string vdsNameField;

        public IsVdsWithSameNameExistParameters() {
        }

        public IsVdsWithSameNameExistParameters(string vdsName) {
            this.VdsName = vdsName;
        }

        public override RegisterableQueryReturnDataType GetReturnedDataTypeByVdcQueryType(VdcQueryType queryType) {
            return RegisterableQueryReturnDataType.UNDEFINED;
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=0, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string VdsName {
            get {
                return this.vdsNameField;
            }
            set {
                if ((this.vdsNameField != value)) {
                    this.vdsNameField = value;
                    this.RaisePropertyChanged("VdsName");
                }
            }
        }
    }
}
