/*
 * Moves host rows between the database and VDS objects through the Enterprise Library data block.
 * VDSBaseFactory has four jobs: it reads one data-reader row into a VDS, builds the insert and
 * delete stored-procedure commands, copies the generated id back after an insert, and translates
 * stored-procedure parameter names for error reporting. Inserts need a fixed order:
 * ConstructInsertCommand, then the command runs, then SetNewID reads the output id from that same
 * command object. The empty subclasses inherit all of this unchanged, and NullableIdentity is an
 * empty argument type.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    /// <summary>
    /// One type implements four factory interfaces, so the same instance can go to row readers, to
    /// insert and delete code, and to error handling that needs name mapping. It holds no fields,
    /// and each call works only on its arguments.
    /// </summary>
    class VDSBaseFactory : IDomainObjectFactory<VDS>, IInsertFactory<VDS>, IDeleteFactory<int>, IDbToBusinessEntityNameMapper
    {
        #region IDomainObjectFactory<VDS> Members


        /// <summary>
        /// Builds one VDS from the reader's current row, so the caller must already have advanced
        /// the reader with Read. Each column is looked up by name with GetOrdinal, so the result
        /// set has to contain every listed column even when its value is null. A null column leaves
        /// the property at whatever VDS's constructor set.
        /// </summary>
        public VDS Construct(IDataReader reader)
        {
            VDS entity = new VDS();
            // The typed getters are expected to match each column's stored type. That is why
            // memory and swap sizes further down use GetInt64, most counters use GetInt32, and
            // loads and speeds use GetDecimal.
            int ordinal = reader.GetOrdinal("cpu_cores"); if (!reader.IsDBNull(ordinal) && !reader.IsDBNull(ordinal)) { entity.cpu_cores = reader.GetInt32(ordinal); }
            ordinal = reader.GetOrdinal("cpu_sockets"); if (!reader.IsDBNull(ordinal) && !reader.IsDBNull(ordinal)) { entity.cpu_sockets = reader.GetInt32(ordinal); }
            ordinal = reader.GetOrdinal("cpu_idle"); if (!reader.IsDBNull(ordinal) && !reader.IsDBNull(ordinal)) { entity.cpu_idle = reader.GetDecimal(ordinal); }
            ordinal = reader.GetOrdinal("cpu_load"); if (!reader.IsDBNull(ordinal) && !reader.IsDBNull(ordinal)) { entity.cpu_load = reader.GetDecimal(ordinal); }
            ordinal = reader.GetOrdinal("cpu_model"); if (!reader.IsDBNull(ordinal)) { entity.cpu_model = reader.GetString(ordinal); }
            ordinal = reader.GetOrdinal("cpu_speed_mh"); if (!reader.IsDBNull(ordinal) && !reader.IsDBNull(ordinal)) { entity.cpu_speed_mh = reader.GetDecimal(ordinal); }
            ordinal = reader.GetOrdinal("cpu_sys"); if (!reader.IsDBNull(ordinal) && !reader.IsDBNull(ordinal)) { entity.cpu_sys = reader.GetDecimal(ordinal); }
            ordinal = reader.GetOrdinal("cpu_user"); if (!reader.IsDBNull(ordinal) && !reader.IsDBNull(ordinal)) { entity.cpu_user = reader.GetDecimal(ordinal); }
            ordinal = reader.GetOrdinal("host_name"); if (!reader.IsDBNull(ordinal)) { entity.host_name = reader.GetString(ordinal); }
            ordinal = reader.GetOrdinal("if_total_speed"); if (!reader.IsDBNull(ordinal)) { entity.if_total_speed = reader.GetString(ordinal); }
            // The ip column fills the ManagmentIp property and vds_unique_id fills UniqueId. Every
            // other column lands in a property of the same name.
            ordinal = reader.GetOrdinal("ip"); if (!reader.IsDBNull(ordinal)) { entity.ManagmentIp = reader.GetString(ordinal); }
            ordinal = reader.GetOrdinal("vds_unique_id"); if (!reader.IsDBNull(ordinal)) { entity.UniqueId = reader.GetString(ordinal); }
            ordinal = reader.GetOrdinal("kvm_enabled"); if (!reader.IsDBNull(ordinal) && !reader.IsDBNull(ordinal)) { entity.kvm_enabled = reader.GetBoolean(ordinal); }
            ordinal = reader.GetOrdinal("mem_commited"); if (!reader.IsDBNull(ordinal) && !reader.IsDBNull(ordinal)) { entity.mem_commited = reader.GetInt32(ordinal); }
            ordinal = reader.GetOrdinal("physical_mem_mb"); if (!reader.IsDBNull(ordinal) && !reader.IsDBNull(ordinal)) { entity.physical_mem_mb = reader.GetInt32(ordinal); }
            ordinal = reader.GetOrdinal("port"); if (!reader.IsDBNull(ordinal)) { entity.port = reader.GetInt32(ordinal); }
            // Enum columns are stored as integers and cast directly. Such a cast accepts any
            // integer, so a value with no named member still produces a VDSStatus without error.
            // The same holds for vds_type, previous_status, hypervisor_type, selection_algorithm
            // and spm_status.
            ordinal = reader.GetOrdinal("status"); if (!reader.IsDBNull(ordinal)) { entity.status = (VDSStatus)(reader.GetInt32(ordinal)); }
            ordinal = reader.GetOrdinal("usage_cpu_percent"); if (!reader.IsDBNull(ordinal) && !reader.IsDBNull(ordinal)) { entity.usage_cpu_percent = reader.GetInt32(ordinal); }
            ordinal = reader.GetOrdinal("usage_mem_percent"); if (!reader.IsDBNull(ordinal) && !reader.IsDBNull(ordinal)) { entity.usage_mem_percent = reader.GetInt32(ordinal); }
            ordinal = reader.GetOrdinal("usage_network_percent"); if (!reader.IsDBNull(ordinal) && !reader.IsDBNull(ordinal)) { entity.usage_network_percent = reader.GetInt32(ordinal); }
            ordinal = reader.GetOrdinal("vds_group_description"); if (!reader.IsDBNull(ordinal)) { entity.vds_group_description = reader.GetString(ordinal); }
            ordinal = reader.GetOrdinal("vds_group_id"); if (!reader.IsDBNull(ordinal)) { entity.vds_group_id = reader.GetInt32(ordinal); }
            ordinal = reader.GetOrdinal("vds_group_name"); if (!reader.IsDBNull(ordinal)) { entity.vds_group_name = reader.GetString(ordinal); }
            ordinal = reader.GetOrdinal("vds_id"); if (!reader.IsDBNull(ordinal)) { entity.vds_id = reader.GetInt32(ordinal); }
            ordinal = reader.GetOrdinal("vds_name"); if (!reader.IsDBNull(ordinal)) { entity.vds_name = reader.GetString(ordinal); }
            ordinal = reader.GetOrdinal("vm_active"); if (!reader.IsDBNull(ordinal) && !reader.IsDBNull(ordinal)) { entity.vm_active = reader.GetInt32(ordinal); }
            ordinal = reader.GetOrdinal("vm_count"); if (!reader.IsDBNull(ordinal) && !reader.IsDBNull(ordinal)) { entity.vm_count = reader.GetInt32(ordinal); }
            ordinal = reader.GetOrdinal("vms_cores_count"); if (!reader.IsDBNull(ordinal)) { entity.vms_cores_count = reader.GetInt32(ordinal); }
            ordinal = reader.GetOrdinal("vm_migrating"); if (!reader.IsDBNull(ordinal) && !reader.IsDBNull(ordinal)) { entity.vm_migrating = reader.GetInt32(ordinal); }
            ordinal = reader.GetOrdinal("vds_type"); if (!reader.IsDBNull(ordinal)) { entity.vds_type = (VDSType)(reader.GetInt32(ordinal)); }
            ordinal = reader.GetOrdinal("subnet_mask"); if (!reader.IsDBNull(ordinal)) { entity.subnet_mask = reader.GetString(ordinal); }
            ordinal = reader.GetOrdinal("reserved_mem"); if (!reader.IsDBNull(ordinal)) { entity.reserved_mem = reader.GetInt32(ordinal); }
            ordinal = reader.GetOrdinal("guest_overhead"); if (!reader.IsDBNull(ordinal)) { entity.guest_overhead = reader.GetInt32(ordinal); }
            ordinal = reader.GetOrdinal("software_version"); if (!reader.IsDBNull(ordinal)) { entity.software_version = reader.GetString(ordinal); }
            ordinal = reader.GetOrdinal("version_name"); if (!reader.IsDBNull(ordinal)) { entity.version_name = reader.GetString(ordinal); }
            ordinal = reader.GetOrdinal("build_name"); if (!reader.IsDBNull(ordinal)) { entity.build_name = reader.GetString(ordinal); }
            ordinal = reader.GetOrdinal("previous_status"); if (!reader.IsDBNull(ordinal)) { entity.previous_status = (VDSStatus)(reader.GetInt32(ordinal)); }
            ordinal = reader.GetOrdinal("mem_available"); if (!reader.IsDBNull(ordinal)) { entity.mem_available = reader.GetInt64(ordinal); }
            ordinal = reader.GetOrdinal("mem_shared"); if (!reader.IsDBNull(ordinal)) { entity.mem_shared = reader.GetInt64(ordinal); }
            ordinal = reader.GetOrdinal("server_SSL_enabled"); if (!reader.IsDBNull(ordinal)) { entity.server_SSL_enabled = reader.GetBoolean(ordinal); }
            ordinal = reader.GetOrdinal("cpu_flags"); if (!reader.IsDBNull(ordinal)) { entity.cpu_flags = reader.GetString(ordinal); }
            ordinal = reader.GetOrdinal("vds_group_cpu_name"); if (!reader.IsDBNull(ordinal)) { entity.vds_group_cpu_name = reader.GetString(ordinal); }
            ordinal = reader.GetOrdinal("cpu_over_commit_time_stamp"); if (!reader.IsDBNull(ordinal)) { entity.cpu_over_commit_time_stamp = reader.GetDateTime(ordinal); }
            ordinal = reader.GetOrdinal("hypervisor_type"); if (!reader.IsDBNull(ordinal)) { entity.hypervisor_type = (HypervisorType)(reader.GetInt32(ordinal)); }
            ordinal = reader.GetOrdinal("high_utilization"); if (!reader.IsDBNull(ordinal)) { entity.high_utilization = reader.GetInt32(ordinal); }
            ordinal = reader.GetOrdinal("low_utilization"); if (!reader.IsDBNull(ordinal)) { entity.low_utilization = reader.GetInt32(ordinal); }
            ordinal = reader.GetOrdinal("cpu_over_commit_duration_minutes"); if (!reader.IsDBNull(ordinal)) { entity.cpu_over_commit_duration_minutes = reader.GetInt32(ordinal); }
            ordinal = reader.GetOrdinal("is_initialized"); if (!reader.IsDBNull(ordinal)) { entity.is_initialized = reader.GetBoolean(ordinal); }
            // The storage pool id is read as a Guid, unlike the integer ids of the host and its
            // group.
            ordinal = reader.GetOrdinal("storage_pool_id"); if (!reader.IsDBNull(ordinal)) { entity.storage_pool_id = reader.GetGuid(ordinal); }
            ordinal = reader.GetOrdinal("storage_pool_name"); if (!reader.IsDBNull(ordinal)) { entity.storage_pool_name = reader.GetString(ordinal); }
            ordinal = reader.GetOrdinal("selection_algorithm"); if (!reader.IsDBNull(ordinal)) { entity.selection_algorithm = (VdsSelectionAlgorithm)(reader.GetInt32(ordinal)); }
            ordinal = reader.GetOrdinal("pending_vcpus_count"); if (!reader.IsDBNull(ordinal)) { entity.pending_vcpus_count = reader.GetInt32(ordinal); }
            ordinal = reader.GetOrdinal("vds_strength"); if (!reader.IsDBNull(ordinal)) { entity.vds_strength = reader.GetInt32(ordinal); }
            ordinal = reader.GetOrdinal("max_vds_memory_over_commit"); if (!reader.IsDBNull(ordinal)) { entity.max_vds_memory_over_commit = reader.GetInt32(ordinal); }
            ordinal = reader.GetOrdinal("vds_spm_id"); if (!reader.IsDBNull(ordinal)) { entity.vds_spm_id = reader.GetInt32(ordinal); }
            ordinal = reader.GetOrdinal("net_config_dirty"); if (!reader.IsDBNull(ordinal)) { entity.net_config_dirty = reader.GetBoolean(ordinal); }
            ordinal = reader.GetOrdinal("pm_type"); if (!reader.IsDBNull(ordinal)) { entity.pm_type = reader.GetString(ordinal); }
            ordinal = reader.GetOrdinal("pm_user"); if (!reader.IsDBNull(ordinal)) { entity.pm_user = reader.GetString(ordinal); }
            ordinal = reader.GetOrdinal("pm_password"); if (!reader.IsDBNull(ordinal)) { entity.pm_password = reader.GetString(ordinal); }
            ordinal = reader.GetOrdinal("pm_port"); if (!reader.IsDBNull(ordinal)) { entity.pm_port = reader.GetInt32(ordinal); }
            ordinal = reader.GetOrdinal("pm_options"); if (!reader.IsDBNull(ordinal)) { entity.pm_options = reader.GetString(ordinal); }
            ordinal = reader.GetOrdinal("pm_enabled"); if (!reader.IsDBNull(ordinal)) { entity.pm_enabled = reader.GetBoolean(ordinal); }
            ordinal = reader.GetOrdinal("spm_status"); if (!reader.IsDBNull(ordinal)) { entity.spm_status = (VdsSpmStatus)(reader.GetInt32(ordinal)); }
            ordinal = reader.GetOrdinal("swap_free"); if (!reader.IsDBNull(ordinal)) { entity.swap_free = reader.GetInt64(ordinal); }
            ordinal = reader.GetOrdinal("swap_total"); if (!reader.IsDBNull(ordinal)) { entity.swap_total = reader.GetInt64(ordinal); }
            ordinal = reader.GetOrdinal("ksm_cpu_percent"); if (!reader.IsDBNull(ordinal)) { entity.ksm_cpu_percent = reader.GetInt32(ordinal); }
            ordinal = reader.GetOrdinal("ksm_pages"); if (!reader.IsDBNull(ordinal)) { entity.ksm_pages = reader.GetInt64(ordinal); }
            ordinal = reader.GetOrdinal("ksm_state"); if (!reader.IsDBNull(ordinal)) { entity.ksm_state = reader.GetBoolean(ordinal); }
            ordinal = reader.GetOrdinal("supported_cluster_levels"); if (!reader.IsDBNull(ordinal)) { entity.supported_cluster_levels = reader.GetString(ordinal); }
            ordinal = reader.GetOrdinal("supported_rhevms"); if (!reader.IsDBNull(ordinal)) { entity.supported_rhevms = reader.GetString(ordinal); }
            // The compatibility version is stored as text and parsed by the Version constructor.
            // For example, "2.2" gives Major 2 and Minor 2, while text that is not two to four
            // dot-separated numbers throws instead of leaving the property unset.
            ordinal = reader.GetOrdinal("vds_group_compatibility_version"); if (!reader.IsDBNull(ordinal)) { entity.vds_group_compatibility_version = new Version(reader.GetString(ordinal)); }
            ordinal = reader.GetOrdinal("host_os"); if (!reader.IsDBNull(ordinal)) { entity.host_os = reader.GetString(ordinal); }
            ordinal = reader.GetOrdinal("kvm_version"); if (!reader.IsDBNull(ordinal)) { entity.kvm_version = reader.GetString(ordinal); }
            ordinal = reader.GetOrdinal("spice_version"); if (!reader.IsDBNull(ordinal)) { entity.spice_version = reader.GetString(ordinal); }
            ordinal = reader.GetOrdinal("kernel_version"); if (!reader.IsDBNull(ordinal)) { entity.kernel_version = reader.GetString(ordinal); }
            // The entity is returned even when every column was null; it then simply keeps its
            // constructor values.
            return entity;
        }
        #endregion


        #region IInsertFactory<VDS> Members


        /// <summary>
        /// Builds the dbo.InsertVds command from a VDS without running it. The four string identity
        /// fields are sent only when non-null, so an omitted one relies on the procedure's own
        /// parameter default. The numeric and boolean fields and the pm_* strings are always added.
        /// The new row's id comes back in the vds_id output parameter.
        /// </summary>
        public DbCommand ConstructInsertCommand(Database db, VDS vDS)
        {
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.InsertVds");
            if (null != vDS.host_name)
                db.AddInParameter(dbCommand, "host_name", DbType.String, vDS.host_name);
            if (null != vDS.ManagmentIp)
                db.AddInParameter(dbCommand, "ip", DbType.String, vDS.ManagmentIp);
            if (null != vDS.UniqueId)
                db.AddInParameter(dbCommand, "vds_unique_id", DbType.String, vDS.UniqueId);
            // port and vds_group_id are value types, so they are sent on every insert, including
            // when they are zero.
            db.AddInParameter(dbCommand, "port", DbType.Int32, vDS.port);
            db.AddInParameter(dbCommand, "vds_group_id", DbType.Int32, vDS.vds_group_id);
            if (null != vDS.vds_name)
                db.AddInParameter(dbCommand, "vds_name", DbType.String, vDS.vds_name);
            db.AddInParameter(dbCommand, "server_SSL_enabled", DbType.Boolean, vDS.server_SSL_enabled);
            db.AddInParameter(dbCommand, "vds_strength", DbType.Int32, vDS.vds_strength);
            db.AddInParameter(dbCommand, "pm_type", DbType.String, vDS.pm_type);
            db.AddInParameter(dbCommand, "pm_user", DbType.String, vDS.pm_user);
            db.AddInParameter(dbCommand, "pm_password", DbType.String, vDS.pm_password);
            db.AddInParameter(dbCommand, "pm_port", DbType.Int32, vDS.pm_port);
            db.AddInParameter(dbCommand, "pm_options", DbType.String, vDS.pm_options);
            db.AddInParameter(dbCommand, "pm_enabled", DbType.Boolean, vDS.pm_enabled);
            // Size 4 is the byte width of the Int32 output value.
            db.AddOutParameter(dbCommand, "vds_id", DbType.Int32, 4);
            return dbCommand;
        }

        /// <summary>
        /// Copies the procedure-generated id into the entity. It must be given the command returned
        /// by ConstructInsertCommand after that command has run. The unboxing cast to int fails if
        /// the parameter came back as DBNull.
        /// </summary>
        public void SetNewID(Database db, DbCommand command, VDS vDS)
        {
            int newID = (int)db.GetParameterValue(command, "vds_id");
            vDS.vds_id = newID;
        }

        #endregion


        #region IDeleteFactory<int> Members


        /// <summary>
        /// Builds, without running, the dbo.DeleteVds command that removes one host by its integer
        /// id.
        /// </summary>
        public DbCommand ConstructDeleteCommand(Database db, int vds_id)
        {
            DbCommand command = db.GetStoredProcCommand("dbo.DeleteVds");
            db.AddInParameter(command, "vds_id", DbType.Int32, vds_id);

            return command;
        }

        #endregion


        #region IDbToBusinessEntityNameMapper Members


        /// <summary>
        /// Translates a stored-procedure parameter name reported in a validation error into the
        /// entity property name to report. Every listed name maps to itself, and the list covers
        /// all insert parameters plus cpu_sockets and the swap and ksm columns. Any other name
        /// throws ArgumentException, including vds_id and any name that differs only in case,
        /// because a string switch compares ordinally and case-sensitively.
        /// </summary>
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                
                case "cpu_sockets": return "cpu_sockets";
                
                case "host_name": return "host_name";
                
                case "ip": return "ip";
                
                case "vds_unique_id": return "vds_unique_id";
                
                case "port": return "port";
                
                case "vds_group_id": return "vds_group_id";
                
                case "vds_name": return "vds_name";
                
                case "server_SSL_enabled": return "server_SSL_enabled";
                
                case "vds_strength": return "vds_strength";
                
                case "pm_type": return "pm_type";
                
                case "pm_user": return "pm_user";
                
                case "pm_password": return "pm_password";
                
                case "pm_port": return "pm_port";
                
                case "pm_options": return "pm_options";
                
                case "pm_enabled": return "pm_enabled";
                
                case "swap_free": return "swap_free";
                
                case "swap_total": return "swap_total";
                
                case "ksm_cpu_percent": return "ksm_cpu_percent";
                
                case "ksm_pages": return "ksm_pages";
                
                case "ksm_state": return "ksm_state";
                
                // The message is the InvalidParameterName resource text, and the rejected name
                // goes into ParamName rather than into the message.
                default: throw new ArgumentException(
                    string.Format(
                        System.Globalization.CultureInfo.CurrentCulture,
                        GenericResources.InvalidParameterName
                    ),
                    dbParameter);
            }
        }

        #endregion
    }

    /// <summary>
    /// Empty subclasses: each one takes all of its behaviour from VDSBaseFactory, so a change to
    /// the base class changes every one of them at once.
    /// </summary>
    class GetAllFromVdsFactory : VDSBaseFactory
    {
    }

    class GetVdsByVdsIdFactory : VDSBaseFactory
    {
    }

    class GetVdsByTypeFactory : VDSBaseFactory
    {
    }

    class GetVdsByHostFactory : VDSBaseFactory
    {
    }

    class GetVdsByNameFactory : VDSBaseFactory
    {
    }

    class GetVdsByIpFactory : VDSBaseFactory
    {
    }

    class GetVdsByUniqueIdFactory : VDSBaseFactory
    {
    }

    class GetVdsWithoutMigratingVmsByVdsGroupIdFactory : VDSBaseFactory
    {
    }

    class VDSInsertFactory : VDSBaseFactory
    {
    }

    class VDSDeleteFactory : VDSBaseFactory
    {
    }


    /// <summary>
    /// Empty argument type. VDSGroupRepository passes a new instance of it where a selection takes
    /// no real key, as in GetAllFromVdsGroup.
    /// </summary>
    public class NullableIdentity
    {
    }
}
