namespace VdcCommon.BusinessEntities {
    using System;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.belraro.org")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class FenceVdsManualyParameters : VdcCommon.BusinessEntities.StoragePoolParametersBase {

        private bool clearVMsField;

        public FenceVdsManualyParameters() {
        }

        public FenceVdsManualyParameters(bool clearVMs) : base(Guid.Empty)
        {
            ClearVMs = clearVMs;
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public bool ClearVMs {
            get {
                return this.clearVMsField;
            }
            set {
                if ((this.clearVMsField != value)) {
                    this.clearVMsField = value;
                    this.RaisePropertyChanged("ClearVMs");
                }
            }
        }
    }
}
