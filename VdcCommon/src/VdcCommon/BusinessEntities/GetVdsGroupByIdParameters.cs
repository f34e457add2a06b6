namespace VdcCommon.BusinessEntities {
    using System;
    

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.belraro.org")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class GetVdsGroupByIdParameters : VdcQueryParametersBase {
        
        private guid vdsIdField;

        public GetVdsGroupByIdParameters() {
        }

        public GetVdsGroupByIdParameters(System.Guid vdsId) {
            this.VdsId = (guid)vdsId;
        }

        public override RegisterableQueryReturnDataType GetReturnedDataTypeByVdcQueryType(VdcQueryType queryType) {
            return RegisterableQueryReturnDataType.IQUERYABLE;
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=0, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public guid VdsId {
            get {
                return this.vdsIdField;
            }
            set {
                if (((nguid)this.vdsIdField != (nguid)value)) {
                    this.vdsIdField = value;
                    this.RaisePropertyChanged("VdsId");
                }
            }
        }
    }
}
