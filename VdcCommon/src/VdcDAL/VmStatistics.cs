/*
 * Holds one set of a VM's runtime figures, keyed by the VM's Guid: CPU system and user values,
 * elapsed time, CPU, memory and network usage percentages, and a list of interface statistics.
 * Every numeric figure is nullable, so a figure can be absent rather than zero. The object is
 * filled through the seven-argument constructor or the setters, and Clone copies it shallowly.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace VdcDAL
{
    /// <summary>
    /// The data contract carries the scalar figures through DataMember properties and the interface
    /// list through its DataMember field.
    /// </summary>
    [global::System.Serializable]
    [DataContract]
    public class VmStatistics : ICloneable
    {
        private global::System.Nullable<decimal> cpu_sysField;

        private global::System.Nullable<decimal> cpu_userField;

        private global::System.Nullable<decimal> elapsed_timeField;

        private global::System.Nullable<int> usage_cpu_percentField;

        private global::System.Nullable<int> usage_mem_percentField;

        private global::System.Nullable<int> usage_network_percentField;

        private global::System.Guid vm_guidField;

        /// <summary>
        /// Left null by both constructors, so InterfaceStatistics returns null until a caller or
        /// deserialization assigns a list.
        /// </summary>
        [DataMember]
        private global::System.Collections.Generic.List<VdcDAL.Interface> interfaceStatisticsField;

        public VmStatistics()
        {
        }

        /// <summary>
        /// Stores each argument as given. Nothing keeps the percentages within 0 to 100, and nulls
        /// pass through unchanged.
        /// </summary>
        public VmStatistics(global::System.Nullable<decimal> cpu_sys, global::System.Nullable<decimal> cpu_user, global::System.Nullable<decimal> elapsed_time, global::System.Nullable<int> usage_cpu_percent, global::System.Nullable<int> usage_mem_percent, global::System.Nullable<int> usage_network_percent, global::System.Guid vm_guid)
        {
            this.cpu_sysField = cpu_sys;
            this.cpu_userField = cpu_user;
            this.elapsed_timeField = elapsed_time;
            this.usage_cpu_percentField = usage_cpu_percent;
            this.usage_mem_percentField = usage_mem_percent;
            this.usage_network_percentField = usage_network_percent;
            this.vm_guidField = vm_guid;
        }

        [DataMember]
        public global::System.Nullable<decimal> cpu_sys
        {
            get
            {
                return this.cpu_sysField;
            }
            set
            {
                this.cpu_sysField = value;
            }
        }

        [DataMember]
        public global::System.Nullable<decimal> cpu_user
        {
            get
            {
                return this.cpu_userField;
            }
            set
            {
                this.cpu_userField = value;
            }
        }

        [DataMember]
        public global::System.Nullable<decimal> elapsed_time
        {
            get
            {
                return this.elapsed_timeField;
            }
            set
            {
                this.elapsed_timeField = value;
            }
        }

        [DataMember]
        public global::System.Nullable<int> usage_cpu_percent
        {
            get
            {
                return this.usage_cpu_percentField;
            }
            set
            {
                this.usage_cpu_percentField = value;
            }
        }

        [DataMember]
        public global::System.Nullable<int> usage_mem_percent
        {
            get
            {
                return this.usage_mem_percentField;
            }
            set
            {
                this.usage_mem_percentField = value;
            }
        }

        [DataMember]
        public global::System.Nullable<int> usage_network_percent
        {
            get
            {
                return this.usage_network_percentField;
            }
            set
            {
                this.usage_network_percentField = value;
            }
        }

        [DataMember]
        public global::System.Guid vm_guid
        {
            get
            {
                return this.vm_guidField;
            }
            set
            {
                this.vm_guidField = value;
            }
        }

        /// <summary>
        /// Returns and replaces the list reference itself, so changes made through the returned
        /// list show up in this object and in any clone of it.
        /// </summary>
        public global::System.Collections.Generic.List<VdcDAL.Interface> InterfaceStatistics
        {
            get
            {
                return this.interfaceStatisticsField;
            }
            set
            {
                this.interfaceStatisticsField = value;
            }
        }


        #region ICloneable Members

        /// <summary>
        /// The clone gets its own nullable values and Guid but shares the same InterfaceStatistics
        /// list, so adding or removing entries in one is seen by the other.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

        #endregion
    }
}
