namespace VdcCommon.BusinessEntities {
    using System;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.belraro.org")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class StorageDomainAndPoolQueryParameters : VdcCommon.BusinessEntities.StorageDomainQueryParametersBase {

        private guid storagePoolIdField;

        public override RegisterableQueryReturnDataType GetReturnedDataTypeByVdcQueryType(VdcQueryType queryType)
        {
            return RegisterableQueryReturnDataType.IQUERYABLE;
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

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.belraro.org")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class StorageServerConnectionQueryParametersBase : VdcCommon.BusinessEntities.VdcQueryParametersBase {
        private string serverConnectionIdField;
        public StorageServerConnectionQueryParametersBase()
        {
        }

        public StorageServerConnectionQueryParametersBase(string serverConnectionId)
        {
            this.ServerConnectionId = serverConnectionId;
        }

        public override RegisterableQueryReturnDataType GetReturnedDataTypeByVdcQueryType(VdcQueryType queryType)
        {
            return RegisterableQueryReturnDataType.UNDEFINED;
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public string ServerConnectionId {
            get {
                return this.serverConnectionIdField;
            }
            set {
                if ((this.serverConnectionIdField != value)) {
                    this.serverConnectionIdField = value;
                    this.RaisePropertyChanged("ServerConnectionId");
                }
            }
        }
    }
}
