namespace VdcCommon.BusinessEntities {
    using System;
    

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.belraro.org")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class IsStoragePoolWithSameNameExistParameters : VdcQueryParametersBase {
        
        private string storagePoolNameField;

        public IsStoragePoolWithSameNameExistParameters() {
        }

        public IsStoragePoolWithSameNameExistParameters(string name) {
            this.StoragePoolName = name;
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=0, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string StoragePoolName {
            get {
                return this.storagePoolNameField;
            }
            set {
                if ((this.storagePoolNameField != value)) {
                    this.storagePoolNameField = value;
                    this.RaisePropertyChanged("StoragePoolName");
                }
            }
        }
    }
}
