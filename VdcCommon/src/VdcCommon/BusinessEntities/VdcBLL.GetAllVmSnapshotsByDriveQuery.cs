namespace VdcCommon.BusinessEntities {
    using System;
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.ovirt.org")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class GetAllVmSnapshotsByDriveQueryReturnValue : VdcQueryReturnValue {
        
        private guid tryingImageField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public guid TryingImage {
            get {
                return this.tryingImageField;
            }
            set {
                if ((this.tryingImageField != value)) {
                    this.tryingImageField = value;
                    this.RaisePropertyChanged("TryingImage");
                }
            }
        }
    }
}
