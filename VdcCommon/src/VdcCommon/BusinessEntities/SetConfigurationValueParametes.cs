namespace VdcCommon.BusinessEntities
{
    using System;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://service.engine.example")]
    public class SetConfigurationValueParametes : VdcActionParametersBase
    {

        private VdcOption optionField;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 0)]
        public VdcOption Option
        {
            get
            {
                return this.optionField;
            }
            set
            {
                if ((object.ReferenceEquals(this.optionField, value) != true))
                {
                    this.optionField = value;
                    this.RaisePropertyChanged("Option");
                }
            }
        }

        public SetConfigurationValueParametes() : base()
        {
        }

        public SetConfigurationValueParametes(VdcOption option)
        {
            this.Option = option;
        }
    }

}
