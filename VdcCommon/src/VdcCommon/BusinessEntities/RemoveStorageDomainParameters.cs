namespace VdcCommon.BusinessEntities {
    using System;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.belraro.org")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class RemoveStorageDomainParameters : VdcCommon.BusinessEntities.StorageDomainParametersBase {

        private bool doFormatField;
        
        public RemoveStorageDomainParameters() {
        }

        public RemoveStorageDomainParameters(Guid storageDomainId) : base(storageDomainId)
        {
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public bool DoFormat {
            get {
                return this.doFormatField;
            }
            set {
                if ((this.doFormatField != value)) {
                    this.doFormatField = value;
                    this.RaisePropertyChanged("DoFormat");
                }
            }
        }
    }
}
