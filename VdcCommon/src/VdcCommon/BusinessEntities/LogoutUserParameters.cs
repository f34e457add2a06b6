namespace VdcCommon.BusinessEntities {
    
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.ovirt.org")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class LogoutUserParameters : VdcActionParametersBase {
        
        private guid userIdField;
        
        public LogoutUserParameters() {
        }

        public LogoutUserParameters(System.Guid userId) {
            this.UserId = (guid)userId;
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public guid UserId {
            get {
                return this.userIdField;
            }
            set {
                if ((((nguid)this.userIdField) != ((nguid)value))) {
                    this.userIdField = value;
                    this.RaisePropertyChanged("UserId");
                }
            }
        }
    }
}
