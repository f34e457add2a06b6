/*
 * Holds the changing runtime state of a host identified by vds_id, including CPU, memory, VM
 * counts, status and versions, as a serializable data contract. Most properties are plain wrappers
 * over private fields. The version properties instead go through a VdsVersion object:
 * software_version splits a dotted string into its parts, and version_name and build_name read and
 * write it directly. The two supported-version sets are parsed lazily from comma-separated strings
 * on first read and then cached.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcUtils;

namespace VdcDAL
{
    [Serializable]
    [DataContract] 
    public class VdsDynamic
    {
        public VdsDynamic()
        {
            // Version must exist before software_version, version_name or build_name are used,
            // because each of them dereferences it.
            this.mVdsVersion = new VdsVersion();
            this.mem_commitedField = 0;
            // Defaults: no committed memory, 1024 reserved, previous status Unassigned and no
            // pending vCPUs.
            this.reserved_memField = 1024;
            this.previous_statusField = VDSStatus.Unassigned;
            pending_vcpus_countField = 0;
        }

        /// <summary>
        /// Unlike the default constructor, this one stores reserved_mem and mem_commited exactly as
        /// passed, including null. Fields not in the parameter list keep their defaults; these
        /// include cpu_sockets, vms_cores_count, cpu_flags, the supported-version strings, host_os
        /// and the kvm, spice and kernel versions.
        /// </summary>
        public VdsDynamic(
            Nullable<int> cpu_cores,
            string cpu_model,
            Nullable<decimal> cpu_speed_mh,
            string if_total_speed,
            Nullable<bool> kvm_enabled,
            Nullable<int> mem_commited,
            Nullable<int> physical_mem_mb,
            int status,
            int vds_id,
            Nullable<int> vm_active,
            Nullable<int> vm_count,
            Nullable<int> vm_migrating,
            Nullable<int> reserved_mem,
            Nullable<int> guest_overhead,
            VDSStatus previous_status,
            string software_version,
            string version_name,
            string build_name,
            Nullable<DateTime> cpu_over_commit_time_stamp,
            Nullable<VdcDAL.HypervisorType> hypervisor_type,
            Nullable<int> pending_vcpus_count,
            Nullable<bool> net_config_dirty)
        {
            // Created before the assignments below, because software_version, version_name and
            // build_name go through the Version property.
            this.mVdsVersion = new VdsVersion();
            this.cpu_coresField = cpu_cores;
            this.cpu_modelField = cpu_model;
            this.cpu_speed_mhField = cpu_speed_mh;
            this.if_total_speedField = if_total_speed;
            this.kvm_enabledField = kvm_enabled;
            this.mem_commitedField = mem_commited;
            this.physical_mem_mbField = physical_mem_mb;
            // Casting int to an enum does no validation, so a number outside VDSStatus is kept as
            // it is.
            this.statusField = (VDSStatus)status;
            this.vds_idField = vds_id;
            this.vm_activeField = vm_active;
            this.vm_countField = vm_count;
            this.vm_migratingField = vm_migrating;
            this.reserved_memField = reserved_mem;
            this.guest_overheadField = guest_overhead;
            this.previous_statusField = previous_status;
            // Assigned through the property, so the string is split into VdsVersion parts rather
            // than stored whole.
            this.software_version = software_version;
            this.version_name = version_name;
            this.build_name = build_name;
            this.cpu_over_commit_time_stamp = cpu_over_commit_time_stamp;
            this.hypervisor_type = hypervisor_type;
            this.pending_vcpus_countField = pending_vcpus_count;
            this.net_config_dirtyField = net_config_dirty;
        }


        /// <summary>
        /// These backing fields carry no DataMember attribute, so the public properties below are
        /// what get serialized.
        /// </summary>
        private Nullable<int> cpu_coresField;

        private Nullable<int> cpu_socketsField;

        private string cpu_modelField;

        private Nullable<decimal> cpu_speed_mhField;

        private string if_total_speedField;

        private Nullable<bool> kvm_enabledField;

        private Nullable<int> mem_commitedField;

        private Nullable<int> physical_mem_mbField;

        private VDSStatus statusField;

        private int vds_idField;

        private Nullable<int> vm_activeField;

        private Nullable<int> vm_countField;

        private Nullable<int> vms_cores_countField;

        private Nullable<int> vm_migratingField;

        private Nullable<int> reserved_memField;

        private Nullable<int> guest_overheadField;

        private VDSStatus previous_statusField;

        private string cpu_flagsField;

        private Nullable<DateTime> cpu_over_commit_time_stampField;

        private Nullable<VdcDAL.HypervisorType> hypervisor_typeField;

        private Nullable<int> pending_vcpus_countField;

        private Nullable<bool> net_config_dirtyField;

        /// <summary>
        /// Serialized with the object, so a deserialized instance can arrive with the set already
        /// filled and never reparse supported_cluster_levels.
        /// </summary>
        [DataMember]
        private HashSet<Version> _supportedClusterVersionsSet;

        /// <summary>
        /// Not a data member, so after deserialization it starts null and is rebuilt from
        /// supported_rhevms on first read.
        /// </summary>
        private HashSet<Version> _supportedRHEVMSVersionsSet;


        [DataMember]
        public Nullable<int> cpu_cores
        {
            get
            {
                return this.cpu_coresField;
            }
            set
            {
                this.cpu_coresField = value;
            }
        }

        [DataMember]
        public Nullable<int> cpu_sockets
        {
            get
            {
                return this.cpu_socketsField;
            }
            set
            {
                this.cpu_socketsField = value;
            }
        }

        [DataMember]
        public string cpu_model
        {
            get
            {
                return this.cpu_modelField;
            }
            set
            {
                this.cpu_modelField = value;
            }
        }

        [DataMember]
        public Nullable<decimal> cpu_speed_mh
        {
            get
            {
                return this.cpu_speed_mhField;
            }
            set
            {
                this.cpu_speed_mhField = value;
            }
        }

        [DataMember]
        public string if_total_speed
        {
            get
            {
                return this.if_total_speedField;
            }
            set
            {
                this.if_total_speedField = value;
            }
        }

        [DataMember]
        public Nullable<bool> kvm_enabled
        {
            get
            {
                return this.kvm_enabledField;
            }
            set
            {
                this.kvm_enabledField = value;
            }
        }

        [DataMember]
        public Nullable<int> mem_commited
        {
            get
            {
                return this.mem_commitedField;
            }
            set
            {
                this.mem_commitedField = value;
            }
        }

        [DataMember]
        public Nullable<int> physical_mem_mb
        {
            get
            {
                return this.physical_mem_mbField;
            }
            set
            {
                this.physical_mem_mbField = value;
            }
        }

        [DataMember]
        public VDSStatus status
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
        public int vds_id
        {
            get
            {
                return this.vds_idField;
            }
            set
            {
                this.vds_idField = value;
            }
        }

        [DataMember]
        public Nullable<int> vm_active
        {
            get
            {
                return this.vm_activeField;
            }
            set
            {
                this.vm_activeField = value;
            }
        }

        [DataMember]
        public Nullable<int> vm_count
        {
            get
            {
                return this.vm_countField;
            }
            set
            {
                this.vm_countField = value;
            }
        }

        [DataMember]
        public Nullable<int> vms_cores_count
        {
            get
            {
                return this.vms_cores_countField;
            }
            set
            {
                this.vms_cores_countField = value;
            }
        }

        [DataMember]
        public Nullable<int> vm_migrating
        {
            get
            {
                return this.vm_migratingField;
            }
            set
            {
                this.vm_migratingField = value;
            }
        }

        [DataMember]
        public Nullable<int> reserved_mem
        {
            get
            {
                return this.reserved_memField;
            }
            set
            {
                this.reserved_memField = value;
            }
        }

        [DataMember]
        public Nullable<int> guest_overhead
        {
            get
            {
                return this.guest_overheadField;
            }
            set
            {
                this.guest_overheadField = value;
            }
        }

        [DataMember]
        public VDSStatus previous_status
        {
            get
            {
                return this.previous_statusField;
            }
            set
            {
                this.previous_statusField = value;
            }
        }

        [DataMember]
        public string software_version
        {
            get
            {
                // Returns the text of VdsVersion.FullVersion, or null when FullVersion is null.
                // The result is whatever VdsVersion builds from its parts, not necessarily the
                // string last assigned.
                return Version.FullVersion != null ? Version.FullVersion.ToString() : null;
            }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    string[] versions = value.Split('.');

                    Version.SoftwareVersion = versions[0];

                    if (versions.Length > 1)
                        Version.SoftwareVersion += "." + versions[1];

                    // A revision needs both a third and a fourth part. With exactly three parts,
                    // the third is dropped and any earlier revision is kept, and parts after the
                    // fourth are ignored.
                    if (versions.Length > 3)
                        Version.SoftwareRevision = versions[2] + "." + versions[3];
                }
            }
        }

        [DataMember]
        public string version_name
        {
            get
            {
                return Version.VersionName;
            }
            set
            {
                Version.VersionName = value;
            }
        }

        [DataMember]
        public string build_name
        {
            get
            {
                return Version.BuildName;
            }
            set
            {
                Version.BuildName = value;
            }
        }


        [DataMember]
        public string cpu_flags
        {
            get
            {
                return this.cpu_flagsField;
            }
            set
            {
                this.cpu_flagsField = value;
            }
        }

        [DataMember]
        public Nullable<DateTime> cpu_over_commit_time_stamp
        {
            get
            {
                return this.cpu_over_commit_time_stampField;
            }
            set
            {
                this.cpu_over_commit_time_stampField = value;
            }
        }

        [DataMember]
        public Nullable<VdcDAL.HypervisorType> hypervisor_type
        {
            get
            {
                return this.hypervisor_typeField;
            }
            set
            {
                this.hypervisor_typeField = value;
            }
        }

        [DataMember]
        public Nullable<int> pending_vcpus_count
        {
            get
            {
                return this.pending_vcpus_countField;
            }
            set
            {
                this.pending_vcpus_countField = value;
            }
        }

        [DataMember]
        public Nullable<bool> net_config_dirty
        {
            get
            {
                return this.net_config_dirtyField;
            }
            set
            {
                this.net_config_dirtyField = value;
            }
        }

        /// <summary>
        /// Comma-separated version list. Changing it after SupportedClusterVersionsSet has been
        /// read does not affect the cached set.
        /// </summary>
        [DataMember]
        public string supported_cluster_levels { get; set; }

        public HashSet<Version> SupportedClusterVersionsSet
        {
            get
            {
                // Returns null while the string is null or empty and nothing is cached. On the
                // first read after that, "2.1,2.2,2.1" gives {2.1, 2.2}, because duplicates
                // collapse. A part such as "x" is logged with vds_id and skipped. The set is
                // cached even if every part failed and it is empty.
                if (_supportedClusterVersionsSet == null && !string.IsNullOrEmpty(supported_cluster_levels))
                {
                    _supportedClusterVersionsSet = new HashSet<Version>();
                    foreach (string version in supported_cluster_levels.Split(','))
                    {
                        try
                        {
                            _supportedClusterVersionsSet.Add(new Version(version));
                        }
                        catch
                        {
                            QLogger.Instance.ErrorFormat("Could not parse supported cluster version {0} for vds {1}", version, vds_id);
                        }
                    }
                }
                return _supportedClusterVersionsSet;
            }
                
        }


        [DataMember]
        public string supported_rhevms { get; set; }

        public HashSet<Version> SupportedRHEVMSVersionsSet
        {
            get
            {
                // Same lazy parse and cache as the cluster set, but over supported_rhevms and with
                // its own log message.
                if (_supportedRHEVMSVersionsSet == null && !string.IsNullOrEmpty(supported_rhevms))
                {
                    _supportedRHEVMSVersionsSet = new HashSet<Version>();
                    foreach (string version in supported_rhevms.Split(','))
                    {
                        try
                        {
                            _supportedRHEVMSVersionsSet.Add(new Version(version));
                        }
                        catch
                        {
                            QLogger.Instance.ErrorFormat("Could not parse supported telvatix version {0} for vds {1}", version, vds_id);
                        }
                    }
                }
                return _supportedRHEVMSVersionsSet;
            }
        }


        private string host_osField;
        [DataMember]
        public string host_os
        {
            get
            {
                return this.host_osField;
            }
            set
            {
                this.host_osField = value;
            }
        }

        private string kvm_versionField;
        [DataMember]
        public string kvm_version
        {
            get
            {
                return this.kvm_versionField;
            }
            set
            {
                this.kvm_versionField = value;
            }
        }

        private string spice_versionField;
        [DataMember]
        public string spice_version
        {
            get
            {
                return spice_versionField;
            }
            set
            {
                spice_versionField = value;
            }
        }

        private string kernel_versionField;
        [DataMember]
        public string kernel_version
        {
            get
            {
                return kernel_versionField;
            }
            set
            {
                kernel_versionField = value;
            }
        }

        /// <summary>
        /// Every version property dereferences this object, so it must not be null whenever they
        /// are read or written.
        /// </summary>
        private VdsVersion mVdsVersion;
        [DataMember]
        public VdsVersion Version { get { return mVdsVersion; } set { mVdsVersion = value; } }
    }
}
