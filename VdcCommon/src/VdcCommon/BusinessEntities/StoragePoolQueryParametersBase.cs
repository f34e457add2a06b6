namespace VdcCommon.BusinessEntities {
    using System;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.belraro.org")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class StoragePoolQueryParametersBase : VdcCommon.BusinessEntities.VdcQueryParametersBase {
        private guid storagePoolIdField;

        public StoragePoolQueryParametersBase()
        {
        }

        public StoragePoolQueryParametersBase(Guid storagePoolId)
        {
            StoragePoolId = storagePoolId;
        }

        public override RegisterableQueryReturnDataType GetReturnedDataTypeByVdcQueryType(VdcQueryType queryType)
        {
            switch (queryType)
            {
                case VdcQueryType.GetStoragePoolById:
                    return RegisterableQueryReturnDataType.IQUERYABLE;
                case VdcQueryType.GetVdsGroupsByStoragePoolId:
                case VdcQueryType.GetStorageDomainsByStoragePoolId:
                    return RegisterableQueryReturnDataType.LIST_IQUERYABLE;
                default:
                    return RegisterableQueryReturnDataType.UNDEFINED;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public guid StoragePoolId {
            get {
                return this.storagePoolIdField;
            }
            set {
                if ((this.storagePoolIdField != value)) {
                    this.storagePoolIdField = value;
                    this.RaisePropertyChanged("StoragePoolId");
                }
            }
        }
    }
}
