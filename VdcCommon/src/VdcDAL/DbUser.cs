/*
 * User record with property-change notification, filled either field by field or from an AdUser.
 * DbUserBase owns the PropertyChanged event. The setters for groups, name, surname, username,
 * session_count and IsLogedin raise it; the other setters stay silent. Setting session_count also
 * sets IsLogedin to session_count > 0. The class also exposes a derived active/inactive status, a
 * group test based on an empty username, a shared list of changeable property names, and a shallow
 * Clone.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using VdcCommon.VdcQueries;

namespace VdcDAL
{
    [Serializable]
    [DataContract]
    public class DbUserBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Sends the event with this object as sender; with no subscribers nothing happens.
        /// </summary>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, e);
        }
    }

    [Serializable]
    [DataContract]
    public class DbUser : DbUserBase, IVdcQueryable, IRegisterQueryUpdatedData,ICloneable
    {

        private string departmentField;

        private string desktop_deviceField;

        private string domainField;

        private string emailField;

        private string groupsField;

        private string nameField;

        private string noteField;

        private string roleField;

        private int statusField;

        private string surnameField;

        private string user_icon_pathField;

        private System.Guid user_idField;

        private string usernameField;

        private int session_countField;

        private bool isLogedInField;

        public DbUser()
        {
        }
        /// <summary>
        /// Assigns fields directly, so no PropertyChanged fires; IsLogedin is derived from
        /// sessionCount the same way the session_count setter derives it.
        /// </summary>
        public DbUser(string department, string desktop_device, string domain, string email, string groups, string name, string note, string role, int status, string surname, string user_icon_path, System.Guid user_id, string username, int sessionCount)
        {
            departmentField = department;
            desktop_deviceField = desktop_device;
            domainField = domain;
            emailField = email;
            groupsField = groups;
            nameField = name;
            noteField = note;
            roleField = role;
            statusField = status;
            surnameField = surname;
            user_icon_pathField = user_icon_path;
            user_idField = user_id;
            usernameField = username;
            session_countField = sessionCount;
            isLogedInField = sessionCount > 0;
        }

        [DataMember]
        public string department
        {
            get
            {
                return this.departmentField;
            }
            set
            {
                this.departmentField = value;
            }
        }

        [DataMember]
        public string desktop_device
        {
            get
            {
                return this.desktop_deviceField;
            }
            set
            {
                this.desktop_deviceField = value;
            }
        }

        [DataMember]
        public string domain
        {
            get
            {
                return this.domainField;
            }
            set
            {
                this.domainField = value;
            }
        }

        [DataMember]
        public string email
        {
            get
            {
                return this.emailField;
            }
            set
            {
                this.emailField = value;
            }
        }

        [DataMember]
        public string groups
        {
            get
            {
                return this.groupsField;
            }
            set
            {
                this.groupsField = value;
                OnPropertyChanged(new PropertyChangedEventArgs("groups"));
            }
        }
        /// <summary>
        /// Only this setter compares before raising, so assigning the current name raises nothing.
        /// The groups, surname and username setters raise on every set.
        /// </summary>
        [DataMember]
        public string name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                if (this.nameField != value)
                {
                    this.nameField = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("name"));
                }
            }
        }

        [DataMember]
        public string note
        {
            get
            {
                return this.noteField;
            }
            set
            {
                this.noteField = value;
            }
        }

        [DataMember]
        public string role
        {
            get
            {
                return this.roleField;
            }
            set
            {
                this.roleField = value;
            }
        }

        [DataMember]
        public int status
        {
            get
            {
                return this.statusField;
            }
            set
            {
                this.statusField = value;
            }
        }

        [DataMember]
        public string surname
        {
            get
            {
                return this.surnameField;
            }
            set
            {
                this.surnameField = value;
                OnPropertyChanged(new PropertyChangedEventArgs("surname"));
            }
        }

        [DataMember]
        public string user_icon_path
        {
            get
            {
                return this.user_icon_pathField;
            }
            set
            {
                this.user_icon_pathField = value;
            }
        }

        [DataMember]
        public System.Guid user_id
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

        [DataMember]
        public string username
        {
            get
            {
                return this.usernameField;
            }
            set
            {
                this.usernameField = value;
                OnPropertyChanged(new PropertyChangedEventArgs("username"));
            }
        }

        /// <summary>
        /// One set raises two events: session_count first, then IsLogedin through its setter. For
        /// example, going from 0 to 2 sets IsLogedin to true, and going from 2 to 0 sets it to
        /// false. Setting IsLogedin directly can make the two disagree until session_count is set
        /// again.
        /// </summary>
        [DataMember]
        public int session_count
        {
            get
            {
                return this.session_countField;
            }
            set
            {
                session_countField = value;
                OnPropertyChanged(new PropertyChangedEventArgs("session_count"));
                IsLogedin = session_countField > 0;
            }
        }

        [DataMember]
        public bool IsLogedin
        {
            get { return isLogedInField;}
            set
            {
                isLogedInField = value;
                OnPropertyChanged(new PropertyChangedEventArgs("IsLogedin"));
            }
        }

        /// <summary>
        /// Goes through the property setters, but no handler can be attached yet, so the events
        /// reach nobody. note, role, desktop_device and user_icon_path stay null, session_count
        /// stays 0, and IsLogedin stays false. status is forced to Active whatever the AdUser
        /// holds.
        /// </summary>
        public DbUser(AdUser adUser)
	{
        user_id = adUser.UserId;
        username = adUser.UserName;
        name = adUser.Name;
        surname = adUser.SurName;
        department = adUser.Department;
        domain = adUser.DomainControler;
        email = adUser.Email;
        groups = adUser.Group;
        status = (int)AdRefStatus.Active;
	}
		/// <summary>
		/// Only a status equal to (int)AdRefStatus.Inactive reads as Inactive. Every other number,
		/// including one that matches no AdRefStatus member, reads as Active.
		/// </summary>
		public AdRefStatus AdStatus
		{
			get 
			{
                if (status == (int)AdRefStatus.Inactive)
				{
					return AdRefStatus.Inactive;
				}
				else
				{
					return AdRefStatus.Active;
				}
			}	
		}
		public override string ToString()
		{
			return VdcUtils.ObjectDescriptor.ToString(this);
		}

        /// <summary>
        /// True when username is null or empty. The setter discards its value, so assigning this
        /// property changes nothing.
        /// </summary>
        public bool IsGroup
        {
            get
            {
                return string.IsNullOrEmpty(username);
            }
            set
            {
            }
        }
		#region IVdcQueryable Members

		/// <summary>
		/// Returns the user_id Guid boxed as object.
		/// </summary>
		public object QueryableId
		{
			get { return user_id; }
		}

		#endregion
        /// <summary>
        /// A static list, so every DbUser instance hands out the same list object, and a change
        /// made through one instance is seen by all of them.
        /// </summary>
        private static readonly List<string> _vmProperties = new List<string>
        {
          "name",  
          "surname", 
          "username", 
          "groups", 
          "session_count", 
          "TimeLeasedFrom", 
          "TimeLeasedTo",  
          "IsLogedin" 
        };
        public List<string> ChangeablePropertiesList
        {
            get
            {
                return _vmProperties;
            }
        }


        #region ICloneable Members

        /// <summary>
        /// Makes a shallow copy. Every field here is a string or a value type, so the data fields
        /// are independent. The PropertyChanged delegate is copied as well, so handlers attached to
        /// the original also receive events raised by the clone, with the clone as sender.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

        #endregion
    }
}
