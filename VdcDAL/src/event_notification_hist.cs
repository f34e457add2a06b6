namespace VdcDAL
{
    /// <summary>
    /// One notification sent (or failed) to a subscriber for an audit log event.
    /// </summary>
    [System.Serializable()]
    public class event_notification_hist
    {
        /// <summary>
        /// A new instance has audit_log_id 0, an empty subscriber_id Guid, DateTime.MinValue in
        /// sent_at and false in status until each is set.
        /// </summary>
        private long audit_log_idField;
        private string event_nameField;
        private string method_typeField;
        /// <summary>
        /// Only a string is held here; nothing ties reason to status.
        /// </summary>
        private string reasonField;
        private System.DateTime sent_atField;
        private bool statusField;
        private System.Guid subscriber_idField;

        public event_notification_hist()
        {
        }

        public long audit_log_id
        {
            get { return this.audit_log_idField; }
            set { this.audit_log_idField = value; }
        }

        public string event_name
        {
            get { return this.event_nameField; }
            set { this.event_nameField = value; }
        }

        public string method_type
        {
            get { return this.method_typeField; }
            set { this.method_typeField = value; }
        }

        public string reason
        {
            get { return this.reasonField; }
            set { this.reasonField = value; }
        }

        public System.DateTime sent_at
        {
            get { return this.sent_atField; }
            set { this.sent_atField = value; }
        }

        public bool status
        {
            get { return this.statusField; }
            set { this.statusField = value; }
        }

        public System.Guid subscriber_id
        {
            get { return this.subscriber_idField; }
            set { this.subscriber_idField = value; }
        }
    }
}
