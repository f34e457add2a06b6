namespace VdcCommon.BusinessEntities {
    using System;
    

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.belraro.org")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class GetVmTemplateParameters : VdcQueryParametersBase {
        
        private guid idField;

        public GetVmTemplateParameters() {
        }

        public GetVmTemplateParameters(System.Guid id) {
            this.Id = (guid)id;
        }

        public override RegisterableQueryReturnDataType GetReturnedDataTypeByVdcQueryType(VdcQueryType queryType) {
            switch (queryType) {
                case VdcQueryType.GetTemplateInterfacesByTemplateId:
                    return RegisterableQueryReturnDataType.LIST_IQUERYABLE;
                case VdcQueryType.GetVmTemplate:
                    return RegisterableQueryReturnDataType.IQUERYABLE;
                default:
                    return RegisterableQueryReturnDataType.UNDEFINED;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=0, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public guid Id {
            get {
                return this.idField;
            }
            set {
                if (((nguid)this.idField != (nguid)value)) {
                    this.idField = value;
                    this.RaisePropertyChanged("Id");
                }
            }
        }
    }
}
