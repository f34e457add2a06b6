using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;

namespace VdcCommon.BusinessEntities
{
    [GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(Namespace="http://service.engine.belraro.org")]
    [Serializable()]
    public class AuditLog : IVdcQueryable {
        
        private nguid storage_pool_idField;
        
        private string storage_pool_nameField;
        
        private nguid storage_domain_idField;
        
        private string storage_domain_nameField;
        
        private nguid vds_group_idField;
        
        private string vds_group_nameField;
        
        private long audit_log_idField;
        
        private System.DateTime log_timeField;
        
        private bool log_timeFieldSpecified;
        
        private AuditLogType log_typeField;
        
        private bool log_typeFieldSpecified;
        
        private int log_typeValueField;
        
        private string messageField;
        
        private AuditLogSeverity severityField;
        
        private bool severityFieldSpecified;
        
        private nguid user_idField;
        
        private string user_nameField;
        
        private nguid vds_idField;
        
        private string vds_nameField;
        
        private nguid vm_idField;
        
        private string vm_nameField;

        private nguid vm_template_idField;

        private string vm_template_nameField;

        [XmlIgnore]
        public override object QueryableId
        {
            get { return audit_log_id; }
        }

        [XmlIgnore]
        public override List<string> ChangeablePropertiesList
        {
            get { return new List<string>(); }
        }

        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public nguid storage_pool_id {
            get {
                return this.storage_pool_idField;
            }
            set {
                if ((this.storage_pool_idField != value)) {
                    this.storage_pool_idField = value;
                    this.RaisePropertyChanged("storage_pool_id");
                }
            }
        }
        
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public string storage_pool_name {
            get {
                return this.storage_pool_nameField;
            }
            set {
                if ((this.storage_pool_nameField != value)) {
                    this.storage_pool_nameField = value;
                    this.RaisePropertyChanged("storage_pool_name");
                }
            }
        }
        
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
        public nguid storage_domain_id {
            get {
                return this.storage_domain_idField;
            }
            set {
                if ((this.storage_domain_idField != value)) {
                    this.storage_domain_idField = value;
                    this.RaisePropertyChanged("storage_domain_id");
                }
            }
        }
        
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=3)]
        public string storage_domain_name {
            get {
                return this.storage_domain_nameField;
            }
            set {
                if ((this.storage_domain_nameField != value)) {
                    this.storage_domain_nameField = value;
                    this.RaisePropertyChanged("storage_domain_name");
                }
            }
        }
        
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=4)]
        public nguid vds_group_id {
            get {
                return this.vds_group_idField;
            }
            set {
                if ((this.vds_group_idField != value)) {
                    this.vds_group_idField = value;
                    this.RaisePropertyChanged("vds_group_id");
                }
            }
        }
        
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=5)]
        public string vds_group_name {
            get {
                return this.vds_group_nameField;
            }
            set {
                if ((this.vds_group_nameField != value)) {
                    this.vds_group_nameField = value;
                    this.RaisePropertyChanged("vds_group_name");
                }
            }
        }
        
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=6)]
        public long audit_log_id {
            get {
                return this.audit_log_idField;
            }
            set {
                if ((this.audit_log_idField.Equals(value) != true)) {
                    this.audit_log_idField = value;
                    this.RaisePropertyChanged("audit_log_id");
                }
            }
        }
        
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=7)]
        public System.DateTime log_time {
            get {
                return this.log_timeField;
            }
            set {
                if ((this.log_timeField.Equals(value) != true)) {
                    this.log_timeField = value;
                    this.RaisePropertyChanged("log_time");
                }
                this.log_timeFieldSpecified = true;
            }
        }
        
        [XmlIgnoreAttribute()]
        public bool log_timeSpecified {
            get {
                return this.log_timeFieldSpecified;
            }
            set {
                if ((this.log_timeFieldSpecified.Equals(value) != true)) {
                    this.log_timeFieldSpecified = value;
                    this.RaisePropertyChanged("log_timeSpecified");
                }
            }
        }
        
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=8)]
        public AuditLogType log_type {
            get {
                return this.log_typeField;
            }
            set {
                if ((this.log_typeField.Equals(value) != true)) {
                    this.log_typeField = value;
                    this.RaisePropertyChanged("log_type");
                }
                this.log_typeFieldSpecified = true;
            }
        }
        
        [XmlIgnoreAttribute()]
        public bool log_typeSpecified {
            get {
                return this.log_typeFieldSpecified;
            }
            set {
                if ((this.log_typeFieldSpecified.Equals(value) != true)) {
                    this.log_typeFieldSpecified = value;
                    this.RaisePropertyChanged("log_typeSpecified");
                }
            }
        }
        
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=9)]
        public int log_typeValue {
            get {
                return this.log_typeValueField;
            }
            set {
                if ((this.log_typeValueField.Equals(value) != true)) {
                    this.log_typeValueField = value;
                    this.RaisePropertyChanged("log_typeValue");
                }
            }
        }
        
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=10)]
        public string message {
            get {
                return this.messageField;
            }
            set {
                if ((this.messageField != value)) {
                    this.messageField = value;
                    this.RaisePropertyChanged("message");
                }
            }
        }
        
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=11)]
        public AuditLogSeverity severity {
            get {
                return this.severityField;
            }
            set {
                if ((this.severityField.Equals(value) != true)) {
                    this.severityField = value;
                    this.RaisePropertyChanged("severity");
                }
                this.severityFieldSpecified = true;
            }
        }
        
        [XmlIgnoreAttribute()]
        public bool severitySpecified {
            get {
                return this.severityFieldSpecified;
            }
            set {
                if ((this.severityFieldSpecified.Equals(value) != true)) {
                    this.severityFieldSpecified = value;
                    this.RaisePropertyChanged("severitySpecified");
                }
            }
        }
        
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=12)]
        public nguid user_id {
            get {
                return this.user_idField;
            }
            set {
                if ((this.user_idField != value)) {
                    this.user_idField = value;
                    this.RaisePropertyChanged("user_id");
                }
            }
        }
        
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=13)]
        public string user_name {
            get {
                return this.user_nameField;
            }
            set {
                if ((this.user_nameField != value)) {
                    this.user_nameField = value;
                    this.RaisePropertyChanged("user_name");
                }
            }
        }
        
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true, Order=14)]
        public nguid vds_id {
            get {
                return this.vds_idField;
            }
            set {
                if ((this.vds_idField != value)) {
                    this.vds_idField = value;
                    this.RaisePropertyChanged("vds_id");
                }
            }
        }
        
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=15)]
        public string vds_name {
            get {
                return this.vds_nameField;
            }
            set {
                if ((this.vds_nameField != value)) {
                    this.vds_nameField = value;
                    this.RaisePropertyChanged("vds_name");
                }
            }
        }
        
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=16)]
        public nguid vm_id {
            get {
                return this.vm_idField;
            }
            set {
                if ((this.vm_idField != value)) {
                    this.vm_idField = value;
                    this.RaisePropertyChanged("vm_id");
                }
            }
        }
        
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=17)]
        public string vm_name {
            get {
                return this.vm_nameField;
            }
            set {
                if ((this.vm_nameField != value)) {
                    this.vm_nameField = value;
                    this.RaisePropertyChanged("vm_name");
                }
            }
        }

        [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 18)]
        public nguid vm_template_id
        {
            get
            {
                return this.vm_template_idField;
            }
            set
            {
                if ((this.vm_template_idField != value))
                {
                    this.vm_template_idField = value;
                    this.RaisePropertyChanged("vm_template_id");
                }
            }
        }

        [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 19)]
        public string vm_template_name
        {
            get
            {
                return this.vm_template_nameField;
            }
            set
            {
                if ((this.vm_template_nameField != value))
                {
                    this.vm_template_nameField = value;
                    this.RaisePropertyChanged("vm_template_name");
                }
            }
        }
    }

    [GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(Namespace="http://service.engine.belraro.org")]
    [Serializable()]
    [XmlIncludeAttribute(typeof(MaintananceVdsParameters))]
    [XmlIncludeAttribute(typeof(UpdateNetworkToVdsParameters))]
    [XmlIncludeAttribute(typeof(InstallVdsParameters))]
    [XmlIncludeAttribute(typeof(ApproveVdsParameters))]
    [XmlIncludeAttribute(typeof(VdsShutdownParameters))]
    [XmlIncludeAttribute(typeof(VdsOperationActionParameters))]
    [XmlIncludeAttribute(typeof(UpdateVdsActionParameters))]
    [XmlIncludeAttribute(typeof(AddVdsActionParameters))]
    [XmlIncludeAttribute(typeof(FenceVdsActionParameters))]
    [XmlIncludeAttribute(typeof(VdsClusterParameters))]
    [XmlIncludeAttribute(typeof(ChangeVDSClusterParameters))]
    [XmlIncludeAttribute(typeof(AddBondParameters))]
    [XmlIncludeAttribute(typeof(RemoveBondParameters))]
    [XmlIncludeAttribute(typeof(AttachNetworkToVdsParameters))]
    public class VdsActionParameters : VdcActionParametersBase {
        
        private guid vdsIdField;
        public VdsActionParameters()
        {
        }
        public VdsActionParameters(Guid vdsId)
        {
            this.VdsId = (guid)vdsId;
        }
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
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
    }

    [GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(Namespace="http://service.engine.belraro.org")]
    [Serializable()]
    public class FenceVdsActionParameters : VdsActionParameters {
        
        private FenceActionType _actionField;
        
        private bool _actionFieldSpecified;
        public FenceVdsActionParameters() : base()
        {
        }
        public FenceVdsActionParameters(Guid vdsId, FenceActionType action) : base(vdsId)
        {
           this._action = action;
        }
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public FenceActionType _action {
            get {
                return this._actionField;
            }
            set {
                if ((this._actionField.Equals(value) != true)) {
                    this._actionField = value;
                    this.RaisePropertyChanged("_action");
                }
                this._actionFieldSpecified = true;
            }
        }
        
        [XmlIgnoreAttribute()]
        public bool _actionSpecified {
            get {
                return this._actionFieldSpecified;
            }
            set {
                if ((this._actionFieldSpecified.Equals(value) != true)) {
                    this._actionFieldSpecified = value;
                    this.RaisePropertyChanged("_actionSpecified");
                }
            }
        }
    }

    [GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(Namespace="http://service.engine.belraro.org")]
    [Serializable()]
    [XmlIncludeAttribute(typeof(ApproveVdsParameters))]
    public class InstallVdsParameters : VdsActionParameters {
        
        private string rootPasswordField;
        
        private bool isReinstallOrUpgradeField;
        
        private string belraRoIsoFileField;
        
        private bool overrideFirewallField;
        public InstallVdsParameters() : base()
        {
        }
        public InstallVdsParameters(Guid vdsId, string password) : base(vdsId)
        {
           RootPassword = password;
        }
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public string RootPassword {
            get {
                return this.rootPasswordField;
            }
            set {
                if ((this.rootPasswordField != value)) {
                    this.rootPasswordField = value;
                    this.RaisePropertyChanged("RootPassword");
                }
            }
        }
        
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public bool IsReinstallOrUpgrade {
            get {
                return this.isReinstallOrUpgradeField;
            }
            set {
                if ((this.isReinstallOrUpgradeField.Equals(value) != true)) {
                    this.isReinstallOrUpgradeField = value;
                    this.RaisePropertyChanged("IsReinstallOrUpgrade");
                }
            }
        }
        
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
        public string belraRoIsoFile {
            get {
                return this.belraRoIsoFileField;
            }
            set {
                if ((this.belraRoIsoFileField != value)) {
                    this.belraRoIsoFileField = value;
                    this.RaisePropertyChanged("belraRoIsoFile");
                }
            }
        }
        
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=3)]
        public bool OverrideFirewall {
            get {
                return this.overrideFirewallField;
            }
            set {
                if ((this.overrideFirewallField.Equals(value) != true)) {
                    this.overrideFirewallField = value;
                    this.RaisePropertyChanged("OverrideFirewall");
                }
            }
        }
    }

    [GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(Namespace="http://service.engine.belraro.org")]
    [Serializable()]
    public class ApproveVdsParameters : InstallVdsParameters {
        public ApproveVdsParameters() : base()
        {
        }
        public ApproveVdsParameters(Guid vdsId) : base(vdsId, string.Empty)
        {

        }
    }

    [GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(Namespace="http://service.engine.belraro.org")]
    [Serializable()]
    [XmlIncludeAttribute(typeof(UpdateVdsActionParameters))]
    [XmlIncludeAttribute(typeof(AddVdsActionParameters))]
    public class VdsOperationActionParameters : VdsActionParameters {
        
        private string rootPasswordField;
        
        private bool overrideFirewallField;
        
        private VDS vdsField;
        public VdsOperationActionParameters() : base()
        {
        }
        public VdsOperationActionParameters(VDS Vds, string rootPassword)
            : base((Guid)Vds.vds_id)
        {
            if (Vds.ManagmentIp == string.Empty)
                Vds.ManagmentIp = null;
            this.vds = Vds;
            this.RootPassword = rootPassword;
        }
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public string RootPassword {
            get {
                return this.rootPasswordField;
            }
            set {
                if ((this.rootPasswordField != value)) {
                    this.rootPasswordField = value;
                    this.RaisePropertyChanged("RootPassword");
                }
            }
        }
        
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public bool OverrideFirewall {
            get {
                return this.overrideFirewallField;
            }
            set {
                if ((this.overrideFirewallField.Equals(value) != true)) {
                    this.overrideFirewallField = value;
                    this.RaisePropertyChanged("OverrideFirewall");
                }
            }
        }
        
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
        public VDS vds {
            get {
                return this.vdsField;
            }
            set {
                if ((object.ReferenceEquals(this.vdsField, value) != true)) {
                    this.vdsField = value;
                    this.RaisePropertyChanged("vds");
                }
            }
        }
    }

    [GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(Namespace="http://service.engine.belraro.org")]
    [Serializable()]
    public class MaintananceNumberOfVdssParameters : VdcActionParametersBase {
        
        private guid[] _vdsIdListField;
        
        private bool _isInternalField;
        public MaintananceNumberOfVdssParameters()
        {
        }
        public MaintananceNumberOfVdssParameters(IEnumerable<guid> vdsIdList, bool isInternal)
        {
            _vdsIdList = vdsIdList.ToArray();
            _isInternal = isInternal;
        }
        [XmlElementAttribute("_vdsIdList", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public guid[] _vdsIdList {
            get {
                if (_vdsIdListField == null) return new guid[0]; return this._vdsIdListField;
            }
            set {
                if ((object.ReferenceEquals(this._vdsIdListField, value) != true)) {
                    this._vdsIdListField = value;
                    this.RaisePropertyChanged("_vdsIdList");
                }
            }
        }
        
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public bool _isInternal {
            get {
                return this._isInternalField;
            }
            set {
                if ((this._isInternalField.Equals(value) != true)) {
                    this._isInternalField = value;
                    this.RaisePropertyChanged("_isInternal");
                }
            }
        }
    }

    [GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(Namespace="http://service.engine.belraro.org")]
    [Serializable()]
    public class AsyncTaskStatus : object, INotifyPropertyChanged {
        
        private AsyncTaskStatusEnum statusField;
        
        private bool statusFieldSpecified;
        
        private AsyncTaskResultEnum resultField;
        
        private bool resultFieldSpecified;
        
        private string messageField;
        [XmlIgnoreAttribute()]
        public bool TaskIsRunning
        {
            get
            {
                return Status != AsyncTaskStatusEnum.finished && Status != AsyncTaskStatusEnum.unknown;
            }
        }
        [XmlIgnoreAttribute()]
        public bool TaskEndedSuccessfully
        {
            get
            {
                return Status == AsyncTaskStatusEnum.finished && Result == AsyncTaskResultEnum.success;
            }
        }
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public AsyncTaskStatusEnum Status {
            get {
                return this.statusField;
            }
            set {
                if ((this.statusField.Equals(value) != true)) {
                    this.statusField = value;
                    this.RaisePropertyChanged("Status");
                }
                this.statusFieldSpecified = true;
            }
        }
        
        [XmlIgnoreAttribute()]
        public bool StatusSpecified {
            get {
                return this.statusFieldSpecified;
            }
            set {
                if ((this.statusFieldSpecified.Equals(value) != true)) {
                    this.statusFieldSpecified = value;
                    this.RaisePropertyChanged("StatusSpecified");
                }
            }
        }
        
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public AsyncTaskResultEnum Result {
            get {
                return this.resultField;
            }
            set {
                if ((this.resultField.Equals(value) != true)) {
                    this.resultField = value;
                    this.RaisePropertyChanged("Result");
                }
                this.resultFieldSpecified = true;
            }
        }
        
        [XmlIgnoreAttribute()]
        public bool ResultSpecified {
            get {
                return this.resultFieldSpecified;
            }
            set {
                if ((this.resultFieldSpecified.Equals(value) != true)) {
                    this.resultFieldSpecified = value;
                    this.RaisePropertyChanged("ResultSpecified");
                }
            }
        }
        
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
        public string Message {
            get {
                return this.messageField;
            }
            set {
                if ((this.messageField != value)) {
                    this.messageField = value;
                    this.RaisePropertyChanged("Message");
                }
            }
        }
        
        public event PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
