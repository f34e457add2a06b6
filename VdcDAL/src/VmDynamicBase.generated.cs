/*
 * Maps the VmDynamic entity to and from stored procedures through one shared factory class.
 * Construct reads a result row into a new VmDynamic, ConstructChangeCommand fills the parameters
 * that both InsertVmDynamic and UpdateVmDynamic receive, ConstructDeleteCommand sends only the
 * key, and MapDbParameterToBusinessEntityProperty turns a parameter name named in a database
 * validation error back into a property name. The small subclasses at the end add no members, so
 * every selection, insert, update and delete use runs the same code and differs only by type name.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Globalization;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    //----------------------- VmDynamicRepositoryBase ----------------------------------

    // BaseFactory for VmDynamic
    internal class VmDynamicBaseFactory : IDomainObjectFactory<VmDynamic>, IInsertFactory<VmDynamic>, IUpdateFactory<VmDynamic>, IDeleteFactory<Guid>, IDbToBusinessEntityNameMapper
    {
        /// <summary>
        /// Shared row reader for all VmDynamic selections. It needs every listed column to be
        /// present in each query it reads, or GetOrdinal throws.
        /// </summary>
        public VmDynamic Construct(IDataReader reader)
        {
            // The entity is created before any column is read, so each column that comes back NULL
            // keeps whatever value the VmDynamic constructor gave that property.
            VmDynamic vmDynamic_var = new VmDynamic();
            // Columns are found by name rather than position, so a query may return them in any
            // order and may carry extra columns, as long as every name read below is present.
            int ordinal0 = reader.GetOrdinal("app_list");
            if (!reader.IsDBNull(ordinal0))
            {
                // GetString does not convert, so app_list must come back as a character column;
                // any other SQL type throws InvalidCastException when the row is read.
                vmDynamic_var.app_list = reader.GetString(ordinal0);
            }
            int ordinal1 = reader.GetOrdinal("guest_cur_user_id");
            if (!reader.IsDBNull(ordinal1))
            {
                // The inner NULL test repeats the outer one and never changes the outcome.
                if (!reader.IsDBNull(ordinal1))
                {
                    // GetGuid needs a uniqueidentifier column; a user id stored as text would
                    // throw here instead of being parsed.
                    vmDynamic_var.guest_cur_user_id = reader.GetGuid(ordinal1);
                }
            }
            int ordinal2 = reader.GetOrdinal("guest_cur_user_name");
            if (!reader.IsDBNull(ordinal2))
            {
                vmDynamic_var.guest_cur_user_name = reader.GetString(ordinal2);
            }
            int ordinal3 = reader.GetOrdinal("guest_os");
            if (!reader.IsDBNull(ordinal3))
            {
                vmDynamic_var.guest_os = reader.GetString(ordinal3);
            }
            int ordinal4 = reader.GetOrdinal("guest_last_login_time");
            if (!reader.IsDBNull(ordinal4))
            {
                if (!reader.IsDBNull(ordinal4))
                {
                    vmDynamic_var.guest_last_login_time = reader.GetDateTime(ordinal4);
                }
            }
            int ordinal5 = reader.GetOrdinal("guest_last_logout_time");
            if (!reader.IsDBNull(ordinal5))
            {
                if (!reader.IsDBNull(ordinal5))
                {
                    vmDynamic_var.guest_last_logout_time = reader.GetDateTime(ordinal5);
                }
            }
            int ordinal6 = reader.GetOrdinal("migrating_to_vds");
            if (!reader.IsDBNull(ordinal6))
            {
                if (!reader.IsDBNull(ordinal6))
                {
                    // GetInt32 only reads a 32-bit int column, so a bigint or smallint column for
                    // migrating_to_vds throws InvalidCastException rather than widening or
                    // narrowing.
                    vmDynamic_var.migrating_to_vds = reader.GetInt32(ordinal6);
                }
            }
            int ordinal7 = reader.GetOrdinal("run_on_vds");
            if (!reader.IsDBNull(ordinal7))
            {
                if (!reader.IsDBNull(ordinal7))
                {
                    vmDynamic_var.run_on_vds = reader.GetInt32(ordinal7);
                }
            }
            int ordinal8 = reader.GetOrdinal("status");
            if (!reader.IsDBNull(ordinal8))
            {
                // Status, session, display type and boot sequence are cast from raw integers
                // without any range check.
                vmDynamic_var.status = (VMStatus) reader.GetInt32(ordinal8);
            }
            int ordinal9 = reader.GetOrdinal("vm_guid");
            if (!reader.IsDBNull(ordinal9))
            {
                // vm_guid is the key used by the update and delete procedures, so a row read with
                // a NULL key yields an entity that would later be sent with the constructor's
                // default key.
                vmDynamic_var.vm_guid = reader.GetGuid(ordinal9);
            }
            int ordinal10 = reader.GetOrdinal("vm_host");
            if (!reader.IsDBNull(ordinal10))
            {
                vmDynamic_var.vm_host = reader.GetString(ordinal10);
            }
            int ordinal11 = reader.GetOrdinal("vm_ip");
            if (!reader.IsDBNull(ordinal11))
            {
                vmDynamic_var.vm_ip = reader.GetString(ordinal11);
            }
            int ordinal12 = reader.GetOrdinal("vm_last_boot_time");
            if (!reader.IsDBNull(ordinal12))
            {
                if (!reader.IsDBNull(ordinal12))
                {
                    vmDynamic_var.vm_last_boot_time = reader.GetDateTime(ordinal12);
                }
            }
            int ordinal13 = reader.GetOrdinal("vm_last_up_time");
            if (!reader.IsDBNull(ordinal13))
            {
                if (!reader.IsDBNull(ordinal13))
                {
                    vmDynamic_var.vm_last_up_time = reader.GetDateTime(ordinal13);
                }
            }
            int ordinal14 = reader.GetOrdinal("vm_pid");
            if (!reader.IsDBNull(ordinal14))
            {
                if (!reader.IsDBNull(ordinal14))
                {
                    vmDynamic_var.vm_pid = reader.GetInt32(ordinal14);
                }
            }
            int ordinal15 = reader.GetOrdinal("display");
            if (!reader.IsDBNull(ordinal15))
            {
                if (!reader.IsDBNull(ordinal15))
                {
                    vmDynamic_var.display = reader.GetInt32(ordinal15);
                }
            }
            int ordinal16 = reader.GetOrdinal("acpi_enable");
            if (!reader.IsDBNull(ordinal16))
            {
                // A NULL flag keeps the constructor default, so NULL in the database cannot be
                // told apart from that default after loading.
                vmDynamic_var.acpi_enable = reader.GetBoolean(ordinal16);
            }
            int ordinal17 = reader.GetOrdinal("session");
            if (!reader.IsDBNull(ordinal17))
            {
                // As with status, the stored number becomes the enum value as is; a stored 7 loads
                // as SessionState 7 whether or not a member with that value exists.
                vmDynamic_var.session = (SessionState) reader.GetInt32(ordinal17);
            }
            int ordinal18 = reader.GetOrdinal("display_ip");
            if (!reader.IsDBNull(ordinal18))
            {
                vmDynamic_var.display_ip = reader.GetString(ordinal18);
            }
            int ordinal19 = reader.GetOrdinal("display_type");
            if (!reader.IsDBNull(ordinal19))
            {
                vmDynamic_var.display_type = (DisplayType) reader.GetInt32(ordinal19);
            }
            int ordinal20 = reader.GetOrdinal("kvm_enable");
            if (!reader.IsDBNull(ordinal20))
            {
                vmDynamic_var.kvm_enable = reader.GetBoolean(ordinal20);
            }
            int ordinal21 = reader.GetOrdinal("boot_sequence");
            if (!reader.IsDBNull(ordinal21))
            {
                vmDynamic_var.boot_sequence = (BootSequence) reader.GetInt32(ordinal21);
            }
            int ordinal22 = reader.GetOrdinal("display_secure_port");
            if (!reader.IsDBNull(ordinal22))
            {
                vmDynamic_var.display_secure_port = reader.GetInt32(ordinal22);
            }
            int ordinal23 = reader.GetOrdinal("utc_diff");
            if (!reader.IsDBNull(ordinal23))
            {
                vmDynamic_var.utc_diff = reader.GetInt32(ordinal23);
            }
            int ordinal24 = reader.GetOrdinal("last_vds_run_on");
            if (!reader.IsDBNull(ordinal24))
            {
                vmDynamic_var.last_vds_run_on = reader.GetInt32(ordinal24);
            }
            int ordinal25 = reader.GetOrdinal("client_ip");
            if (!reader.IsDBNull(ordinal25))
            {
                vmDynamic_var.client_ip = reader.GetString(ordinal25);
            }
            int ordinal26 = reader.GetOrdinal("guest_requested_memory");
            if (!reader.IsDBNull(ordinal26))
            {
                vmDynamic_var.guest_requested_memory = reader.GetInt32(ordinal26);
            }
            int ordinal27 = reader.GetOrdinal("hibernation_vol_handle");
            if (!reader.IsDBNull(ordinal27))
            {
                // hibernation_vol_handle is the last of the 28 columns read, and Construct reads
                // no other columns, so extra columns in a query are simply ignored.
                vmDynamic_var.hibernation_vol_handle = reader.GetString(ordinal27);
            }
            // Only the current reader row is read; moving between rows belongs to the caller.
            return vmDynamic_var;
        }

        // Change Command Construction for stored procedure
        public DbCommand ConstructChangeCommand(Database db, DbCommand command, VmDynamic vmDynamic)
        {
            // Status is always sent as its integer value.
            db.AddInParameter(command, "status", DbType.Int32, (int)vmDynamic.status);
            // When a field is null no parameter is added at all, so each stored procedure has to
            // declare a default for that parameter, or SQL Server reports it as expected but not
            // supplied.
            if (vmDynamic.app_list != null)
            {
                db.AddInParameter(command, "app_list", DbType.String, vmDynamic.app_list);
            }
            if (vmDynamic.display != null)
            {
                // The value is passed as it is, and the declared DbType.Int32 tells the provider
                // how to send it.
                db.AddInParameter(command, "display", DbType.Int32, vmDynamic.display);
            }
            if (vmDynamic.guest_cur_user_id != null)
            {
                // A user id is sent only when set; leaving it null means the procedure's own
                // default is used, not that a NULL is written, unless the procedure's default is
                // NULL.
                db.AddInParameter(command, "guest_cur_user_id", DbType.Guid, vmDynamic.guest_cur_user_id);
            }
            if (vmDynamic.guest_cur_user_name != null)
            {
                db.AddInParameter(command, "guest_cur_user_name", DbType.String, vmDynamic.guest_cur_user_name);
            }
            if (vmDynamic.guest_last_login_time != null)
            {
                db.AddInParameter(command, "guest_last_login_time", DbType.DateTime, vmDynamic.guest_last_login_time);
            }
            if (vmDynamic.guest_last_logout_time != null)
            {
                db.AddInParameter(command, "guest_last_logout_time", DbType.DateTime, vmDynamic.guest_last_logout_time);
            }
            if (vmDynamic.guest_os != null)
            {
                db.AddInParameter(command, "guest_os", DbType.String, vmDynamic.guest_os);
            }
            // Parameters of a stored procedure command are bound by name, so the order they are
            // added in here does not have to match the order the procedure declares them.
            if (vmDynamic.migrating_to_vds != null)
            {
                db.AddInParameter(command, "migrating_to_vds", DbType.Int32, vmDynamic.migrating_to_vds);
            }
            if (vmDynamic.run_on_vds != null)
            {
                db.AddInParameter(command, "run_on_vds", DbType.Int32, vmDynamic.run_on_vds);
            }
            // The key is always sent because both insert and update find the row by it.
            db.AddInParameter(command, "vm_guid", DbType.Guid, vmDynamic.vm_guid);
            // vm_host, vm_ip and the other optional strings follow the same rule: a null string
            // adds no parameter, while an empty string is sent as an empty value.
            if (vmDynamic.vm_host != null)
            {
                db.AddInParameter(command, "vm_host", DbType.String, vmDynamic.vm_host);
            }
            if (vmDynamic.vm_ip != null)
            {
                db.AddInParameter(command, "vm_ip", DbType.String, vmDynamic.vm_ip);
            }
            if (vmDynamic.vm_last_boot_time != null)
            {
                db.AddInParameter(command, "vm_last_boot_time", DbType.DateTime, vmDynamic.vm_last_boot_time);
            }
            if (vmDynamic.vm_last_up_time != null)
            {
                db.AddInParameter(command, "vm_last_up_time", DbType.DateTime, vmDynamic.vm_last_up_time);
            }
            if (vmDynamic.vm_pid != null)
            {
                db.AddInParameter(command, "vm_pid", DbType.Int32, vmDynamic.vm_pid);
            }
            if (vmDynamic.acpi_enable != null)
            {
                db.AddInParameter(command, "acpi_enable", DbType.Boolean, vmDynamic.acpi_enable);
            }
            // These enum values go in without a cast and rely on the provider turning them into
            // Int32.
            db.AddInParameter(command, "session", DbType.Int32, vmDynamic.session);
            if (vmDynamic.display_ip != null)
            {
                db.AddInParameter(command, "display_ip", DbType.String, vmDynamic.display_ip);
            }
            // display_type, like session and boot_sequence, is always added, so every call sends
            // these even when the entity still holds its constructor values.
            db.AddInParameter(command, "display_type", DbType.Int32, vmDynamic.display_type);
            if (vmDynamic.kvm_enable != null)
            {
                db.AddInParameter(command, "kvm_enable", DbType.Boolean, vmDynamic.kvm_enable);
            }
            db.AddInParameter(command, "boot_sequence", DbType.Int32, vmDynamic.boot_sequence);
            // display_secure_port is always added, so the procedures always receive a port value
            // and never fall back on a procedure default for it.
            db.AddInParameter(command, "display_secure_port", DbType.Int32, vmDynamic.display_secure_port);
            if (vmDynamic.utc_diff != null)
            {
                db.AddInParameter(command, "utc_diff", DbType.Int32, vmDynamic.utc_diff);
            }
            // These four are added without any null check, unlike the earlier optional fields.
            db.AddInParameter(command, "last_vds_run_on", DbType.Int32, vmDynamic.last_vds_run_on);
            db.AddInParameter(command, "client_ip", DbType.String, vmDynamic.client_ip);
            db.AddInParameter(command, "guest_requested_memory", DbType.Int32, vmDynamic.guest_requested_memory);
            db.AddInParameter(command, "hibernation_vol_handle", DbType.String, vmDynamic.hibernation_vol_handle);
            // Parameters are appended to the command passed in and none are removed, so the caller
            // must hand over a freshly created command; building twice on one command would add
            // each name twice.
            return command;
        }

        // Insert Command Construction for stored procedure
        public DbCommand ConstructInsertCommand(Database db, VmDynamic vmDynamic)
        {
            // Insert and update differ only in procedure name, so both procedures must accept the
            // full parameter set that ConstructChangeCommand builds, including the always-sent
            // ones.
            DbCommand command = db.GetStoredProcCommand("dbo.InsertVmDynamic");
            // The command from GetStoredProcCommand is new for each call, which keeps the
            // append-only parameter building in ConstructChangeCommand to one pass per command.
            return ConstructChangeCommand(db, command, vmDynamic);
        }

        // Sets the Id of stored procedure from generated DbCommand
        public void SetNewID(Database db, DbCommand command, VmDynamic vmDynamic)
        {
            // Not implemented
        }

        // Update Command Construction for stored procedure
        public DbCommand ConstructUpdateCommand(Database db, VmDynamic vmDynamic)
        {
            // The update procedure finds the row through the vm_guid parameter; every other sent
            // column is written from the entity as it stands.
            DbCommand command = db.GetStoredProcCommand("dbo.UpdateVmDynamic");
            return ConstructChangeCommand(db, command, vmDynamic);
        }

        // Delete Command Construction for stored procedure
        public DbCommand ConstructDeleteCommand(Database db, Guid vm_guid)
        {
            // Deletion needs only the key, so no other VmDynamic field is read or sent.
            DbCommand command = db.GetStoredProcCommand("dbo.DeleteVmDynamic");
            // The parameter name must match the delete procedure's parameter name, because stored
            // procedure parameters are bound by name.
            db.AddInParameter(command, "vm_guid", DbType.Guid, vm_guid);
            return command;
        }

        /// <summary>
        /// Gives back the same name for each column the change command sends. A procedure that
        /// reports a validation error on a parameter missing from this list causes
        /// ArgumentException.
        /// </summary>
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            // The match is exact and case sensitive; a parameter name in the error message with a
            // leading space or different case falls through to the default branch. For example, an
            // error message "vm_ip:bad address" splits to "vm_ip", which returns "vm_ip", and the
            // text "bad address" becomes the validation message.
            switch (dbParameter)
            {
                case "app_list":
                    return "app_list";
                case "display":
                    return "display";
                case "guest_cur_user_id":
                    return "guest_cur_user_id";
                case "guest_cur_user_name":
                    return "guest_cur_user_name";
                case "guest_last_login_time":
                    return "guest_last_login_time";
                case "guest_last_logout_time":
                    return "guest_last_logout_time";
                case "guest_os":
                    return "guest_os";
                case "migrating_to_vds":
                    return "migrating_to_vds";
                case "run_on_vds":
                    return "run_on_vds";
                case "status":
                    return "status";
                // The key can be named in a validation error too, so it is listed here even though
                // it is always sent.
                case "vm_guid":
                    return "vm_guid";
                case "vm_host":
                    return "vm_host";
                case "vm_ip":
                    return "vm_ip";
                case "vm_last_boot_time":
                    return "vm_last_boot_time";
                case "vm_last_up_time":
                    return "vm_last_up_time";
                case "vm_pid":
                    return "vm_pid";
                case "acpi_enable":
                    return "acpi_enable";
                case "session":
                    return "session";
                case "display_ip":
                    return "display_ip";
                case "display_type":
                    return "display_type";
                case "kvm_enable":
                    return "kvm_enable";
                case "boot_sequence":
                    return "boot_sequence";
                case "display_secure_port":
                    return "display_secure_port";
                case "utc_diff":
                    return "utc_diff";
                case "last_vds_run_on":
                    return "last_vds_run_on";
                case "client_ip":
                    return "client_ip";
                case "guest_requested_memory":
                    return "guest_requested_memory";
                case "hibernation_vol_handle":
                    return "hibernation_vol_handle";
                // The default branch is the only one that throws; every listed name returns itself
                // unchanged.
                default:
                    // The second argument of this ArgumentException is the parameter name, so the
                    // unknown name travels in ParamName, while the message text comes from the
                    // resource string.
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }

    }

    // SelectionFactory for GetAllFromVmDynamicFactory
    internal class GetAllFromVmDynamicFactory : VmDynamicBaseFactory
    {
    }

    // SelectionFactory for GetVmsDynamicRunningOnVdsFactory
    internal class GetVmsDynamicRunningOnVdsFactory : VmDynamicBaseFactory
    {
    }

    // SelectionFactory for GetVmDynamicByVmGuidFactory
    internal class GetVmDynamicByVmGuidFactory : VmDynamicBaseFactory
    {
    }

    // InsertFactory for VmDynamic
    internal class VmDynamicInsertFactory : VmDynamicBaseFactory
    {
    }

    // UpdateFactory for VmDynamic
    internal class VmDynamicUpdateFactory : VmDynamicBaseFactory
    {
    }

    // DeleteFactory for VmDynamic
    internal class VmDynamicDeleteFactory : VmDynamicBaseFactory
    {
    }

}
