namespace VdcCommon.BusinessEntities {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AddBondParameters))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.ovirt.org")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class RemoveBondParameters : VdsActionParameters {
        
        private string bondNameField;
        public RemoveBondParameters() {
        }
        
        public RemoveBondParameters(System.Guid vdsId, string bondName) : 
                base(vdsId) {
            this.BondName = bondName;
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public string BondName {
            get {
                return this.bondNameField;
            }
            set {
                if ((this.bondNameField != value)) {
                    this.bondNameField = value;
                    this.RaisePropertyChanged("BondName");
                }
            }
        }
    }
}
