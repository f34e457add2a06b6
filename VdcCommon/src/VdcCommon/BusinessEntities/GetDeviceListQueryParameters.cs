namespace VdcCommon.BusinessEntities {
    using System;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.belraro.org")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class GetDeviceListQueryParameters : VdcCommon.BusinessEntities.VdsIdParametersBase {

        private VdcCommon.BusinessEntities.StorageType storageTypeField;

        private bool storageTypeFieldSpecified;

        public GetDeviceListQueryParameters()
        {
        }

        public GetDeviceListQueryParameters(System.Guid vdsId, StorageType storageType)
            : base(vdsId)
        {
            this.StorageType = storageType;
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public VdcCommon.BusinessEntities.StorageType StorageType {
            get {
                return this.storageTypeField;
            }
            set {
                if ((this.storageTypeField.Equals(value) != true)) {
                    this.storageTypeField = value;
                    this.RaisePropertyChanged("StorageType");
                }
                this.storageTypeFieldSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool StorageTypeSpecified {
            get {
                return this.storageTypeFieldSpecified;
            }
            set {
                if ((this.storageTypeFieldSpecified.Equals(value) != true)) {
                    this.storageTypeFieldSpecified = value;
                    this.RaisePropertyChanged("StorageTypeSpecified");
                }
            }
        }
    }
}
