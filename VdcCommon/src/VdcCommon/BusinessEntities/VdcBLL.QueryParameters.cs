namespace VdcCommon.BusinessEntities {
    using System;
    using System.Xml.Serialization;
    using VdcCommon;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.ovirt.org")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class UIQueryParametersBase : VdcQueryParametersBase {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.ovirt.org")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class GetDomainListParameters : VdcQueryParametersBase {
        
        private bool filterInternalDomainField;
        
        public GetDomainListParameters() {
            this.filterInternalDomainField = false;
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public bool FilterInternalDomain {
            get {
                return this.filterInternalDomainField;
            }
            set {
                if ((this.filterInternalDomainField != value)) {
                    this.filterInternalDomainField = value;
                    this.RaisePropertyChanged("FilterInternalDomain");
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.ovirt.org")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class GetEntitiesWithPermittedActionParameters : VdcQueryParametersBase {
        
        private ActionGroup actionGroupField;
        
        private bool actionGroupFieldSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public ActionGroup ActionGroup {
            get {
                return this.actionGroupField;
            }
            set {
                if ((this.actionGroupField != value)) {
                    this.actionGroupField = value;
                    this.RaisePropertyChanged("ActionGroup");
                }
                this.actionGroupFieldSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ActionGroupSpecified {
            get {
                return this.actionGroupFieldSpecified;
            }
            set {
                if ((this.actionGroupFieldSpecified != value)) {
                    this.actionGroupFieldSpecified = value;
                    this.RaisePropertyChanged("ActionGroupSpecified");
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.ovirt.org")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class GetLunsByVgIdParameters : VdcQueryParametersBase {
        
        private string vgIdField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public string VgId {
            get {
                return this.vgIdField;
            }
            set {
                if ((this.vgIdField != value)) {
                    this.vgIdField = value;
                    this.RaisePropertyChanged("VgId");
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.ovirt.org")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class GetVdsHooksByIdParameters : VdcQueryParametersBase {
        
        private guid vdsIdField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public guid VdsId {
            get {
                return this.vdsIdField;
            }
            set {
                if ((this.vdsIdField != value)) {
                    this.vdsIdField = value;
                    this.RaisePropertyChanged("VdsId");
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.ovirt.org")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class GetByUserIdParameters : VdcQueryParametersBase {
        
        private guid userIdField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public guid userId {
            get {
                return this.userIdField;
            }
            set {
                if ((this.userIdField != value)) {
                    this.userIdField = value;
                    this.RaisePropertyChanged("userId");
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.ovirt.org")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class GetPermissionsForObjectParameters : VdcQueryParametersBase {
        
        private guid objectIdField;
        
        private bool directOnlyField;
        
        private VdcObjectType vdcObjectTypeField;
        
        private bool vdcObjectTypeFieldSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public guid ObjectId {
            get {
                return this.objectIdField;
            }
            set {
                if ((this.objectIdField != value)) {
                    this.objectIdField = value;
                    this.RaisePropertyChanged("ObjectId");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public bool DirectOnly {
            get {
                return this.directOnlyField;
            }
            set {
                if ((this.directOnlyField != value)) {
                    this.directOnlyField = value;
                    this.RaisePropertyChanged("DirectOnly");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
        public VdcObjectType VdcObjectType {
            get {
                return this.vdcObjectTypeField;
            }
            set {
                if ((this.vdcObjectTypeField != value)) {
                    this.vdcObjectTypeField = value;
                    this.RaisePropertyChanged("VdcObjectType");
                }
                this.vdcObjectTypeFieldSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool VdcObjectTypeSpecified {
            get {
                return this.vdcObjectTypeFieldSpecified;
            }
            set {
                if ((this.vdcObjectTypeFieldSpecified != value)) {
                    this.vdcObjectTypeFieldSpecified = value;
                    this.RaisePropertyChanged("VdcObjectTypeSpecified");
                }
            }
        }
    }
}
