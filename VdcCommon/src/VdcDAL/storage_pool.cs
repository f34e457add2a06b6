/*
 * Describes a storage pool as a data contract. It raises PropertyChanged for five properties,
 * exposes its id as the queryable id, lists the properties whose changes count as updates, and can
 * be shallow-copied. Most fields are serialized directly, but compatibility_version is serialized
 * through its property. The constructors apply defaults first; the five-argument form then
 * overwrites the description, id, name, type and status, casting the integer type and status to
 * their enums.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using VdcCommon.VdcQueries;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace VdcDAL
{
    [DataContract]
    public class storage_pool : System.ComponentModel.INotifyPropertyChanged, IVdcQueryable, IRegisterQueryUpdatedData, ICloneable
    {
        /// <summary>
        /// Static, so every instance and every clone shares it. Its five names are exactly the
        /// properties whose setters raise PropertyChanged.
        /// </summary>
        private static readonly List<string> _spProperties = new List<string> { "name", "description", "status", "storage_pool_type", "compatibility_version" };
        #region Fields members

        [DataMember]
        private string descriptionField;

        [DataMember]
        private System.Guid idField;

        [DataMember]
        private string nameField;

        [DataMember]
        private StorageType storage_pool_typeField;

        [DataMember]
        private StoragePoolStatus statusField;

        [DataMember]
        private int master_domain_versionField;

        /// <summary>
        /// This is the only field without DataMember. The compatibility_version property is
        /// serialized instead, so deserialization goes through that property's setter.
        /// </summary>
        private Version compatibility_versionField;

        [DataMember]
        private String LVERField;

        [DataMember]
        private RecoveryMode recovery_modeField;

        /// <summary>
        /// Nullable, so it can hold no id at all.
        /// </summary>
        [DataMember]
        private int? spm_vds_idField;
        #endregion
        #region Constructors
        public storage_pool()
        {
            this.descriptionField = string.Empty;
            this.master_domain_versionField = 0;
            // Set through the property, so OnPropertyChanged runs, but no handler can be attached
            // yet and nothing is raised.
            this.compatibility_version = new Version("2.1");
        }
        /// <summary>
        /// Chains to the parameterless constructor, so the defaults are set before these values
        /// replace them. The casts accept any integer, even one that no enum member names.
        /// </summary>
        public storage_pool(string description, System.Guid id, string name, int storage_pool_type, int status) : this()
        {
            this.descriptionField = description;
            this.idField = id;
            this.nameField = name;
            this.storage_pool_typeField = (StorageType)storage_pool_type;
            this.statusField = (StoragePoolStatus)status;
        } 
        #endregion


        #region Properties members

        public string description
        {
            get
            {
                // Replaces a null with an empty string, which covers deserialization (it skips the
                // constructor) and an explicit null set. This write raises no PropertyChanged.
                if (this.descriptionField == null)
                {
                    this.descriptionField = String.Empty;
                }
                return this.descriptionField;
            }
            set
            {
                // Raises PropertyChanged on every set, even when the value has not changed, unlike
                // name and status.
                this.descriptionField = value;
                this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("description"));
            }
        }

        public System.Guid id
        {
            get
            {
                return this.idField;
            }
            // Changing the id raises no event, and id is not in the list of changeable properties.
            set
            {
                this.idField = value;
            }
        }

        public string name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                // String != compares by value, so assigning an equal string stores nothing and
                // raises nothing.
                if (this.nameField != value)
                {
                    this.nameField = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("name"));
                }
            }
        }

        public StorageType storage_pool_type
        {
            get
            {
                return this.storage_pool_typeField;
            }
            set
            {
                // Raises PropertyChanged on every assignment, as description does.
                this.storage_pool_typeField = value;
                this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("storage_pool_type"));
            }
        }

        public StoragePoolStatus status
        {
            get
            {
                return this.statusField;
            }
            set
            {
                // Enum comparison skips the event when the status has not changed.
                if (this.statusField != value)
                {
                    this.statusField = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("status"));
                }
            }
        }

        public int master_domain_version
        {
            get
            {
                return this.master_domain_versionField;
            }
            // Changing this value raises no event.
            set
            {
                this.master_domain_versionField = value;
            }
        }

        [DataMember]
        public Version compatibility_version
        {
            get
            {
                return this.compatibility_versionField;
            }
            set
            {
                // Version overloads !=, so this compares values: assigning new Version("2.1") over
                // an equal version raises nothing.
                if (compatibility_versionField != value)
                {
                    compatibility_versionField = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("compatibility_version"));
                }
            }
        }
        #endregion
        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region IVdcQueryable Members

        /// <summary>
        /// Boxes the Guid id so it fits the object-typed interface member.
        /// </summary>
        public object QueryableId
        {
            get
            {
                return id;
            }
        }
        #endregion

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // Does nothing when no handler is attached. The method is virtual, so subclasses can
            // intercept every notification.
            if (this.PropertyChanged != null) this.PropertyChanged(this, e);
        }

        public object Clone()
        {
            // MemberwiseClone makes a shallow copy. The Version reference and the PropertyChanged
            // delegate are copied, so the clone notifies the same handlers the original had.
            return this.MemberwiseClone();
        }

        /// <summary>
        /// LVER, recovery_mode and spm_vds_id only pass values through to their fields and raise no
        /// event.
        /// </summary>
        public String LVER
        {
            get { return this.LVERField; }
            set { this.LVERField = value; }
        }

        public RecoveryMode recovery_mode
        {
            get { return this.recovery_modeField; }
            set { this.recovery_modeField = value; }
        }

        public int? spm_vds_id
        {
            get { return this.spm_vds_idField; }
            set { this.spm_vds_idField = value; }
        }

        #region IRegisterQueryUpdatedData Members

        public List<string> ChangeablePropertiesList
        {
            // Returns the shared static list itself rather than a copy, so any change to it
            // affects every pool.
            get { return _spProperties; }
        }

        #endregion
    }
}
