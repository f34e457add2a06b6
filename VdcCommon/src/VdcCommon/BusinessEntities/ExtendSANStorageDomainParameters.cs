namespace VdcCommon.BusinessEntities {
    using System;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.belraro.org")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ExtendSANStorageDomainParameters : VdcCommon.BusinessEntities.StorageDomainParametersBase {

        private string[] lunIdsField;

        private VdcCommon.BusinessEntities.LUNs[] privateLunsListField;
        public ExtendSANStorageDomainParameters() {
        }

        public ExtendSANStorageDomainParameters(System.Guid storageDomainId, System.Collections.Generic.List<string> lunIds) : base(storageDomainId)
        {
            LunIds = lunIds.ToArray();
        }

        [System.Xml.Serialization.XmlElementAttribute("LunIds", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public string[] LunIds {
            get {
                if ((this.lunIdsField == null)) {
                    return new string[0];
                }
                else {
                    return this.lunIdsField;
                }
            }
            set {
                if ((this.lunIdsField != value)) {
                    this.lunIdsField = value;
                    this.RaisePropertyChanged("LunIds");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("privateLunsList", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public VdcCommon.BusinessEntities.LUNs[] privateLunsList {
            get {
                if ((this.privateLunsListField == null)) {
                    return new VdcCommon.BusinessEntities.LUNs[0];
                }
                else {
                    return this.privateLunsListField;
                }
            }
            set {
                if ((this.privateLunsListField != value)) {
                    this.privateLunsListField = value;
                    this.RaisePropertyChanged("privateLunsList");
                }
            }
        }
    }
}
