/*
 * Stores a method id and a method type, keeping the type as an enum member name and converting it
 * to and from EventNotificationMethods on each access.
 */
using System;
using System.Runtime.Serialization;

namespace VdcDAL
{
    [DataContract]
    public class event_notification_methods
    {
        private int method_idField;
        /// <summary>
        /// This holds the enum member's name as text. It is null after the parameterless
        /// constructor.
        /// </summary>
        private string method_typeField;

        public event_notification_methods()
        { 
        
        }
        public event_notification_methods(int method_id, string method_type)
        {
            this.method_idField = method_id;
            this.method_typeField = method_type;
        }

        [DataMember]
        public int method_id
        {
            get { return this.method_idField; }
            set { this.method_idField = value; }
        }

        [DataMember]
        public VdcCommon.EventNotificationMethods method_type
        {
            get
            {
                // Parsing ignores case. A null field throws ArgumentNullException, and a name that
                // is not in the enum throws ArgumentException.
                return (VdcCommon.EventNotificationMethods)Enum.Parse(typeof(VdcCommon.EventNotificationMethods), this.method_typeField, true);
            }
            set
            {
                // Enum.GetName returns null for a value with no named member, and the getter then
                // throws on the next read.
                this.method_typeField = Enum.GetName(typeof(VdcCommon.EventNotificationMethods), value);
            }
        }
    }
}
