namespace VdcCommon.BusinessEntities
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Xml.Serialization;


    [GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [DesignerCategoryAttribute("code")]
    [SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://service.engine.belraro.org")]
    public class GetTagByTagIdParameters : VdcQueryParametersBase {
        
        private guid tagIdField;

        public GetTagByTagIdParameters()
        {
        }

        public GetTagByTagIdParameters(Guid tagId)
        {
            TagId = (guid)tagId;
        }

        public override RegisterableQueryReturnDataType GetReturnedDataTypeByVdcQueryType(VdcQueryType queryType)
        {
            return RegisterableQueryReturnDataType.UNDEFINED;
        }
        
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public guid TagId {
            get {
                return this.tagIdField;
            }
            set {
                if ((this.tagIdField != value)) {
                    this.tagIdField = value;
                    this.RaisePropertyChanged("TagId");
                }
            }
        }
    }
}
