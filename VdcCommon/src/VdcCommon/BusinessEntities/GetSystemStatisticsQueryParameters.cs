namespace VdcCommon.BusinessEntities {
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.telvatix.pririvia.com")]
    public partial class GetSystemStatisticsQueryParameters : VdcQueryParametersBase {
        
        private int maxField;
        
        public GetSystemStatisticsQueryParameters() {
        }
        
        public GetSystemStatisticsQueryParameters(int max) {
            this.Max = max;
        }
        
        public override RegisterableQueryReturnDataType GetReturnedDataTypeByVdcQueryType(VdcQueryType queryType) {
            return RegisterableQueryReturnDataType.UNDEFINED;
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public int Max {
            get {
                return this.maxField;
            }
            set {
                if ((this.maxField != value)) {
                    this.maxField = value;
                    this.RaisePropertyChanged("Max");
                }
            }
        }
    }
}
