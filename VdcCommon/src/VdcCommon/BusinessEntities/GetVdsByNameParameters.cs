namespace VdcCommon.BusinessEntities {
    using System;
    

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.belraro.org")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class GetVdsByNameParameters : VdcQueryParametersBase {
        
        private string nameField;

        public GetVdsByNameParameters() {
        }

        public GetVdsByNameParameters(string name) {
            this.Name = name;
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=0, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                if ((this.nameField != value)) {
                    this.nameField = value;
                    this.RaisePropertyChanged("Name");
                }
            }
        }
    }
}
