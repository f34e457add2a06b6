namespace VdcCommon.BusinessEntities {
    using System;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.belraro.org")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class GetExistingStorageDomainListParameters : VdcCommon.BusinessEntities.VdsIdParametersBase {

        private VdcCommon.BusinessEntities.StorageType storageTypeField;

        private bool storageTypeFieldSpecified;

        private VdcCommon.BusinessEntities.StorageDomainType storageDomainTypeField;

        private bool storageDomainTypeFieldSpecified;

        private string pathField;

        private VdcCommon.BusinessEntities.StorageFormatType storageFormatTypeField;

        private bool storageFormatTypeFieldSpecified;

        public GetExistingStorageDomainListParameters()
        {
        }

        public GetExistingStorageDomainListParameters(System.Guid vdsId, StorageType storageType, StorageDomainType storageDomainType, string path)
            : base(vdsId)
        {
            this.StorageType = storageType;
            this.StorageDomainType = storageDomainType;
            this.Path = path;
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
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public VdcCommon.BusinessEntities.StorageDomainType StorageDomainType {
            get {
                return this.storageDomainTypeField;
            }
            set {
                if ((this.storageDomainTypeField.Equals(value) != true)) {
                    this.storageDomainTypeField = value;
                    this.RaisePropertyChanged("StorageDomainType");
                }
                this.storageDomainTypeFieldSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool StorageDomainTypeSpecified {
            get {
                return this.storageDomainTypeFieldSpecified;
            }
            set {
                if ((this.storageDomainTypeFieldSpecified.Equals(value) != true)) {
                    this.storageDomainTypeFieldSpecified = value;
                    this.RaisePropertyChanged("StorageDomainTypeSpecified");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
        public string Path {
            get {
                return this.pathField;
            }
            set {
                if ((this.pathField != value)) {
                    this.pathField = value;
                    this.RaisePropertyChanged("Path");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=3)]
        public VdcCommon.BusinessEntities.StorageFormatType StorageFormatType {
            get {
                return this.storageFormatTypeField;
            }
            set {
                if ((this.storageFormatTypeField.Equals(value) != true)) {
                    this.storageFormatTypeField = value;
                    this.RaisePropertyChanged("StorageFormatType");
                }
                this.storageFormatTypeFieldSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool StorageFormatTypeSpecified {
            get {
                return this.storageFormatTypeFieldSpecified;
            }
            set {
                if ((this.storageFormatTypeFieldSpecified.Equals(value) != true)) {
                    this.storageFormatTypeFieldSpecified = value;
                    this.RaisePropertyChanged("StorageFormatTypeSpecified");
                }
            }
        }
    }
}
