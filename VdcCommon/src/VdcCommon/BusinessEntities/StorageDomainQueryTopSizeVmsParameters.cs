namespace VdcCommon.BusinessEntities {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.ovirt.org")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class StorageDomainQueryTopSizeVmsParameters : StorageDomainQueryParametersBase {
        
        private int maxVmsToReturnField;
        public StorageDomainQueryTopSizeVmsParameters() {
        }
        
        public StorageDomainQueryTopSizeVmsParameters(System.Guid storageDomainId, int maxVmsToReturn) : 
                base(storageDomainId) {
            this.MaxVmsToReturn = maxVmsToReturn;
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public int MaxVmsToReturn {
            get {
                return this.maxVmsToReturnField;
            }
            set {
                if ((this.maxVmsToReturnField.Equals(value) != true)) {
                    this.maxVmsToReturnField = value;
                    this.RaisePropertyChanged("MaxVmsToReturn");
                }
            }
        }
    }
}
