using System;
using System.Runtime.Serialization.Formatters;
using System.Xml.Serialization;
using System.ComponentModel;
using System.ServiceModel;
using System.Xml;
using System.Xml.Schema;

namespace VdcCommon.BusinessEntities
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://service.engine.ovirt.org")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class VdsDynamic : object, System.ComponentModel.INotifyPropertyChanged
    {
        private string supported_cluster_levelsField;

        private string supported_rhevmsField;

        private NonOperationalReason nonOperationalReasonField;

        private bool nonOperationalReasonFieldSpecified;

        private int anonymousHugePagesField;

        private string iScsiInitiatorNameField;

        private guid idField;

        private VdsTransparentHugePages transparentHugePagesStateField;

        private bool transparentHugePagesStateFieldSpecified;

        private VdsVersion versionField;

        private string build_nameField;

        private System.Nullable<int> cpu_coresField;

        private bool cpu_coresFieldSpecified;

        private string cpu_flagsField;

        private string cpu_modelField;

        private System.Nullable<System.DateTime> cpu_over_commit_time_stampField;

        private bool cpu_over_commit_time_stampFieldSpecified;

        private System.Nullable<int> cpu_socketsField;

        private bool cpu_socketsFieldSpecified;

        private System.Nullable<double> cpu_speed_mhField;

        private bool cpu_speed_mhFieldSpecified;

        private System.Nullable<int> guest_overheadField;

        private bool guest_overheadFieldSpecified;

        private string host_osField;

        private System.Nullable<HypervisorType> hypervisor_typeField;

        private bool hypervisor_typeFieldSpecified;

        private string if_total_speedField;

        private string kernel_versionField;

        private System.Nullable<bool> kvm_enabledField;

        private bool kvm_enabledFieldSpecified;

        private string kvm_versionField;

        private System.Nullable<int> mem_commitedField;

        private bool mem_commitedFieldSpecified;

        private System.Nullable<bool> net_config_dirtyField;

        private bool net_config_dirtyFieldSpecified;

        private System.Nullable<int> pending_vcpus_countField;

        private bool pending_vcpus_countFieldSpecified;

        private int pending_vmem_sizeField;

        private System.Nullable<int> physical_mem_mbField;

        private bool physical_mem_mbFieldSpecified;

        private VDSStatus previous_statusField;

        private bool previous_statusFieldSpecified;

        private System.Nullable<int> reserved_memField;

        private bool reserved_memFieldSpecified;

        private string software_versionField;

        private string spice_versionField;

        private VDSStatus statusField;

        private bool statusFieldSpecified;

        private string version_nameField;

        private System.Nullable<int> vm_activeField;

        private bool vm_activeFieldSpecified;

        private int vm_countField;

        private System.Nullable<int> vm_migratingField;

        private bool vm_migratingFieldSpecified;

        private System.Nullable<int> vms_cores_countField;

        private bool vms_cores_countFieldSpecified;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 0)]
        public string supported_cluster_levels
        {
            get
            {
                return this.supported_cluster_levelsField;
            }
            set
            {
                if ((this.supported_cluster_levelsField != value))
                {
                    this.supported_cluster_levelsField = value;
                    this.RaisePropertyChanged("supported_cluster_levels");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 1)]
        public string supported_rhevms
        {
            get
            {
                return this.supported_rhevmsField;
            }
            set
            {
                if ((this.supported_rhevmsField != value))
                {
                    this.supported_rhevmsField = value;
                    this.RaisePropertyChanged("supported_rhevms");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 2)]
        public NonOperationalReason NonOperationalReason
        {
            get
            {
                return this.nonOperationalReasonField;
            }
            set
            {
                if ((this.nonOperationalReasonField.Equals(value) != true))
                {
                    this.nonOperationalReasonField = value;
                    this.RaisePropertyChanged("NonOperationalReason");
                }
                this.nonOperationalReasonFieldSpecified = true;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NonOperationalReasonSpecified
        {
            get
            {
                return this.nonOperationalReasonFieldSpecified;
            }
            set
            {
                if ((this.nonOperationalReasonFieldSpecified.Equals(value) != true))
                {
                    this.nonOperationalReasonFieldSpecified = value;
                    this.RaisePropertyChanged("NonOperationalReasonSpecified");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 3)]
        public int AnonymousHugePages
        {
            get
            {
                return this.anonymousHugePagesField;
            }
            set
            {
                if ((this.anonymousHugePagesField.Equals(value) != true))
                {
                    this.anonymousHugePagesField = value;
                    this.RaisePropertyChanged("AnonymousHugePages");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 4)]
        public string IScsiInitiatorName
        {
            get
            {
                return this.iScsiInitiatorNameField;
            }
            set
            {
                if ((this.iScsiInitiatorNameField != value))
                {
                    this.iScsiInitiatorNameField = value;
                    this.RaisePropertyChanged("IScsiInitiatorName");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 5)]
        public guid Id
        {
            get
            {
                return this.idField;
            }
            set
            {
                if (((nguid)this.idField != (nguid)value))
                {
                    this.idField = value;
                    this.RaisePropertyChanged("Id");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 6)]
        public VdsTransparentHugePages TransparentHugePagesState
        {
            get
            {
                return this.transparentHugePagesStateField;
            }
            set
            {
                if ((this.transparentHugePagesStateField.Equals(value) != true))
                {
                    this.transparentHugePagesStateField = value;
                    this.RaisePropertyChanged("TransparentHugePagesState");
                }
                this.transparentHugePagesStateFieldSpecified = true;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TransparentHugePagesStateSpecified
        {
            get
            {
                return this.transparentHugePagesStateFieldSpecified;
            }
            set
            {
                if ((this.transparentHugePagesStateFieldSpecified.Equals(value) != true))
                {
                    this.transparentHugePagesStateFieldSpecified = value;
                    this.RaisePropertyChanged("TransparentHugePagesStateSpecified");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 7)]
        public VdsVersion Version
        {
            get
            {
                return this.versionField;
            }
            set
            {
                if ((object.ReferenceEquals(this.versionField, value) != true))
                {
                    this.versionField = value;
                    this.RaisePropertyChanged("Version");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 8)]
        public string build_name
        {
            get
            {
                return this.build_nameField;
            }
            set
            {
                if ((this.build_nameField != value))
                {
                    this.build_nameField = value;
                    this.RaisePropertyChanged("build_name");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = true, Order = 9)]
        public System.Nullable<int> cpu_cores
        {
            get
            {
                return this.cpu_coresField;
            }
            set
            {
                if ((this.cpu_coresField.Equals(value) != true))
                {
                    this.cpu_coresField = value;
                    this.RaisePropertyChanged("cpu_cores");
                }
                this.cpu_coresFieldSpecified = value.HasValue;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool cpu_coresSpecified
        {
            get
            {
                return this.cpu_coresFieldSpecified;
            }
            set
            {
                if ((this.cpu_coresFieldSpecified.Equals(value) != true))
                {
                    this.cpu_coresFieldSpecified = value;
                    this.RaisePropertyChanged("cpu_coresSpecified");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 10)]
        public string cpu_flags
        {
            get
            {
                return this.cpu_flagsField;
            }
            set
            {
                if ((this.cpu_flagsField != value))
                {
                    this.cpu_flagsField = value;
                    this.RaisePropertyChanged("cpu_flags");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 11)]
        public string cpu_model
        {
            get
            {
                return this.cpu_modelField;
            }
            set
            {
                if ((this.cpu_modelField != value))
                {
                    this.cpu_modelField = value;
                    this.RaisePropertyChanged("cpu_model");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = true, Order = 12)]
        public System.Nullable<System.DateTime> cpu_over_commit_time_stamp
        {
            get
            {
                return this.cpu_over_commit_time_stampField;
            }
            set
            {
                if ((this.cpu_over_commit_time_stampField.Equals(value) != true))
                {
                    this.cpu_over_commit_time_stampField = value;
                    this.RaisePropertyChanged("cpu_over_commit_time_stamp");
                }
                this.cpu_over_commit_time_stampFieldSpecified = value.HasValue;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool cpu_over_commit_time_stampSpecified
        {
            get
            {
                return this.cpu_over_commit_time_stampFieldSpecified;
            }
            set
            {
                if ((this.cpu_over_commit_time_stampFieldSpecified.Equals(value) != true))
                {
                    this.cpu_over_commit_time_stampFieldSpecified = value;
                    this.RaisePropertyChanged("cpu_over_commit_time_stampSpecified");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = true, Order = 13)]
        public System.Nullable<int> cpu_sockets
        {
            get
            {
                return this.cpu_socketsField;
            }
            set
            {
                if ((this.cpu_socketsField.Equals(value) != true))
                {
                    this.cpu_socketsField = value;
                    this.RaisePropertyChanged("cpu_sockets");
                }
                this.cpu_socketsFieldSpecified = value.HasValue;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool cpu_socketsSpecified
        {
            get
            {
                return this.cpu_socketsFieldSpecified;
            }
            set
            {
                if ((this.cpu_socketsFieldSpecified.Equals(value) != true))
                {
                    this.cpu_socketsFieldSpecified = value;
                    this.RaisePropertyChanged("cpu_socketsSpecified");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = true, Order = 14)]
        public System.Nullable<double> cpu_speed_mh
        {
            get
            {
                return this.cpu_speed_mhField;
            }
            set
            {
                if ((this.cpu_speed_mhField.Equals(value) != true))
                {
                    this.cpu_speed_mhField = value;
                    this.RaisePropertyChanged("cpu_speed_mh");
                }
                this.cpu_speed_mhFieldSpecified = value.HasValue;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool cpu_speed_mhSpecified
        {
            get
            {
                return this.cpu_speed_mhFieldSpecified;
            }
            set
            {
                if ((this.cpu_speed_mhFieldSpecified.Equals(value) != true))
                {
                    this.cpu_speed_mhFieldSpecified = value;
                    this.RaisePropertyChanged("cpu_speed_mhSpecified");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = true, Order = 15)]
        public System.Nullable<int> guest_overhead
        {
            get
            {
                return this.guest_overheadField;
            }
            set
            {
                if ((this.guest_overheadField.Equals(value) != true))
                {
                    this.guest_overheadField = value;
                    this.RaisePropertyChanged("guest_overhead");
                }
                this.guest_overheadFieldSpecified = value.HasValue;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool guest_overheadSpecified
        {
            get
            {
                return this.guest_overheadFieldSpecified;
            }
            set
            {
                if ((this.guest_overheadFieldSpecified.Equals(value) != true))
                {
                    this.guest_overheadFieldSpecified = value;
                    this.RaisePropertyChanged("guest_overheadSpecified");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 16)]
        public string host_os
        {
            get
            {
                return this.host_osField;
            }
            set
            {
                if ((this.host_osField != value))
                {
                    this.host_osField = value;
                    this.RaisePropertyChanged("host_os");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = true, Order = 17)]
        public System.Nullable<HypervisorType> hypervisor_type
        {
            get
            {
                return this.hypervisor_typeField;
            }
            set
            {
                if ((this.hypervisor_typeField.Equals(value) != true))
                {
                    this.hypervisor_typeField = value;
                    this.RaisePropertyChanged("hypervisor_type");
                }
                this.hypervisor_typeFieldSpecified = value.HasValue;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool hypervisor_typeSpecified
        {
            get
            {
                return this.hypervisor_typeFieldSpecified;
            }
            set
            {
                if ((this.hypervisor_typeFieldSpecified.Equals(value) != true))
                {
                    this.hypervisor_typeFieldSpecified = value;
                    this.RaisePropertyChanged("hypervisor_typeSpecified");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 18)]
        public string if_total_speed
        {
            get
            {
                return this.if_total_speedField;
            }
            set
            {
                if ((this.if_total_speedField != value))
                {
                    this.if_total_speedField = value;
                    this.RaisePropertyChanged("if_total_speed");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 19)]
        public string kernel_version
        {
            get
            {
                return this.kernel_versionField;
            }
            set
            {
                if ((this.kernel_versionField != value))
                {
                    this.kernel_versionField = value;
                    this.RaisePropertyChanged("kernel_version");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = true, Order = 20)]
        public System.Nullable<bool> kvm_enabled
        {
            get
            {
                return this.kvm_enabledField;
            }
            set
            {
                if ((this.kvm_enabledField.Equals(value) != true))
                {
                    this.kvm_enabledField = value;
                    this.RaisePropertyChanged("kvm_enabled");
                }
                this.kvm_enabledFieldSpecified = value.HasValue;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool kvm_enabledSpecified
        {
            get
            {
                return this.kvm_enabledFieldSpecified;
            }
            set
            {
                if ((this.kvm_enabledFieldSpecified.Equals(value) != true))
                {
                    this.kvm_enabledFieldSpecified = value;
                    this.RaisePropertyChanged("kvm_enabledSpecified");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 21)]
        public string kvm_version
        {
            get
            {
                return this.kvm_versionField;
            }
            set
            {
                if ((this.kvm_versionField != value))
                {
                    this.kvm_versionField = value;
                    this.RaisePropertyChanged("kvm_version");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = true, Order = 22)]
        public System.Nullable<int> mem_commited
        {
            get
            {
                return this.mem_commitedField;
            }
            set
            {
                if ((this.mem_commitedField.Equals(value) != true))
                {
                    this.mem_commitedField = value;
                    this.RaisePropertyChanged("mem_commited");
                }
                this.mem_commitedFieldSpecified = value.HasValue;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mem_commitedSpecified
        {
            get
            {
                return this.mem_commitedFieldSpecified;
            }
            set
            {
                if ((this.mem_commitedFieldSpecified.Equals(value) != true))
                {
                    this.mem_commitedFieldSpecified = value;
                    this.RaisePropertyChanged("mem_commitedSpecified");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = true, Order = 23)]
        public System.Nullable<bool> net_config_dirty
        {
            get
            {
                return this.net_config_dirtyField;
            }
            set
            {
                if ((this.net_config_dirtyField.Equals(value) != true))
                {
                    this.net_config_dirtyField = value;
                    this.RaisePropertyChanged("net_config_dirty");
                }
                this.net_config_dirtyFieldSpecified = value.HasValue;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool net_config_dirtySpecified
        {
            get
            {
                return this.net_config_dirtyFieldSpecified;
            }
            set
            {
                if ((this.net_config_dirtyFieldSpecified.Equals(value) != true))
                {
                    this.net_config_dirtyFieldSpecified = value;
                    this.RaisePropertyChanged("net_config_dirtySpecified");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = true, Order = 24)]
        public System.Nullable<int> pending_vcpus_count
        {
            get
            {
                return this.pending_vcpus_countField;
            }
            set
            {
                if ((this.pending_vcpus_countField.Equals(value) != true))
                {
                    this.pending_vcpus_countField = value;
                    this.RaisePropertyChanged("pending_vcpus_count");
                }
                this.pending_vcpus_countFieldSpecified = value.HasValue;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool pending_vcpus_countSpecified
        {
            get
            {
                return this.pending_vcpus_countFieldSpecified;
            }
            set
            {
                if ((this.pending_vcpus_countFieldSpecified.Equals(value) != true))
                {
                    this.pending_vcpus_countFieldSpecified = value;
                    this.RaisePropertyChanged("pending_vcpus_countSpecified");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 25)]
        public int pending_vmem_size
        {
            get
            {
                return this.pending_vmem_sizeField;
            }
            set
            {
                if ((this.pending_vmem_sizeField.Equals(value) != true))
                {
                    this.pending_vmem_sizeField = value;
                    this.RaisePropertyChanged("pending_vmem_size");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = true, Order = 26)]
        public System.Nullable<int> physical_mem_mb
        {
            get
            {
                return this.physical_mem_mbField;
            }
            set
            {
                if ((this.physical_mem_mbField.Equals(value) != true))
                {
                    this.physical_mem_mbField = value;
                    this.RaisePropertyChanged("physical_mem_mb");
                }
                this.physical_mem_mbFieldSpecified = value.HasValue;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool physical_mem_mbSpecified
        {
            get
            {
                return this.physical_mem_mbFieldSpecified;
            }
            set
            {
                if ((this.physical_mem_mbFieldSpecified.Equals(value) != true))
                {
                    this.physical_mem_mbFieldSpecified = value;
                    this.RaisePropertyChanged("physical_mem_mbSpecified");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 27)]
        public VDSStatus previous_status
        {
            get
            {
                return this.previous_statusField;
            }
            set
            {
                if ((this.previous_statusField.Equals(value) != true))
                {
                    this.previous_statusField = value;
                    this.RaisePropertyChanged("previous_status");
                }
                this.previous_statusFieldSpecified = true;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool previous_statusSpecified
        {
            get
            {
                return this.previous_statusFieldSpecified;
            }
            set
            {
                if ((this.previous_statusFieldSpecified.Equals(value) != true))
                {
                    this.previous_statusFieldSpecified = value;
                    this.RaisePropertyChanged("previous_statusSpecified");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = true, Order = 28)]
        public System.Nullable<int> reserved_mem
        {
            get
            {
                return this.reserved_memField;
            }
            set
            {
                if ((this.reserved_memField.Equals(value) != true))
                {
                    this.reserved_memField = value;
                    this.RaisePropertyChanged("reserved_mem");
                }
                this.reserved_memFieldSpecified = value.HasValue;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool reserved_memSpecified
        {
            get
            {
                return this.reserved_memFieldSpecified;
            }
            set
            {
                if ((this.reserved_memFieldSpecified.Equals(value) != true))
                {
                    this.reserved_memFieldSpecified = value;
                    this.RaisePropertyChanged("reserved_memSpecified");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 29)]
        public string software_version
        {
            get
            {
                return this.software_versionField;
            }
            set
            {
                if ((this.software_versionField != value))
                {
                    this.software_versionField = value;
                    this.RaisePropertyChanged("software_version");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 30)]
        public string spice_version
        {
            get
            {
                return this.spice_versionField;
            }
            set
            {
                if ((this.spice_versionField != value))
                {
                    this.spice_versionField = value;
                    this.RaisePropertyChanged("spice_version");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 31)]
        public VDSStatus status
        {
            get
            {
                return this.statusField;
            }
            set
            {
                if ((this.statusField.Equals(value) != true))
                {
                    this.statusField = value;
                    this.RaisePropertyChanged("status");
                }
                this.statusFieldSpecified = true;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool statusSpecified
        {
            get
            {
                return this.statusFieldSpecified;
            }
            set
            {
                if ((this.statusFieldSpecified.Equals(value) != true))
                {
                    this.statusFieldSpecified = value;
                    this.RaisePropertyChanged("statusSpecified");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 32)]
        public string version_name
        {
            get
            {
                return this.version_nameField;
            }
            set
            {
                if ((this.version_nameField != value))
                {
                    this.version_nameField = value;
                    this.RaisePropertyChanged("version_name");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = true, Order = 33)]
        public System.Nullable<int> vm_active
        {
            get
            {
                return this.vm_activeField;
            }
            set
            {
                if ((this.vm_activeField.Equals(value) != true))
                {
                    this.vm_activeField = value;
                    this.RaisePropertyChanged("vm_active");
                }
                this.vm_activeFieldSpecified = value.HasValue;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool vm_activeSpecified
        {
            get
            {
                return this.vm_activeFieldSpecified;
            }
            set
            {
                if ((this.vm_activeFieldSpecified.Equals(value) != true))
                {
                    this.vm_activeFieldSpecified = value;
                    this.RaisePropertyChanged("vm_activeSpecified");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 34)]
        public int vm_count
        {
            get
            {
                return this.vm_countField;
            }
            set
            {
                if ((this.vm_countField.Equals(value) != true))
                {
                    this.vm_countField = value;
                    this.RaisePropertyChanged("vm_count");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = true, Order = 35)]
        public System.Nullable<int> vm_migrating
        {
            get
            {
                return this.vm_migratingField;
            }
            set
            {
                if ((this.vm_migratingField.Equals(value) != true))
                {
                    this.vm_migratingField = value;
                    this.RaisePropertyChanged("vm_migrating");
                }
                this.vm_migratingFieldSpecified = value.HasValue;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool vm_migratingSpecified
        {
            get
            {
                return this.vm_migratingFieldSpecified;
            }
            set
            {
                if ((this.vm_migratingFieldSpecified.Equals(value) != true))
                {
                    this.vm_migratingFieldSpecified = value;
                    this.RaisePropertyChanged("vm_migratingSpecified");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = true, Order = 36)]
        public System.Nullable<int> vms_cores_count
        {
            get
            {
                return this.vms_cores_countField;
            }
            set
            {
                if ((this.vms_cores_countField.Equals(value) != true))
                {
                    this.vms_cores_countField = value;
                    this.RaisePropertyChanged("vms_cores_count");
                }
                this.vms_cores_countFieldSpecified = value.HasValue;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool vms_cores_countSpecified
        {
            get
            {
                return this.vms_cores_countFieldSpecified;
            }
            set
            {
                if ((this.vms_cores_countFieldSpecified.Equals(value) != true))
                {
                    this.vms_cores_countFieldSpecified = value;
                    this.RaisePropertyChanged("vms_cores_countSpecified");
                }
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null))
            {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        public VdsDynamic()
        {
            this.Version = new VdsVersion();
            this.mem_commited = 0;
            this.reserved_mem = 1024;
            this.previous_status = VDSStatus.Unassigned;
            this.pending_vcpus_count = 0;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://service.engine.ovirt.org")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class vm_pool_map : object, System.ComponentModel.INotifyPropertyChanged
    {
        private guid vm_guidField;

        private nguid vm_pool_idField;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 0)]
        public guid vm_guid
        {
            get
            {
                return this.vm_guidField;
            }
            set
            {
                if (((nguid)this.vm_guidField != (nguid)value))
                {
                    this.vm_guidField = value;
                    this.RaisePropertyChanged("vm_guid");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 1)]
        public nguid vm_pool_id
        {
            get
            {
                return this.vm_pool_idField;
            }
            set
            {
                if ((this.vm_pool_idField != value))
                {
                    this.vm_pool_idField = value;
                    this.RaisePropertyChanged("vm_pool_id");
                }
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null))
            {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
