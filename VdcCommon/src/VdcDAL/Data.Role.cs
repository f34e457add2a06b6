/*
 * Represents a role record (id, name, description and a read-only flag) that can be serialized and
 * observed through INotifyPropertyChanged. The name, description and is_readonly setters raise
 * PropertyChanged every time they run, even when the value is unchanged, while id is set without
 * an event. A static list of four property names is exposed through ChangeablePropertiesList.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using VdcCommon.VdcQueries;

namespace VdcDAL
{
    [System.SerializableAttribute]
    [DataContractAttribute]
    public class roles : IVdcQueryable, IRegisterQueryUpdatedData, INotifyPropertyChanged
    {

        private string descriptionField;

        private System.Guid idField;

        private string nameField;

        private bool is_readonlyField;

        public roles()
        {
        }

        /// <summary>
        /// Writes the backing fields directly, so no PropertyChanged events fire during
        /// construction, and is_readonly stays false.
        /// </summary>
        public roles(string description, System.Guid id, string name)
        {
            this.descriptionField = description;
            this.idField = id;
            this.nameField = name;
        }

        [DataMemberAttribute()]
        public string description
        {
            get { return descriptionField; }
            set
            {
                descriptionField = value;
                OnPropertyChanged(new PropertyChangedEventArgs("description"));
            }
        }

        [DataMemberAttribute()]
        public System.Guid id
        {
            get { return idField; }
            set { idField = value; }
        }

        [DataMemberAttribute()]
        public string name
        {
            get { return nameField; }
            set {
                nameField = value;
                OnPropertyChanged(new PropertyChangedEventArgs("name"));
            }
        }

        [DataMemberAttribute()]
        public bool is_readonly
        {
            get { return is_readonlyField; }
            set
            {
                is_readonlyField = value;
                OnPropertyChanged(new PropertyChangedEventArgs("is_readonly"));
            }
        }

        #region IVdcQueryable Members

        public object QueryableId
        {
            get { return this.id; }
        }

        #endregion

        /// <summary>
        /// A single static list shared by every roles instance. ChangeablePropertiesList hands out
        /// this same object, so a change made to it through one instance is seen through all of
        /// them.
        /// </summary>
        private static readonly List<String> _event_subscriberProperties = new List<string>() { 
            "id",
            "name",
            "description",
            "is_readonly"
        };

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // With no subscribers the event field is null, and the raise is skipped.
            if (PropertyChanged != null)
                PropertyChanged(this, e);
        }

        #endregion

        #region IRegisterQueryUpdatedData Members

        public List<string> ChangeablePropertiesList
        {
            get { return _event_subscriberProperties; }
        }
        #endregion
    }

}
