namespace VdcCommon.BusinessEntities {
    using System.Xml.Serialization;
    using VdcCommon;
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.ovirt.org")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class LicenseReturnValue : VdcQueryReturnValue {
        
        private string[] messagesField;
        
        [System.Xml.Serialization.XmlElementAttribute("Messages", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public string[] Messages {
            get {
                if ((this.messagesField == null)) {
                    return new string[0];
                }
                else {
                    return this.messagesField;
                }
            }
            set {
                if ((object.ReferenceEquals(this.messagesField, value) != true)) {
                    this.messagesField = value;
                    this.RaisePropertyChanged("Messages");
                }
            }
        }
    }
}
