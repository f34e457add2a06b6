namespace VdcCommon.BusinessEntities {
    using System;
    

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.belraro.org")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class GetAllVmPoolsAttachedToUserParameters : VdcQueryParametersBase {
        
        private guid userIdField;

        public GetAllVmPoolsAttachedToUserParameters() {
        }

        public GetAllVmPoolsAttachedToUserParameters(guid userId) {
            this.UserId = userId;
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=0, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public guid UserId {
            get {
                return this.userIdField;
            }
            set {
                if (((nguid)this.userIdField != (nguid)value)) {
                    this.userIdField = value;
                    this.RaisePropertyChanged("UserId");
                }
            }
        }
    }
}
