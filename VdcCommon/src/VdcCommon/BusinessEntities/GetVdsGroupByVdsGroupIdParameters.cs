namespace VdcCommon.BusinessEntities {
    using System;
    

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.belraro.org")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class GetVdsGroupByVdsGroupIdParameters : VdcQueryParametersBase {
        
        private guid vdsGroupIdField;

        public GetVdsGroupByVdsGroupIdParameters() {
        }

        public GetVdsGroupByVdsGroupIdParameters(System.Guid vdsGroupId) {
            this.VdsGroupId = (guid)vdsGroupId;
        }

        public override RegisterableQueryReturnDataType GetReturnedDataTypeByVdcQueryType(VdcQueryType queryType) {
            return RegisterableQueryReturnDataType.IQUERYABLE;
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=0, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public guid VdsGroupId {
            get {
                return this.vdsGroupIdField;
            }
            set {
                if (((nguid)this.vdsGroupIdField != (nguid)value)) {
                    this.vdsGroupIdField = value;
                    this.RaisePropertyChanged("VdsGroupId");
                }
            }
        }
    }
}
