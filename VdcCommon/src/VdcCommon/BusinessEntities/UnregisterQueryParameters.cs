namespace VdcCommon.BusinessEntities {
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.telvatix.pririvia.com")]
    public partial class UnregisterQueryParameters : VdcQueryParametersBase {
        
        private guid queryIDField;
        
        public UnregisterQueryParameters() {
        }
        
        public UnregisterQueryParameters(System.Guid queryID) {
            this.QueryID = ((guid)(queryID));
        }
        
        public override RegisterableQueryReturnDataType GetReturnedDataTypeByVdcQueryType(VdcQueryType queryType) {
            return RegisterableQueryReturnDataType.UNDEFINED;
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public guid QueryID {
            get {
                return this.queryIDField;
            }
            set {
                if ((((nguid)(this.queryIDField)) != ((nguid)value))) {
                    this.queryIDField = value;
                    this.RaisePropertyChanged("QueryID");
                }
            }
        }
    }
}
