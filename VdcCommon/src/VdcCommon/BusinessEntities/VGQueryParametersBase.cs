namespace VdcCommon.BusinessEntities {
    using System;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.belraro.org")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class VGQueryParametersBase : VdcCommon.BusinessEntities.VdsIdParametersBase {

        private string vGIdField;

        public VGQueryParametersBase()
        {
        }

        public VGQueryParametersBase(string vgID, Guid vdsId) : base(vdsId)
        {
            VGId = vgID;
        }

        public override RegisterableQueryReturnDataType GetReturnedDataTypeByVdcQueryType(VdcQueryType queryType)
        {
            return RegisterableQueryReturnDataType.UNDEFINED;
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public string VGId {
            get {
                return this.vGIdField;
            }
            set {
                if ((this.vGIdField != value)) {
                    this.vGIdField = value;
                    this.RaisePropertyChanged("VGId");
                }
            }
        }
    }
}
