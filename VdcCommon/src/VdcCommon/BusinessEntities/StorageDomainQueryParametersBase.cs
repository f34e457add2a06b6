namespace VdcCommon.BusinessEntities {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(StorageDomainAndPoolQueryParameters))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(StorageDomainQueryTopSizeVmsParameters))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.ovirt.org")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class StorageDomainQueryParametersBase : VdcQueryParametersBase {
        
        private guid storageDomainIdField;
        public StorageDomainQueryParametersBase() {
        }
        
        public StorageDomainQueryParametersBase(System.Guid storageDomainId) {
            this.StorageDomainId = storageDomainId;
        }

        public override RegisterableQueryReturnDataType GetReturnedDataTypeByVdcQueryType(VdcQueryType queryType) {
            switch (queryType) {
                case VdcQueryType.GetStoragePoolsByStorageDomainId:
                case VdcQueryType.GetStorageDomainListById:
                     return RegisterableQueryReturnDataType.LIST_IQUERYABLE;
                default:
                    return RegisterableQueryReturnDataType.IQUERYABLE;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public guid StorageDomainId {
            get {
                return this.storageDomainIdField;
            }
            set {
                if ((this.storageDomainIdField != value)) {
                    this.storageDomainIdField = value;
                    this.RaisePropertyChanged("StorageDomainId");
                }
            }
        }
    }
}
