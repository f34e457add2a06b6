/*
 * Turns VM result rows into VM objects and builds two stored-procedure commands, dbo.InsertVm and
 * dbo.DeleteVm. It implements the row, insert and delete factory interfaces in one class, and the
 * VM query, insert and delete factories subclass it without changes. Construct copies the reader's
 * current row column by column. ConstructInsertCommand binds selected VM properties as inputs, and
 * ConstructDeleteCommand binds only a VM guid. MapDbParameterToBusinessEntityProperty turns a
 * parameter name into a property name or throws. The class has no fields, and every command is
 * returned unexecuted for the caller to run.
 */
using VdcDAL.DbBroker.Generic;
using System;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Globalization;

namespace VdcDAL
{
    /// <summary>
    /// One class serves three roles: it maps rows to VM, builds the insert command from a VM, and
    /// builds the delete command from a Guid. For delete, that Guid is the VM's vm_guid, the same
    /// value the insert command binds as vm_guid.
    /// </summary>
    internal class VMBaseFactory :
        IDomainObjectFactory<VM>
        , IInsertFactory<VM>
        , IDeleteFactory<Guid>
    {
        #region IDomainObjectFactory Members

        /// <summary>
        /// Reads only the row the reader is already on and never calls Read, so the caller must
        /// advance the reader and call this once per row. Columns are found by name with
        /// GetOrdinal, so their order in the result set does not matter. Every name looked up below
        /// must still be present, even when its value is NULL. A NULL column is skipped and leaves
        /// the property at whatever new VM() gives it, so NULL and that default look the same
        /// afterwards.
        /// </summary>
        public VM Construct(System.Data.IDataReader reader)
        {
            VM instance = new VM();
            // Holds the index of the column currently being read; it is reassigned before each
            // column.
            int ordinal;

            // app_list
            ordinal = reader.GetOrdinal("app_list");
            // The pattern repeats for every column below: check IsDBNull before calling the typed
            // getter. Typed getters such as GetString cannot hand back a NULL value.
            if (!reader.IsDBNull(ordinal))
            {
                instance.app_list = reader.GetString(ordinal);
            }

            // cpu_sys
            ordinal = reader.GetOrdinal("cpu_sys");
            if (!reader.IsDBNull(ordinal))
            {
                // cpu_sys, cpu_user and elapsed_time are the only columns read with GetDecimal.
                // Every other numeric column is read as Int32.
                instance.cpu_sys = reader.GetDecimal(ordinal);
            }

            // cpu_user
            ordinal = reader.GetOrdinal("cpu_user");
            if (!reader.IsDBNull(ordinal))
            {
                instance.cpu_user = reader.GetDecimal(ordinal);
            }

            // display
            ordinal = reader.GetOrdinal("display");
            if (!reader.IsDBNull(ordinal))
            {
                instance.display = reader.GetInt32(ordinal);
            }

            // elapsed_time
            ordinal = reader.GetOrdinal("elapsed_time");
            if (!reader.IsDBNull(ordinal))
            {
                instance.elapsed_time = reader.GetDecimal(ordinal);
            }

            // guest_cur_user_id
            ordinal = reader.GetOrdinal("guest_cur_user_id");
            if (!reader.IsDBNull(ordinal))
            {
                // Four columns are read with GetGuid, so each must hold a GUID value rather than
                // text: guest_cur_user_id, vm_guid, vmt_guid and storage_pool_id.
                instance.guest_cur_user_id = reader.GetGuid(ordinal);
            }

            // guest_cur_user_name
            ordinal = reader.GetOrdinal("guest_cur_user_name");
            if (!reader.IsDBNull(ordinal))
            {
                instance.guest_cur_user_name = reader.GetString(ordinal);
            }

            // guest_last_login_time
            ordinal = reader.GetOrdinal("guest_last_login_time");
            if (!reader.IsDBNull(ordinal))
            {
                // DateTime values are copied as the reader returns them, with no time-zone shift.
                // time_zone and utc_diff are read later as separate plain values and are not
                // applied here.
                instance.guest_last_login_time = reader.GetDateTime(ordinal);
            }

            // guest_last_logout_time
            ordinal = reader.GetOrdinal("guest_last_logout_time");
            if (!reader.IsDBNull(ordinal))
            {
                instance.guest_last_logout_time = reader.GetDateTime(ordinal);
            }

            // guest_os
            ordinal = reader.GetOrdinal("guest_os");
            if (!reader.IsDBNull(ordinal))
            {
                instance.guest_os = reader.GetString(ordinal);
            }

            // migrating_to_vds
            ordinal = reader.GetOrdinal("migrating_to_vds");
            if (!reader.IsDBNull(ordinal))
            {
                instance.migrating_to_vds = reader.GetInt32(ordinal);
            }

            // run_on_vds
            ordinal = reader.GetOrdinal("run_on_vds");
            if (!reader.IsDBNull(ordinal))
            {
                instance.run_on_vds = reader.GetInt32(ordinal);
            }

            // status
            ordinal = reader.GetOrdinal("status");
            if (!reader.IsDBNull(ordinal))
            {
                // The integer is cast straight to VMStatus without a range check. A stored 99
                // becomes (VMStatus)99 even if no member has that value, and every enum cast below
                // behaves the same way.
                instance.status = (VMStatus)reader.GetInt32(ordinal);
            }

            // usage_cpu_percent
            ordinal = reader.GetOrdinal("usage_cpu_percent");
            if (!reader.IsDBNull(ordinal))
            {
                // The three usage percentages are stored as read. Nothing here clamps them to
                // 0–100 or checks that they add up.
                instance.usage_cpu_percent = reader.GetInt32(ordinal);
            }

            // usage_mem_percent
            ordinal = reader.GetOrdinal("usage_mem_percent");
            if (!reader.IsDBNull(ordinal))
            {
                instance.usage_mem_percent = reader.GetInt32(ordinal);
            }

            // usage_network_percent
            ordinal = reader.GetOrdinal("usage_network_percent");
            if (!reader.IsDBNull(ordinal))
            {
                instance.usage_network_percent = reader.GetInt32(ordinal);
            }

            // vds_group_description
            ordinal = reader.GetOrdinal("vds_group_description");
            if (!reader.IsDBNull(ordinal))
            {
                instance.vds_group_description = reader.GetString(ordinal);
            }

            // vds_group_id
            ordinal = reader.GetOrdinal("vds_group_id");
            if (!reader.IsDBNull(ordinal))
            {
                instance.vds_group_id = reader.GetInt32(ordinal);
            }

            // vds_group_name
            ordinal = reader.GetOrdinal("vds_group_name");
            if (!reader.IsDBNull(ordinal))
            {
                instance.vds_group_name = reader.GetString(ordinal);
            }

            // vm_description
            ordinal = reader.GetOrdinal("vm_description");
            if (!reader.IsDBNull(ordinal))
            {
                instance.vm_description = reader.GetString(ordinal);
            }

            // vm_guid
            ordinal = reader.GetOrdinal("vm_guid");
            if (!reader.IsDBNull(ordinal))
            {
                // vm_guid is the key the insert and delete commands bind. A NULL here leaves it at
                // whatever new VM() set, so a row without one cannot be told apart by key.
                instance.vm_guid = reader.GetGuid(ordinal);
            }

            // vm_host
            ordinal = reader.GetOrdinal("vm_host");
            if (!reader.IsDBNull(ordinal))
            {
                instance.vm_host = reader.GetString(ordinal);
            }

            // vm_ip
            ordinal = reader.GetOrdinal("vm_ip");
            if (!reader.IsDBNull(ordinal))
            {
                instance.vm_ip = reader.GetString(ordinal);
            }

            // vm_last_boot_time
            ordinal = reader.GetOrdinal("vm_last_boot_time");
            if (!reader.IsDBNull(ordinal))
            {
                instance.vm_last_boot_time = reader.GetDateTime(ordinal);
            }

            // vm_last_up_time
            ordinal = reader.GetOrdinal("vm_last_up_time");
            if (!reader.IsDBNull(ordinal))
            {
                instance.vm_last_up_time = reader.GetDateTime(ordinal);
            }

            // vm_mem_size_mb
            ordinal = reader.GetOrdinal("vm_mem_size_mb");
            if (!reader.IsDBNull(ordinal))
            {
                instance.vm_mem_size_mb = reader.GetInt32(ordinal);
            }

            // vm_name
            ordinal = reader.GetOrdinal("vm_name");
            if (!reader.IsDBNull(ordinal))
            {
                instance.vm_name = reader.GetString(ordinal);
            }

            // vm_os
            ordinal = reader.GetOrdinal("vm_os");
            if (!reader.IsDBNull(ordinal))
            {
                // vm_os and vmt_os come from different columns, and both are cast to VmOsType.
                // They are loaded independently, so they may hold different values.
                instance.vm_os = (VmOsType)reader.GetInt32(ordinal);
            }

            // vm_domain
            ordinal = reader.GetOrdinal("vm_domain");
            if (!reader.IsDBNull(ordinal))
            {
                instance.vm_domain = reader.GetString(ordinal);
            }

            // vm_creation_date
            ordinal = reader.GetOrdinal("vm_creation_date");
            if (!reader.IsDBNull(ordinal))
            {
                instance.vm_creation_date = reader.GetDateTime(ordinal);
            }

            // vm_pid
            ordinal = reader.GetOrdinal("vm_pid");
            if (!reader.IsDBNull(ordinal))
            {
                instance.vm_pid = reader.GetInt32(ordinal);
            }

            // vmt_child_count
            ordinal = reader.GetOrdinal("vmt_child_count");
            if (!reader.IsDBNull(ordinal))
            {
                instance.vmt_child_count = reader.GetInt32(ordinal);
            }

            // vmt_creation_date
            ordinal = reader.GetOrdinal("vmt_creation_date");
            if (!reader.IsDBNull(ordinal))
            {
                instance.vmt_creation_date = reader.GetDateTime(ordinal);
            }

            // vmt_description
            ordinal = reader.GetOrdinal("vmt_description");
            if (!reader.IsDBNull(ordinal))
            {
                instance.vmt_description = reader.GetString(ordinal);
            }

            // vmt_guid
            ordinal = reader.GetOrdinal("vmt_guid");
            if (!reader.IsDBNull(ordinal))
            {
                instance.vmt_guid = reader.GetGuid(ordinal);
            }

            // vmt_mem_size_mb
            ordinal = reader.GetOrdinal("vmt_mem_size_mb");
            if (!reader.IsDBNull(ordinal))
            {
                instance.vmt_mem_size_mb = reader.GetInt32(ordinal);
            }

            // vmt_name
            ordinal = reader.GetOrdinal("vmt_name");
            if (!reader.IsDBNull(ordinal))
            {
                instance.vmt_name = reader.GetString(ordinal);
            }

            // vmt_num_of_cpus
            ordinal = reader.GetOrdinal("vmt_num_of_cpus");
            if (!reader.IsDBNull(ordinal))
            {
                // The three vmt_ CPU values are read independently, with no consistency check. For
                // example, 2 sockets with 2 CPUs per socket and vmt_num_of_cpus 3 are loaded
                // exactly like that.
                instance.vmt_num_of_cpus = reader.GetInt32(ordinal);
            }

            // vmt_num_of_sockets
            ordinal = reader.GetOrdinal("vmt_num_of_sockets");
            if (!reader.IsDBNull(ordinal))
            {
                instance.vmt_num_of_sockets = reader.GetInt32(ordinal);
            }

            // vmt_cpu_per_socket
            ordinal = reader.GetOrdinal("vmt_cpu_per_socket");
            if (!reader.IsDBNull(ordinal))
            {
                instance.vmt_cpu_per_socket = reader.GetInt32(ordinal);
            }

            // vmt_os
            ordinal = reader.GetOrdinal("vmt_os");
            if (!reader.IsDBNull(ordinal))
            {
                instance.vmt_os = (VmOsType)reader.GetInt32(ordinal);
            }

            // num_of_sockets
            ordinal = reader.GetOrdinal("num_of_sockets");
            if (!reader.IsDBNull(ordinal))
            {
                // num_of_sockets and cpu_per_socket are also the two CPU values that
                // ConstructInsertCommand sends back. vmt_num_of_sockets and vmt_cpu_per_socket are
                // not sent.
                instance.num_of_sockets = reader.GetInt32(ordinal);
            }

            // cpu_per_socket
            ordinal = reader.GetOrdinal("cpu_per_socket");
            if (!reader.IsDBNull(ordinal))
            {
                instance.cpu_per_socket = reader.GetInt32(ordinal);
            }

            // vm_pool_id
            ordinal = reader.GetOrdinal("vm_pool_id");
            if (!reader.IsDBNull(ordinal))
            {
                // This column and vm_pool_name are the only ones whose property name differs from
                // the column name: vm_pool_id fills VmPoolId and vm_pool_name fills VmPoolName.
                instance.VmPoolId = reader.GetInt32(ordinal);
            }

            // vm_pool_name
            ordinal = reader.GetOrdinal("vm_pool_name");
            if (!reader.IsDBNull(ordinal))
            {
                instance.VmPoolName = reader.GetString(ordinal);
            }

            ordinal = reader.GetOrdinal("num_of_monitors");
            if (!reader.IsDBNull(ordinal))
            {
                instance.num_of_monitors = reader.GetInt32(ordinal);
            }

            ordinal = reader.GetOrdinal("is_initialized");
            if (!reader.IsDBNull(ordinal))
            {
                // GetBoolean fills the flag only when the column is non-NULL. A NULL leaves it at
                // the new VM() value, which the resulting object cannot distinguish from a stored
                // value.
                instance.is_initialized = reader.GetBoolean(ordinal);
            }

            ordinal = reader.GetOrdinal("is_auto_suspend");
            if (!reader.IsDBNull(ordinal))
            {
                instance.is_auto_suspend = reader.GetBoolean(ordinal);
            }

            ordinal = reader.GetOrdinal("usb_policy");
            if (!reader.IsDBNull(ordinal))
            {
                instance.usb_policy = (UsbPolicy)reader.GetInt32(ordinal);
            }

            ordinal = reader.GetOrdinal("auto_startup");
            if (!reader.IsDBNull(ordinal))
            {
                instance.auto_startup = reader.GetBoolean(ordinal);
            }

            ordinal = reader.GetOrdinal("is_stateless");
            if (!reader.IsDBNull(ordinal))
            {
                instance.is_stateless = reader.GetBoolean(ordinal);
            }

            ordinal = reader.GetOrdinal("dedicated_vm_for_vds");
            if (!reader.IsDBNull(ordinal))
            {
                instance.dedicated_vm_for_vds = reader.GetInt32(ordinal);
            }

            ordinal = reader.GetOrdinal("time_zone");
            if (!reader.IsDBNull(ordinal))
            {
                instance.time_zone = reader.GetString(ordinal);
            }

            ordinal = reader.GetOrdinal("acpi_enable");
            if (!reader.IsDBNull(ordinal))
            {
                instance.acpi_enable = reader.GetBoolean(ordinal);
            }


            ordinal = reader.GetOrdinal("session");
            if (!reader.IsDBNull(ordinal))
            {
                instance.session = (SessionState)reader.GetInt32(ordinal);
            }

            ordinal = reader.GetOrdinal("display_ip");
            if (!reader.IsDBNull(ordinal))
            {
                instance.display_ip = reader.GetString(ordinal);
            }

            ordinal = reader.GetOrdinal("display_type");
            if (!reader.IsDBNull(ordinal))
            {
                // display_type and boot_sequence hold the values read here. The insert command
                // sends only default_display_type and default_boot_sequence, so the former two are
                // never written by this class.
                instance.display_type = (DisplayType)reader.GetInt32(ordinal);
            }

            ordinal = reader.GetOrdinal("display_secure_port");
            if (!reader.IsDBNull(ordinal))
            {
                instance.display_secure_port = reader.GetInt32(ordinal);
            }
            ordinal = reader.GetOrdinal("kvm_enable");
            if (!reader.IsDBNull(ordinal))
            {
                instance.kvm_enable = reader.GetBoolean(ordinal);
            }
            ordinal = reader.GetOrdinal("boot_sequence");
            if (!reader.IsDBNull(ordinal))
            {
                instance.boot_sequence = (BootSequence)reader.GetInt32(ordinal);
            }

            ordinal = reader.GetOrdinal("run_on_vds_name");
            if (!reader.IsDBNull(ordinal))
            {
                instance.run_on_vds_name = reader.GetString(ordinal);
            }

            ordinal = reader.GetOrdinal("utc_diff");
            if (!reader.IsDBNull(ordinal))
            {
                // utc_diff is taken as a plain integer. Its unit is not interpreted, and it is not
                // combined with time_zone or the DateTime columns.
                instance.utc_diff = reader.GetInt32(ordinal);
            }

            ordinal = reader.GetOrdinal("last_vds_run_on");
            if (!reader.IsDBNull(ordinal))
            {
                instance.last_vds_run_on = reader.GetInt32(ordinal);
            }

            ordinal = reader.GetOrdinal("client_ip");
            if (!reader.IsDBNull(ordinal))
            {
                instance.client_ip = reader.GetString(ordinal);
            }

            ordinal = reader.GetOrdinal("guest_requested_memory");
            if (!reader.IsDBNull(ordinal))
            {
                instance.guest_requested_memory = reader.GetInt32(ordinal);
            }

            ordinal = reader.GetOrdinal("vds_group_cpu_name");
            if (!reader.IsDBNull(ordinal))
            {
                instance.vds_group_cpu_name = reader.GetString(ordinal);
            }

            ordinal = reader.GetOrdinal("fail_back");
            if (!reader.IsDBNull(ordinal))
            {
                instance.fail_back = reader.GetBoolean(ordinal);
            }

            ordinal = reader.GetOrdinal("default_boot_sequence");
            if (!reader.IsDBNull(ordinal))
            {
                // default_boot_sequence, default_display_type, vm_type, hypervisor_type and
                // operation_mode round-trip. They are cast to their enums here and cast back to
                // int when ConstructInsertCommand binds them.
                instance.default_boot_sequence = (BootSequence)reader.GetInt32(ordinal);
            }

            ordinal = reader.GetOrdinal("default_display_type");
            if (!reader.IsDBNull(ordinal))
            {
                instance.default_display_type = (DisplayType)reader.GetInt32(ordinal);
            }

            ordinal = reader.GetOrdinal("priority");
            if (!reader.IsDBNull(ordinal))
            {
                instance.priority = reader.GetInt32(ordinal);
            }

            ordinal = reader.GetOrdinal("vm_type");
            if (!reader.IsDBNull(ordinal))
            {
                instance.vm_type = (VmType)reader.GetInt32(ordinal);
            }

            ordinal = reader.GetOrdinal("hypervisor_type");
            if (!reader.IsDBNull(ordinal))
            {
                instance.hypervisor_type = (HypervisorType)reader.GetInt32(ordinal);
            }

            ordinal = reader.GetOrdinal("operation_mode");
            if (!reader.IsDBNull(ordinal))
            {
                instance.operation_mode = (OperationMode)reader.GetInt32(ordinal);
            }

            ordinal = reader.GetOrdinal("storage_pool_id");
            if (!reader.IsDBNull(ordinal))
            {
                instance.storage_pool_id = reader.GetGuid(ordinal);
            }

            ordinal = reader.GetOrdinal("storage_pool_name");
            if (!reader.IsDBNull(ordinal))
            {
                instance.storage_pool_name = reader.GetString(ordinal);
            }

            ordinal = reader.GetOrdinal("selection_algorithm");
            if (!reader.IsDBNull(ordinal))
            {
                instance.selection_algorithm = (VdsSelectionAlgorithm)reader.GetInt32(ordinal);
            }

            ordinal = reader.GetOrdinal("nice_level");
            if (!reader.IsDBNull(ordinal))
            {
                instance.nice_level = reader.GetInt32(ordinal);
            }

            ordinal = reader.GetOrdinal("hibernation_vol_handle");
            if (!reader.IsDBNull(ordinal))
            {
                instance.hibernation_vol_handle = reader.GetString(ordinal);
            }

            ordinal = reader.GetOrdinal("iso_path");
            if (!reader.IsDBNull(ordinal))
            {
                instance.iso_path = reader.GetString(ordinal);
            }

            ordinal = reader.GetOrdinal("origin");
            if (!reader.IsDBNull(ordinal))
            {
                instance.origin = (OriginType)reader.GetInt32(ordinal);
            }

            ordinal = reader.GetOrdinal("vds_group_compatibility_version");
            if (!reader.IsDBNull(ordinal))
            {
                // The text is parsed with System.Version. "2.2" gives Major 2, Minor 2, with Build
                // and Revision -1. A single part such as "3", or text that is not dotted numbers,
                // throws and aborts the whole row, so no partial VM is returned.
                instance.vds_group_compatibility_version = new System.Version(reader.GetString(ordinal));
            }

            // Returns a fresh VM each call and leaves the reader on the same row.
            return instance;
        }

        #endregion

        #region IInsertFactory Members

        /// <summary>
        /// Binds a subset of VM properties as dbo.InsertVm inputs, in a fixed order. Many columns
        /// that Construct loads, such as status, run_on_vds and the usage percentages, are not
        /// sent. Some parameter names differ from the property: vm_description goes out as
        /// description, vm_mem_size_mb as mem_size_mb, and vm_domain as domain.
        /// </summary>
        public DbCommand ConstructInsertCommand(Database db, VM vM)
        {
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.InsertVm");

            // Value-typed properties are always added. Whatever the VM holds, defaults included,
            // is sent for vds_group_id, vm_guid, mem_size_mb, vmt_guid and the rest below.
            db.AddInParameter(dbCommand, "vds_group_id", System.Data.DbType.Int32, vM.vds_group_id);
            // A null string is handled by leaving the parameter off the command entirely, not by
            // sending DBNull. The same applies to vm_name, domain and time_zone. So the command
            // has 17 parameters when all four are null and 21 when none are; a VM with only
            // vm_name null gets 20.
            if (vM.vm_description != null)
            {
                db.AddInParameter(dbCommand, "description", System.Data.DbType.String, vM.vm_description);
            }
            // vm_guid comes from the caller's VM and is bound as given; no key is generated in
            // this method.
            db.AddInParameter(dbCommand, "vm_guid", System.Data.DbType.Guid, vM.vm_guid);
            db.AddInParameter(dbCommand, "mem_size_mb", System.Data.DbType.Int32, vM.vm_mem_size_mb);
            if (vM.vm_name != null)
            {
                db.AddInParameter(dbCommand, "vm_name", System.Data.DbType.String, vM.vm_name);
            }
            if (vM.vm_domain != null)
            {
                db.AddInParameter(dbCommand, "domain", System.Data.DbType.String, vM.vm_domain);
            }
            db.AddInParameter(dbCommand, "vmt_guid", System.Data.DbType.Guid, vM.vmt_guid);
            if (vM.time_zone != null)
            {
                db.AddInParameter(dbCommand, "time_zone", System.Data.DbType.String, vM.time_zone);
            }
            db.AddInParameter(dbCommand, "fail_back", System.Data.DbType.Boolean, vM.fail_back);
            // These enum properties are cast to int so the value matches the Int32 type declared
            // for the parameter.
            db.AddInParameter(dbCommand, "default_boot_sequence", System.Data.DbType.Int32, (int)vM.default_boot_sequence);
            db.AddInParameter(dbCommand, "default_display_type", System.Data.DbType.Int32, (int)vM.default_display_type);
            db.AddInParameter(dbCommand, "priority", System.Data.DbType.Int32, vM.priority);
            db.AddInParameter(dbCommand, "vm_type", System.Data.DbType.Int32, (int)vM.vm_type);
            db.AddInParameter(dbCommand, "hypervisor_type", System.Data.DbType.Int32, (int)vM.hypervisor_type);
            db.AddInParameter(dbCommand, "operation_mode", System.Data.DbType.Int32, (int)vM.operation_mode);
            db.AddInParameter(dbCommand, "nice_level", System.Data.DbType.Int32, vM.nice_level);
            // Unlike the four optional strings above, a null hibernation_vol_handle or iso_path is
            // still sent, as DBNull.Value. The (object) cast gives ?? a common type for a string
            // and DBNull.
            db.AddInParameter(dbCommand, "hibernation_vol_handle", System.Data.DbType.String, vM.hibernation_vol_handle ?? (object)DBNull.Value);
            db.AddInParameter(dbCommand, "iso_path", System.Data.DbType.String, vM.iso_path ?? (object)DBNull.Value);
            db.AddInParameter(dbCommand, "origin", System.Data.DbType.Int32, vM.origin);
            // The socket values are sent as given, with no product or limit check. The caller must
            // supply consistent numbers.
            db.AddInParameter(dbCommand, "num_of_sockets", System.Data.DbType.Int32, vM.num_of_sockets);
            db.AddInParameter(dbCommand, "cpu_per_socket", System.Data.DbType.Int32, vM.cpu_per_socket);
            return dbCommand;
        }

        public void SetNewID(Database db, DbCommand command, VM vM)
        {
        }

        #endregion

        #region IDeleteFactory Members

        /// <summary>
        /// Binds only the Guid, under the name vm_guid. The command is built, not run, so nothing
        /// here reports whether a row matched.
        /// </summary>
        public DbCommand ConstructDeleteCommand(Database db, Guid vm_guid)
        {
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.DeleteVm");

            db.AddInParameter(dbCommand, "vm_guid", System.Data.DbType.Guid, vm_guid);

            return dbCommand;
        }
        #endregion


        #region IDbToBusinessEntityNameMapper Members
        /// <summary>
        /// Maps a parameter name to the identically spelled property name by exact, case-sensitive
        /// comparison against the listed cases. Adding a parameter to a command does not add it
        /// here; each name that callers map needs its own case.
        /// </summary>
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "mac_addr":
                    return "mac_addr";
                case "mem_size_mb":
                    return "mem_size_mb";
                case "migrating_to_vds":
                    return "migrating_to_vds";
                case "run_on_vds":
                    return "run_on_vds";
                case "status":
                    return "status";
                case "vm_guid":
                    return "vm_guid";
                case "vm_host":
                    return "vm_host";
                case "vm_load_avg":
                    return "vm_load_avg";
                case "vm_name":
                    return "vm_name";
                case "vmt_guid":
                    return "vmt_guid";
                case "description":
                    return "description";
                case "vm_os":
                    return "vm_os";
                case "vm_creation_date":
                    return "vm_creation_date";
                case "vm_pool_name":
                    return "vm_pool_name";
                case "vm_pool_id":
                    return "vm_pool_id";
                case "time_zone":
                    return "time_zone";
                case "fail_back":
                    return "fail_back";
                case "default_boot_sequence":
                    return "default_boot_sequence";
                case "default_display_type":
                    return "default_display_type";
                case "priority":
                    return "priority";
                case "vm_type":
                    return "vm_type";
                case "hypervisor_type":
                    return "hypervisor_type";
                case "operation_mode":
                    return "operation_mode";
                case "storage_pool_id":
                    return "storage_pool_id";
                case "storage_pool_name":
                    return "storage_pool_name";
                case "nice_level":
                    return "nice_level";
                case "hibernation_vol_handle":
                    return "hibernation_vol_handle";
                case "iso_path":
                    return "iso_path";
                case "origin":
                    return "origin";
                case "num_of_sockets":
                    return "num_of_sockets";
                case "cpu_per_socket":
                    return "cpu_per_socket";
                default:
                    // Unlisted names and null end here. The second ArgumentException argument is
                    // the ParamName, so the rejected string appears there, apart from the resource
                    // message.
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }
        #endregion
    }
}
