namespace VdcCommon.BusinessEntities {
    using System;
    

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.belraro.org")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class IsVmPoolWithSameNameExistsParameters : VdcQueryParametersBase {
        
        private string vmPoolNameField;

        public IsVmPoolWithSameNameExistsParameters() {
        }

        public IsVmPoolWithSameNameExistsParameters(string vmPoolName) {
            this.VmPoolName = vmPoolName;
        }

        public override RegisterableQueryReturnDataType GetReturnedDataTypeByVdcQueryType(VdcQueryType queryType) {
            return RegisterableQueryReturnDataType.UNDEFINED;
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=0, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string VmPoolName {
            get {
                return this.vmPoolNameField;
            }
            set {
                if ((this.vmPoolNameField != value)) {
                    this.vmPoolNameField = value;
                    this.RaisePropertyChanged("VmPoolName");
                }
            }
        }
    }
}
