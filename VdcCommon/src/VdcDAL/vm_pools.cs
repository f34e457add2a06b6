/*
 * Describes a VM pool for serialization and data binding: name, description, type, cluster id and
 * name, assigned and running counts, and a type-dependent parameters string. For TimeLease pools,
 * parameters is not stored; its getter composes "days,h:m,h:m" from three lease fields and its
 * setter parses such text back into them. For other pool types the string is kept verbatim in
 * parametersField. Setters of the six names in ChangeablePropertiesList raise PropertyChanged,
 * while vm_pool_id and vds_group_id do not.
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

    [SuppressMessage("Microsoft.StyleCop.CSharp.OrderingRules", "SA1642:ConstructorSummaryDocumentationMustBeginWithStandardText", Justification="Reviewed.")]
    [Serializable()]
    [DataContract()]
    [SuppressMessage("Microsoft.StyleCop.CSharp.SpacingRules", "SA1025:CodeMustNotContainMultipleWhitespaceInARow", Justification="Reviewed. Suppression is OK here.")]
    public class vm_pools : INotifyPropertyChanged, IVdcQueryable, VdcQueries.IRegisterQueryUpdatedData, System.ICloneable
    {
        private string vm_pool_descriptionField;

        private int vm_pool_idField;

        private string vm_pool_nameField;

        private int vm_pool_assigned_countField;

        private int vm_pool_running_countField;

        /// <summary>
        /// Public field, so writing it directly changes the type without raising PropertyChanged.
        /// </summary>
        public VmPoolType vm_pool_typeField;

        private int vds_group_idField;

        private string vds_group_nameField;

        private PropertyChangedEventHandler propertyChanged;

        public vm_pools()
        {
        }


        /// <summary>
        /// Assigns fields directly, so no PropertyChanged is raised. The counts, vds_group_name and
        /// the lease values keep their defaults.
        /// </summary>
        public vm_pools(string vm_pool_description, int vm_pool_id, string vm_pool_name, VmPoolType vmPoolType, int vds_group_id)
        {
          this.vm_pool_descriptionField = vm_pool_description;
          this.vm_pool_idField = vm_pool_id;
          this.vm_pool_nameField = vm_pool_name;
          this.vm_pool_typeField = vmPoolType;
          this.vds_group_idField = vds_group_id;
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string vm_pool_description
        {
            get
            {
                return this.vm_pool_descriptionField;
            }

            set
            {
                this.vm_pool_descriptionField = value;
                // Raises the notification even when the new value equals the old one, unlike
                // vm_pool_name.
                this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("vm_pool_description"));
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int vm_pool_id
        {
            get
            {
                return this.vm_pool_idField;
            }

            set
            {
                // Raises no notification; the id is also what QueryableId returns.
                this.vm_pool_idField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string vm_pool_name
        {
            get
            {
                return this.vm_pool_nameField;
            }

            set
            {
                // String != compares by value, so assigning an equal name raises no event.
                if (this.vm_pool_nameField != value)
                {
                    vm_pool_nameField = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("vm_pool_name"));
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int vm_assigned_count
        {
            get
            {
                return this.vm_pool_assigned_countField;
            }

            set
            {
                this.vm_pool_assigned_countField = value;
                this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("vm_assigned_count"));
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int vm_running_count
        {
            get
            {
                return this.vm_pool_running_countField;
            }

            set
            {
                this.vm_pool_running_countField = value;
                this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("vm_running_count"));
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public VmPoolType vm_pool_type
        {
            get
            {
                return this.vm_pool_typeField;
            }

            set
            {
                this.vm_pool_typeField = value;
                this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("vm_pool_type"));
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int vds_group_id
        {
            get
            {
                return this.vds_group_idField;
            }

            set
            {
                this.vds_group_idField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string vds_group_name
        {
            get
            {
                return this.vds_group_nameField;
            }

            set
            {
                this.vds_group_nameField = value;
                this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("vds_group_name"));
            }
        }

        /// <summary>
        /// The Synchronized accessors lock on this instance, so concurrent subscribe and
        /// unsubscribe calls cannot lose a handler.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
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
        /// Called by the notifying setters after the field is already updated, so handlers read the
        /// new value.
        /// </summary>
        protected virtual void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs e)
        {
            if ((this.propertyChanged != null))
            {
                this.propertyChanged(this, e);
            }
        }

        public object QueryableId
        {
            get
            {
                // Returns the int id boxed as object.
                return this.vm_pool_id;
            }
        }

        public ExtCollections.List<string> ChangeablePropertiesList
        {
            get
            {
                // Returns the one static list shared by every pool, not a copy, so a change to it
                // affects all instances.
                return _poolProperties;
            }
        }

        /// <summary>
        /// Each name here is a property whose setter calls OnPropertyChanged.
        /// </summary>
        private static readonly ExtCollections.List<string> _poolProperties = new ExtCollections.List<string>() {
            "vm_pool_name", "vm_pool_description", "vm_pool_type", "vm_running_count", "vm_assigned_count", "vds_group_name"
            };

        #region ICloneable Members

        /// <summary>
        /// MemberwiseClone also copies the propertyChanged delegate, so the clone starts with the
        /// original's subscribers and they receive the clone's notifications too.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

        #endregion

        // used for renedring those init params that are unique for each pool, i.e, the default time a vm is reserved for, etc..
        // note that the vm_pool_type must be set in order to determine the construction of params string.
        [DataMember()]
        public string parametersField = string.Empty;

        /// <summary>
        /// Chains to the five-argument constructor, then sets the lease values; the parameters
        /// getter uses them only when vmPoolType is TimeLease.
        /// </summary>
        public vm_pools(string vm_pool_description, int vm_pool_id, string vm_pool_name, 
                            VmPoolType vmPoolType, int vds_group_id,
                            int defaultTimeInDays, System.TimeSpan defaultStartTime, System.TimeSpan defaultEndTime) : 
            this( vm_pool_description, vm_pool_id, vm_pool_name, vmPoolType,
                        vds_group_id)

        {
             mDefaultTimeInDays = defaultTimeInDays;
             this.mDefaultStartTime = defaultStartTime;
             this.mDefaultEndTime = defaultEndTime;
        }


        // parameters structure: 1,14:55,16:50 
        //                   3 members to a var. defined by: num_of_days_to_reserve',time_to_start_reserving', 'time_to_stop_reserving'
        private void InitializedTimeLeasedDefaultData(string parameter)
        {
            // For "1,14:55,16:50" the parts are "1", "14:55" and "16:50", giving 1 day, start
            // 14:55 and end 16:50. Text with any other number of comma parts is ignored and the
            // old values stay.
            string[] members = parameter.Split(',');
            if (members.Length == 3)
            {
                // A parse failure is swallowed part way: for "2,x:10,9:00" the days become 2,
                // parsing "x" throws, and start and end keep their old values.
                try
                {
                    mDefaultTimeInDays = int.Parse(members[0]);

                    string[] timeToStart = members[1].Split(':');
                    // A time part without a colon such as "14" is skipped, and anything after the
                    // second colon-separated piece is ignored; seconds are always 0.
                    if (timeToStart.Length > 1)
                    {
                        mDefaultStartTime = new System.TimeSpan(int.Parse(timeToStart[0]), int.Parse(timeToStart[1]), 0);
                    }

                    string[] timeToEnd = members[2].Split(':');
                    if (timeToEnd.Length > 1)
                    {
                        mDefaultEndTime = new System.TimeSpan(int.Parse(timeToEnd[0]), int.Parse(timeToEnd[1]), 0);
                    }
                }
                catch
                {
                }
            }
        }

        [DataMember()]
        public string parameters
        {
            get
            {
                // Example: 1 day, start 14:55, end 9:05 gives "1,14:55,9:5". Minutes are not
                // zero-padded, and "9:5" still parses back to 9:05. Only the Hours and Minutes
                // components are written.
                VmPoolType poolType = vm_pool_type;
                if (poolType == VmPoolType.TimeLease)
                {
                    return string.Format("{0},{1}:{2},{3}:{4}", mDefaultTimeInDays,
                                            mDefaultStartTime.Hours, mDefaultStartTime.Minutes,
                                            mDefaultEndTime.Hours, mDefaultEndTime.Minutes);
                }
                // Non-TimeLease pools return the stored text, which is empty unless set.
                return parametersField;
            }
            set
            {
                VmPoolType poolType = vm_pool_type;
                if (poolType == VmPoolType.TimeLease)
                {
                    // The text is parsed, not stored, so parametersField keeps its old value. A
                    // null value throws here because Split runs before the try in
                    // InitializedTimeLeasedDefaultData.
                    InitializedTimeLeasedDefaultData(value);
                }
                else
                {
                    // Stored verbatim; null is accepted. If vm_pool_type is not yet TimeLease when
                    // this runs, lease text lands here instead of in the lease fields.
                    parametersField = value;
                }
            }
        }


        // deserialization parameters to params.
        private int mDefaultTimeInDays;

        private System.TimeSpan mDefaultStartTime;
        private System.TimeSpan mDefaultEndTime;

        /// <summary>
        /// These lease values are DataMembers as well, so a TimeLease pool carries them both
        /// directly and inside the composed parameters text.
        /// </summary>
        [DataMember()]
        public int DefaultTimeInDays
        {
            get
            {
                return mDefaultTimeInDays;
            }
            set
            {
                mDefaultTimeInDays = value;
            }
        }
        [DataMember()]
        public System.TimeSpan DefaultStartTime
        {
            get
            {
                return mDefaultStartTime;
            }
            set
            {
                mDefaultStartTime = value;
            }
        }
        [DataMember()]
        public System.TimeSpan DefaultEndTime
        {
            get
            {
                return mDefaultEndTime;
            }
            set
            {
                mDefaultEndTime = value;
            }
        }
    }
}
