/*
 * Describes one audit log entry for data contract and binary serialization: when it happened, its
 * type and severity, the message, and the optional user, host, VM, template, storage pool and
 * storage domain it concerns. One constructor rebuilds an entry from stored column values and
 * casts the int codes to enums; the other makes a new entry stamped with the local current time
 * and leaves audit_log_id at zero. None of the property setters raises PropertyChanged, even
 * though the class exposes the event. QueryableId exposes audit_log_id, and
 * ChangeablePropertiesList reports no changeable properties.
 */
namespace VdcDAL
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.CompilerServices;
    using System.Runtime.Serialization;
    using ExtCollections = System.Collections.Generic;

    using VdcQueries = VdcCommon.VdcQueries;
    using VdcUtils = VdcUtils;

    [SuppressMessage("Microsoft.StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleClass",
        Justification = "Maintains all Audit Log types in one file")]
    [Serializable]
    [DataContract]
    public class AuditLog : INotifyPropertyChanged, IVdcQueryable, VdcQueries.IRegisterQueryUpdatedData
    {
        /// <summary>
        /// Zero for entries built with the new-event constructor until the id is assigned through
        /// the property.
        /// </summary>
        private long audit_log_idField;

        private System.DateTime log_timeField;

        private string messageField;

        /// <summary>
        /// Null means the entry is tied to no user; the same holds for the other nullable ids and
        /// their names.
        /// </summary>
        private System.Nullable<System.Guid> user_idField;

        private string user_nameField;

        /// <summary>
        /// Host ids are ints here, unlike the Guid ids of users, VMs and templates.
        /// </summary>
        private System.Nullable<int> vds_idField;

        private string vds_nameField;

        private System.Nullable<System.Guid> vm_templateidField;

        private string vm_template_nameField;

        private System.Nullable<System.Guid> vm_idField;

        private string vm_nameField;

        /// <summary>
        /// Backing delegate for the PropertyChanged event; only the event accessors and
        /// OnPropertyChanged touch it.
        /// </summary>
        private PropertyChangedEventHandler propertyChanged;

        public AuditLog()
        {
        }

        /// <summary>
        /// Rebuilds an entry from stored values. The storage pool and storage domain members are
        /// not set here and stay null until assigned.
        /// </summary>
        public AuditLog(long audit_log_id, System.DateTime log_time, int log_type, int severity, string message, 
                            System.Nullable<System.Guid> user_id, string user_name, System.Nullable<int> vds_id, 
                            string vds_name, System.Nullable<System.Guid> vm_id, string vm_name, System.Nullable<System.Guid> vm_template_id, 
                            string vm_template_name)
        {
            this.audit_log_idField = audit_log_id;
            this.log_timeField = log_time;
            // The int codes are cast without a range check, so a number with no matching enum
            // member is kept as that number.
            this.log_typeField = (AuditLogType)log_type;
            this.severityField = (AuditLogSeverity)severity;
            this.messageField = message;
            this.user_idField = user_id;
            this.user_nameField = user_name;
            this.vds_idField = vds_id;
            this.vds_nameField = vds_name;
            this.vm_idField = vm_id;
            this.vm_nameField = vm_name;
            this.vm_templateidField = vm_template_id;
            this.vm_template_nameField = vm_template_name;
        }

        [DataMemberAttribute]
        public long audit_log_id
        {
            get
            {
                return this.audit_log_idField;
            }

            set
            {
                this.audit_log_idField = value;
            }
        }

        [DataMemberAttribute]
        public System.DateTime log_time
        {
            get
            {
                return this.log_timeField;
            }

            set
            {
                this.log_timeField = value;
            }
        }

        [DataMemberAttribute]
        public string message
        {
            get
            {
                return this.messageField;
            }

            set
            {
                this.messageField = value;
            }
        }

        [DataMemberAttribute]
        public System.Nullable<System.Guid> user_id
        {
            get
            {
                return this.user_idField;
            }

            set
            {
                this.user_idField = value;
            }
        }

        [DataMemberAttribute]
        public string user_name
        {
            get
            {
                return this.user_nameField;
            }

            set
            {
                this.user_nameField = value;
            }
        }

        [DataMemberAttribute]
        public System.Nullable<int> vds_id
        {
            get
            {
                return this.vds_idField;
            }

            set
            {
                this.vds_idField = value;
            }
        }

        [DataMemberAttribute]
        public string vds_name
        {
            get
            {
                return this.vds_nameField;
            }

            set
            {
                this.vds_nameField = value;
            }
        }

        [DataMemberAttribute]
        public System.Nullable<System.Guid> vm_template_id
        {
            get
            {
                return this.vm_templateidField;
            }

            set
            {
                this.vm_templateidField = value;
            }
        }

        [DataMemberAttribute]
        public string vm_template_name
        {
            get
            {
                return this.vm_template_nameField;
            }

            set
            {
                this.vm_template_nameField = value;
            }
        }

        [DataMemberAttribute]
        public System.Nullable<System.Guid> vm_id
        {
            get
            {
                return this.vm_idField;
            }

            set
            {
                this.vm_idField = value;
            }
        }

        [DataMemberAttribute]
        public string vm_name
        {
            get
            {
                return this.vm_nameField;
            }

            set
            {
                this.vm_nameField = value;
            }
        }

        /// <summary>
        /// Neither constructor sets these four storage members; callers must assign them through
        /// the setters.
        /// </summary>
        [DataMemberAttribute]
        public System.Nullable<System.Guid> storage_pool_id { get; set; }

        [DataMemberAttribute]
        public string storage_pool_name { get; set; }

        [DataMemberAttribute]
        public System.Nullable<System.Guid> storage_domain_id { get; set; }

        [DataMemberAttribute]
        public string storage_domain_name { get; set; }

        #region INotifyPropertyChanged Members
        /// <summary>
        /// The Synchronized attribute makes each accessor lock on this instance, so concurrent
        /// subscribe and unsubscribe calls cannot lose a handler.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.propertyChanged += value;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.propertyChanged -= value;
            }
        }

        /// <summary>
        /// No setter in this class calls this, so subscribers are notified only when a derived
        /// class raises it.
        /// </summary>
        protected virtual void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs e)
        {
            if ((this.propertyChanged != null))
            {
                this.propertyChanged(this, e);
            }
        }

        #endregion

        /// <summary>
        /// Set by both constructors.
        /// </summary>
        private AuditLogType log_typeField;

        private AuditLogSeverity severityField;

        /// <summary>
        /// Builds a new event: log_time is the local DateTime.Now, not UTC, and audit_log_id stays
        /// 0. Unlike the other constructor, its arguments come in VM, host, template order and the
        /// type and severity are already enums.
        /// </summary>
        public AuditLog(AuditLogType al_type, AuditLogSeverity al_severity, string al_msg,
                        System.Nullable<System.Guid> al_user_id, string al_user_name,
                        System.Nullable<System.Guid> al_vm_id, string al_vm_name,
                        System.Nullable<int> al_vds_id, string al_vds_name,
                        System.Nullable<System.Guid> al_vmt_id, string al_vmt_name)
        {
            this.log_timeField = System.DateTime.Now;
            this.log_typeField = al_type;
            this.severityField = al_severity;
            this.messageField = al_msg;
            this.user_idField = al_user_id;
            this.user_nameField = al_user_name;
            this.vm_idField = al_vm_id;
            this.vm_nameField = al_vm_name;
            this.vds_idField = al_vds_id;
            this.vds_nameField = al_vds_name;
            this.vm_templateidField = al_vmt_id;
            this.vm_template_nameField = al_vmt_name;
        }

        [DataMemberAttribute]
        public AuditLogType log_type
        {
            get
            {
                return this.log_typeField;
            }

            set
            {
                this.log_typeField = value;
            }
        }

        [DataMemberAttribute]
        public AuditLogSeverity severity
        {
            get
            {
                return this.severityField;
            }

            set
            {
                this.severityField = value;
            }
        }

        #region IVdcQueryable Members

        /// <summary>
        /// Returns the long id boxed as object.
        /// </summary>
        public object QueryableId
        {
            get
            {
                return this.audit_log_id;
            }
        }

        /// <summary>
        /// Builds a new empty list on every call, so nothing is reported as changeable and changes
        /// to the returned list are lost.
        /// </summary>
        public ExtCollections.List<string> ChangeablePropertiesList
        {
            get
            {
                return new ExtCollections.List<string>();
            }
        }

        #endregion

        public override string ToString()
        {
            return VdcUtils.ObjectDescriptor.ToString(this);
        }
    }
}
