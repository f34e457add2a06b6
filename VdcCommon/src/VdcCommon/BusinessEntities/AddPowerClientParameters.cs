namespace VdcCommon.BusinessEntities {
    using System;
    

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.belraro.org")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class AddPowerClientParameters : VdcQueryParametersBase {
        
        private VdcCommon.BusinessEntities.AddVdsActionParameters addVdsParamsField;

        public AddPowerClientParameters() {
        }

        public AddPowerClientParameters(VdcCommon.BusinessEntities.AddVdsActionParameters addVdsParams) {
            this.AddVdsParams = addVdsParams;
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=0, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public VdcCommon.BusinessEntities.AddVdsActionParameters AddVdsParams {
            get {
                return this.addVdsParamsField;
            }
            set {
                if ((object.ReferenceEquals(this.addVdsParamsField, value) != true)) {
                    this.addVdsParamsField = value;
                    this.RaisePropertyChanged("AddVdsParams");
                }
            }
        }
    }
}
