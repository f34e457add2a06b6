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
    [XmlIncludeAttribute(typeof(GetTagByTagNameParameters))]
    [XmlIncludeAttribute(typeof(GetTagVmMapByTagNameParameters))]
    [XmlIncludeAttribute(typeof(GetTagVdsMapByTagNameParameters))]
    [XmlIncludeAttribute(typeof(GetTagUserGroupMapByTagNameParameters))]
    [XmlIncludeAttribute(typeof(GetTagUserMapByTagNameParameters))]
    public class GetTagByTagNameParametersBase : VdcQueryParametersBase {
        
        private string tagNameField;

        public GetTagByTagNameParametersBase()
        {
        }

        public GetTagByTagNameParametersBase(string tagName) 
        {
            this.TagName = tagName;
        }

        public override RegisterableQueryReturnDataType GetReturnedDataTypeByVdcQueryType(VdcQueryType queryType)
        {
            return RegisterableQueryReturnDataType.UNDEFINED;
        }
        
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public string TagName {
            get {
                return this.tagNameField;
            }
            set {
                if ((this.tagNameField != value)) {
                    this.tagNameField = value;
                    this.RaisePropertyChanged("TagName");
                }
            }
        }
    }
}
