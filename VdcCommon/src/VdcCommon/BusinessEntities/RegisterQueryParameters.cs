namespace VdcCommon.BusinessEntities {
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.telvatix.pririvia.com")]
    public partial class RegisterQueryParameters : VdcQueryParametersBase {
        
        private guid queryIDField;
        
        private VdcQueryType queryTypeField;
        
        private VdcQueryParametersBase queryParamsField;
        
        public RegisterQueryParameters() {
        }
        
        public RegisterQueryParameters(System.Guid queryID, VdcQueryType queryType, VdcQueryParametersBase queryParams) {
            this.QueryID = ((guid)(queryID));
            this.QueryType = queryType;
            this.QueryParams = queryParams;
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
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public VdcQueryType QueryType {
            get {
                return this.queryTypeField;
            }
            set {
                if ((this.queryTypeField != value)) {
                    this.queryTypeField = value;
                    this.RaisePropertyChanged("QueryType");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
        public VdcQueryParametersBase QueryParams {
            get {
                return this.queryParamsField;
            }
            set {
                if ((object.ReferenceEquals(this.queryParamsField, value) != true)) {
                    this.queryParamsField = value;
                    this.RaisePropertyChanged("QueryParams");
                }
            }
        }
    }
}
