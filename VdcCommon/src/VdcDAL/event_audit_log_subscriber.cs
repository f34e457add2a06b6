/*
 * A flat record that joins one event subscription with one audit log entry. The subscription part
 * holds the event type, the subscriber, the method id and address, and a tag name. The log part
 * holds ids and names for the user, VM, VM template, vds, storage pool and storage domain, plus
 * the time, severity and message. The private fields are not DataMember; the properties are, so
 * the underscored property names are the contract member names. Every property just reads or
 * writes its field, with no checks.
 */
using System;
using System.Runtime.Serialization;


namespace VdcDAL
{
    [DataContract]
    public  class event_audit_log_subscriber
    {
        private int event_typeField;

        private System.Guid subscriber_idField;

        private string event_up_nameField;

        private int method_idField;

        private string method_addressField;

        private string tag_nameField;

        private long audit_log_idField;

        /// <summary>
        /// Nullable, so an entry with no user carries null rather than Guid.Empty. The vm_id and
        /// vm_template_id fields work the same way.
        /// </summary>
        private System.Nullable<System.Guid> user_idField;

        private string user_nameField;

        private System.Nullable<System.Guid> vm_idField;

        private string vm_nameField;

        private System.Nullable<System.Guid> vm_template_idField;

        private string vm_template_nameField;

        /// <summary>
        /// Unlike the other ids, vds is identified by a nullable int rather than a Guid.
        /// </summary>
        private Nullable<int> vds_idField;

        private string vds_nameField;

        /// <summary>
        /// Not nullable: when no pool is given this is Guid.Empty, not null. storage_domain_id
        /// behaves the same way.
        /// </summary>
        private System.Guid storage_pool_idField;

        private string storage_pool_nameField;
    
        private System.Guid storage_domain_idField;

        private string storage_domain_nameField;

        /// <summary>
        /// When never set this is DateTime.MinValue. The DateTime kind of any value given is kept
        /// unchanged.
        /// </summary>
        private System.DateTime log_timeField;

        private int severityField;

        private string messageField;

        /// <summary>
        /// Leaves strings null, ints and the long zero, Guid ids empty, nullable ids null, and
        /// log_time at DateTime.MinValue.
        /// </summary>
        public event_audit_log_subscriber()
        {
        }
        /// <summary>
        /// storage_pool_id, storage_pool_name, storage_domain_id and storage_domain_name are taken
        /// as arguments and stored, like the other arguments.
        /// </summary>
        public event_audit_log_subscriber(int event_type, System.Guid subscriber_id, string event_up_name, int method_id, string method_address, string tag_name, long audit_log_id, Nullable<System.Guid> user_id, string user_name, Nullable<System.Guid> vm_id, string vm_name, Nullable<System.Guid> vm_template_id, string vm_template_name, Nullable<int> vds_id, string vds_name, System.Guid storage_pool_id, string storage_pool_name, System.Guid storage_domain_id, string storage_domain_name, System.DateTime log_time, int severity, string message)
        {
            this.event_typeField = event_type;
            this.subscriber_idField = subscriber_id;
            this.event_up_nameField = event_up_name;
            this.method_idField = method_id;
            this.method_addressField = method_address;
            this.tag_nameField = tag_name;
            this.audit_log_idField = audit_log_id;
            this.user_idField = user_id;
            this.user_nameField = user_name;
            this.vm_idField = vm_id;
            this.vm_nameField = vm_name;
            this.vm_template_idField = vm_template_id;
            this.vm_template_nameField = vm_template_name;
            this.vds_idField = vds_id;
            this.vds_nameField = vds_name;
            this.storage_pool_idField = storage_pool_id;
            this.storage_pool_nameField = storage_pool_name;
            this.storage_domain_idField = storage_domain_id;
            this.storage_domain_nameField = storage_domain_name;
            this.log_timeField = log_time;
            this.severityField = severity;
            this.messageField = message;
        }

        /// <summary>
        /// The DataMember attribute sits on each property, so serialization reads and writes
        /// through these accessors rather than through the fields.
        /// </summary>
        [DataMember]
        public int event_type
        {

            get { return this.event_typeField; }
            set { this.event_typeField = value; }
        }

        [DataMember]
        public System.Guid subscriber_id
        {

            get { return this.subscriber_idField; }

            set { this.subscriber_idField = value; }
        }

        [DataMember]
        public string event_up_name
        {

            get { return this.event_up_nameField; }

            set { this.event_up_nameField = value; }
        }

        [DataMember]
        public int method_id
        {

            get { return this.method_idField; }

            set { this.method_idField = value; }
        }

        [DataMember]
        public string method_address
        {

            get { return this.method_addressField; }

            set { this.method_addressField = value; }
        }

        [DataMember]
        public string tag_name
        {

            get { return this.tag_nameField; }

            set { this.tag_nameField = value; }
        }

        /// <summary>
        /// A long, unlike the int ids and codes around it.
        /// </summary>
        [DataMember]
        public long audit_log_id
        {

            get { return this.audit_log_idField; }

            set { this.audit_log_idField = value; }
        }

        [DataMember]
        public Nullable<System.Guid> user_id
        {

            get { return this.user_idField; }

            set { this.user_idField = value; }
        }

        [DataMember]
        public string user_name
        {

            get { return this.user_nameField; }

            set { this.user_nameField = value; }
        }

        [DataMember]
        public Nullable<System.Guid> vm_id
        {

            get { return this.vm_idField; }

            set { this.vm_idField = value; }
        }

        [DataMember]
        public string vm_name
        {

            get { return this.vm_nameField; }

            set { this.vm_nameField = value; }
        }

        [DataMember]
        public Nullable<System.Guid> vm_template_id
        {

            get { return this.vm_template_idField; }

            set { this.vm_template_idField = value; }
        }

        [DataMember]
        public string vm_template_name
        {

            get { return this.vm_template_nameField; }

            set { this.vm_template_nameField = value; }
        }

        /// <summary>
        /// Nullable&lt;int&gt;, so a missing vds reads as null, not 0.
        /// </summary>
        [DataMember]
        public Nullable<int> vds_id
        {

            get { return this.vds_idField; }

            set { this.vds_idField = value; }
        }

        [DataMember]
        public string vds_name
        {

            get { return this.vds_nameField; }

            set { this.vds_nameField = value; }
        }

        [DataMember]
        public System.Guid storage_pool_id
        {

            get { return this.storage_pool_idField; }

            set { this.storage_pool_idField = value; }
        }

        [DataMember]
        public string storage_pool_name
        {

            get { return this.storage_pool_nameField; }

            set { this.storage_pool_nameField = value; }
        }

        [DataMember]
        public System.Guid storage_domain_id
        {

            get { return this.storage_domain_idField; }

            set { this.storage_domain_idField = value; }
        }

        [DataMember]
        public string storage_domain_name
        {

            get { return this.storage_domain_nameField; }

            set { this.storage_domain_nameField = value; }
        }

        [DataMember]
        public System.DateTime log_time
        {

            get { return this.log_timeField; }

            set { this.log_timeField = value; }
        }

        /// <summary>
        /// Stored as a raw int with no range check; what each number means is left to the code that
        /// reads it.
        /// </summary>
        [DataMember]
        public int severity
        {

            get { return this.severityField; }

            set { this.severityField = value; }
        }

        /// <summary>
        /// The message text is stored as given; null is allowed.
        /// </summary>
        [DataMember]
        public string message
        {

            get { return this.messageField; }

            set { this.messageField = value; }
        }
		}
    }
