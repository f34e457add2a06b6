namespace VdcCommon.BusinessEntities {
    using System;
    

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.belraro.org")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class GetNewVdsFenceStatusParameters : VdcQueryParametersBase {
        
        private guid vdsIdField;

        private guid storagePoolIdField;

        private string managementIpField;

        private VdcCommon.BusinessEntities.valueObjectMap fencingOptionsField;

        private string pmTypeField;

        private string userField;

        private string passwordField;

        private bool isNewHostField;

        public GetNewVdsFenceStatusParameters() {
            this.StoragePoolId = (guid)System.Guid.Empty;
        }

        public override RegisterableQueryReturnDataType GetReturnedDataTypeByVdcQueryType(VdcQueryType queryType) {
            return RegisterableQueryReturnDataType.IQUERYABLE;
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public guid VdsId {
            get {
                return this.vdsIdField;
            }
            set {
                if (((nguid)this.vdsIdField != (nguid)value)) {
                    this.vdsIdField = value;
                    this.RaisePropertyChanged("VdsId");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=1, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public guid StoragePoolId {
            get {
                return this.storagePoolIdField;
            }
            set {
                if (((nguid)this.storagePoolIdField != (nguid)value)) {
                    this.storagePoolIdField = value;
                    this.RaisePropertyChanged("StoragePoolId");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=2, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ManagementIp {
            get {
                return this.managementIpField;
            }
            set {
                if ((this.managementIpField != value)) {
                    this.managementIpField = value;
                    this.RaisePropertyChanged("ManagementIp");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=3, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public VdcCommon.BusinessEntities.valueObjectMap FencingOptions {
            get {
                return this.fencingOptionsField;
            }
            set {
                if ((object.ReferenceEquals(this.fencingOptionsField, value) != true)) {
                    this.fencingOptionsField = value;
                    this.RaisePropertyChanged("FencingOptions");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=4, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PmType {
            get {
                return this.pmTypeField;
            }
            set {
                if ((this.pmTypeField != value)) {
                    this.pmTypeField = value;
                    this.RaisePropertyChanged("PmType");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=5, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string User {
            get {
                return this.userField;
            }
            set {
                if ((this.userField != value)) {
                    this.userField = value;
                    this.RaisePropertyChanged("User");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=6, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Password {
            get {
                return this.passwordField;
            }
            set {
                if ((this.passwordField != value)) {
                    this.passwordField = value;
                    this.RaisePropertyChanged("Password");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=7, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool IsNewHost {
            get {
                return this.isNewHostField;
            }
            set {
                if ((this.isNewHostField.Equals(value) != true)) {
                    this.isNewHostField = value;
                    this.RaisePropertyChanged("IsNewHost");
                }
            }
        }
    }
}
