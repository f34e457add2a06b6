/*
 * Pairs a "down" event name with an "up" event name and their integer ids. The two-name
 * constructor derives each id by parsing its name as an AuditLogType member. A parse failure is
 * logged rather than thrown, so construction always completes. The parameterless constructor and
 * the setters let a serializer fill the four values independently. No setter re-derives an id from
 * a name.
 */
using System;
using System.Runtime.Serialization;
using VdcCommon;
using VdcUtils;


namespace VdcDAL
{
    [DataContractAttribute()]
   public class event_map
    {
        private int event_down_idField;
        private int event_up_idField;
        private string event_up_nameField;
        private string event_down_nameField;


        public event_map()
        {
        }

        public event_map(string event_down_name, string event_up_name)
        {
            event_down_nameField = event_down_name;
            event_up_nameField = event_up_name;
			try
			{
				 // Enum.Parse with ignoreCase true accepts a member name in any casing, or a
				 // numeric string. A null or unknown name throws, and the exception is caught
				 // below.
				 event_down_idField = (int)(AuditLogType)Enum.Parse(typeof(AuditLogType), event_down_name, true);
                 event_up_idField = (int)(AuditLogType)Enum.Parse(typeof(AuditLogType), event_up_name, true);
			}
			catch (Exception ex)
			{
                // The names are already stored at this point. If the down name parsed but the up
                // name failed, event_down_id keeps its parsed value and event_up_id stays 0.
                QLogger.Instance.ErrorFormat("Could not find events {0},{1}\n{2}", event_down_name, event_up_name, ex);
			}
        }

        /// <summary>
        /// Only these properties carry DataMember, so serialization reads and writes through them
        /// rather than through the backing fields.
        /// </summary>
        [DataMemberAttribute()]
        public int event_down_id
        {
            get
            {
                return this.event_down_idField;
            }
            set
            {
                this.event_down_idField = value;
            }
        }

        [DataMemberAttribute()]
        public int event_up_id
        {
            get
            {
                return this.event_up_idField;
            }
            set
            {
                this.event_up_idField = value;
            }
        }

        [DataMemberAttribute()]
        public string event_up_name
        {
            get
            {
                return this.event_up_nameField;
            }
            set
            {
                this.event_up_nameField = value;
            }
        }

        [DataMemberAttribute()]
        public string event_down_name
        {
            get
            {
                return this.event_down_nameField;
            }
            set
            {
                this.event_down_nameField = value;
            }
        }
      
    }
}
