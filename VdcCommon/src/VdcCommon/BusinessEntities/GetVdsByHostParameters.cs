namespace VdcCommon.BusinessEntities {
    using System;
    

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.belraro.org")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class GetVdsByHostParameters : VdcQueryParametersBase {
        
        private string hostNameField;

        public GetVdsByHostParameters() {
        }

        public GetVdsByHostParameters(string hostname) {
            this.HostName = hostname;
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=0, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string HostName {
            get {
                return this.hostNameField;
            }
            set {
                if ((this.hostNameField != value)) {
                    this.hostNameField = value;
                    this.RaisePropertyChanged("HostName");
                }
            }
        }
    }
}
