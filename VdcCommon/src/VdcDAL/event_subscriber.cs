/*
 * A subscription record linking an event name to a method id, an optional method address, a
 * subscriber Guid and a tag. Each property setter stores its value and then raises PropertyChanged
 * with the property's own name. Those names are the ones returned by ChangeablePropertiesList. The
 * constructors write fields directly, so no change events fire during construction. QueryableId
 * combines four of the fields into one string key.
 */
using System;
using System.Collections.Generic;
using VdcCommon;
using System.Runtime.Serialization;
using System.ServiceModel;
using VdcCommon.VdcQueries;
using System.ComponentModel;

namespace VdcDAL
{
    [Serializable()]
    [DataContractAttribute()]
    public class event_subscriber : IVdcQueryable, IRegisterQueryUpdatedData, INotifyPropertyChanged
    {

        private string event_up_nameField;
        private int method_idField;
        private string method_addressField;
        private System.Guid subscriber_idField;
		private string tagNameField;

        public event_subscriber()
        {
        }

        /// <summary>
        /// Stores method_address as an empty string rather than null; otherwise it matches the
        /// five-argument constructor.
        /// </summary>
        public event_subscriber(string event_up_name, int method_id, System.Guid subscriber_id, string tagName)
        {
            this.event_up_nameField = event_up_name;
            this.method_idField = method_id;
            this.method_addressField = string.Empty;
            this.subscriber_idField = subscriber_id;
			this.tagNameField = tagName;
        }

		public event_subscriber(string event_up_name, int method_id, string method_address, System.Guid subscriber_id, string tagName)
        {
            this.event_up_nameField = event_up_name;
            this.method_idField = method_id;
            this.method_addressField = method_address;
            this.subscriber_idField = subscriber_id;
			this.tagNameField = tagName;
        }


        /// <summary>
        /// The event is raised after every assignment, even when the new value equals the old one.
        /// </summary>
        [DataMemberAttribute()]
        public string event_up_name
        {
            get { return this.event_up_nameField; }
            set
            {
                this.event_up_nameField = value;
                OnPropertyChanged(new PropertyChangedEventArgs("event_up_name"));
            }
        }

        [DataMemberAttribute()]
        public int method_id
        {
            get { return this.method_idField; }
            set
            {
                this.method_idField = value;
                OnPropertyChanged(new PropertyChangedEventArgs("method_id"));
            }
        }

        [DataMemberAttribute()]
        public string method_address
        {
            get { return this.method_addressField; }
            set
            {
                this.method_addressField = value;
                OnPropertyChanged(new PropertyChangedEventArgs("method_address"));
            }
        }

        [DataMemberAttribute()]
        public System.Guid subscriber_id
        {
            get { return this.subscriber_idField; }
            set
            {
                this.subscriber_idField = value;
                OnPropertyChanged(new PropertyChangedEventArgs("subscriber_id"));
            }
        }

        [DataMemberAttribute()]
			public string tag_name
			{
				get { return this.tagNameField; }
				set
				{
					this.tagNameField = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("tag_name"));
				}
			}

        #region IVdcQueryable Members

        public object QueryableId
        {
            get 
			{ 
				// Joins event name, method id, subscriber id and tag with no separator, and leaves
				// method_address out. For example, "VmDown", 2, Guid g and a null tag give
				// "VmDown2" followed by g in its default hyphenated form.
				return string.Format("{0}{1}{2}{3}",this.event_up_nameField,this.method_idField,this.subscriber_idField,this.tagNameField==null?string.Empty:this.tagNameField);                
			}
        }

        /// <summary>
        /// Each entry matches the string a setter passes to PropertyChanged. The list is static and
        /// the getter returns it directly, so every instance shares the same list object.
        /// </summary>
        private static readonly List<string> _event_subscriberProperties = new List<string> {"event_up_name",
            "method_id","method_address","subscriber_id","tag_name"};

        public List<string> ChangeablePropertiesList
        {
            get { return _event_subscriberProperties; }
        }

        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, e);
        }
        #endregion
	}
}
