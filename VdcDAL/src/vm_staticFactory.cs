/*
 * Maps VM static configuration between the VmStatic entity and the database. Construct reads one
 * result row into a new VmStatic. Insert and update both fill their stored-procedure command
 * through ConstructChangeCommand, so dbo.InsertVmStatic and dbo.UpdateVmStatic receive the same
 * parameter set, while delete sends only vm_guid. The mapper translates procedure parameter names
 * back to property names when repositories report database validation errors. The empty subclasses
 * at the end reuse all of this unchanged, each under a name for one role: select, insert, update
 * or delete.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;

using Microsoft.Practices.EnterpriseLibrary.Data;

using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    //DomainObjectFactory
    internal class VmStaticBaseFactory : IDomainObjectFactory<VmStatic>, IInsertFactory<VmStatic>, IUpdateFactory<VmStatic>, IDeleteFactory<Guid>, IDbToBusinessEntityNameMapper
    {
        #region IDomainObjectFactory<VmStatic> Members

        /// <summary>
        /// Columns are found by name with GetOrdinal, so their order in the result does not matter.
        /// A missing column makes GetOrdinal throw IndexOutOfRangeException.
        /// </summary>
        public VmStatic Construct(IDataReader reader)
        {
            // Each field is set only when its column is not DBNull, so a NULL column leaves
            // whatever value the new VmStatic starts with.
            VmStatic vmStatic = new VmStatic();

            // Every select subclass shares this method, so each of their procedures must return
            // every column read here.
            int descriptionIndex = reader.GetOrdinal("description");
            if (!reader.IsDBNull(descriptionIndex)) { vmStatic.description = (reader.GetString(descriptionIndex)); }

            int mem_size_mbIndex = reader.GetOrdinal("mem_size_mb");
            if (!reader.IsDBNull(mem_size_mbIndex)) { vmStatic.mem_size_mb = (reader.GetInt32(mem_size_mbIndex)); }

            int osIndex = reader.GetOrdinal("os");
            // The cast to VmBase makes the assignment target the os member as declared on VmBase,
            // and the stored integer becomes a VmOsType.
            if (!reader.IsDBNull(osIndex)) { ((VmBase)vmStatic).os = (VmOsType)reader.GetInt32(osIndex); }

            int domainIndex = reader.GetOrdinal("domain");
            if (!reader.IsDBNull(domainIndex)) { vmStatic.domain = (reader.GetString(domainIndex)); }

            int creation_dateIndex = reader.GetOrdinal("creation_date");
            if (!reader.IsDBNull(creation_dateIndex)) { vmStatic.creation_date = (reader.GetDateTime(creation_dateIndex));}

            int vds_group_idIndex = reader.GetOrdinal("vds_group_id");
            if (!reader.IsDBNull(vds_group_idIndex)) { vmStatic.vds_group_id = (reader.GetInt32(vds_group_idIndex)); }

            int vm_guidIndex = reader.GetOrdinal("vm_guid");
            if (!reader.IsDBNull(vm_guidIndex)) { vmStatic.vm_guid = (reader.GetGuid(vm_guidIndex)); }

            int vm_nameIndex = reader.GetOrdinal("vm_name");
            if (!reader.IsDBNull(vm_nameIndex)) { vmStatic.vm_name = (reader.GetString(vm_nameIndex)); }

            int vmt_guidIndex = reader.GetOrdinal("vmt_guid");
            if (!reader.IsDBNull(vmt_guidIndex)) { vmStatic.vmt_guid = (reader.GetGuid(vmt_guidIndex)); }

            // num_of_monitors, num_of_sockets and cpu_per_socket are copied as read with no range
            // check, so a stored 0 or a negative count passes through.
            int num_of_monitorsIndex = reader.GetOrdinal("num_of_monitors");
            if (!reader.IsDBNull(num_of_monitorsIndex)) { vmStatic.num_of_monitors = (reader.GetInt32(num_of_monitorsIndex)); }

            int is_initializedIndex = reader.GetOrdinal("is_initialized");
            if (!reader.IsDBNull(is_initializedIndex)) { vmStatic.is_initialized = (reader.GetBoolean(is_initializedIndex)); }

            int is_auto_suspendIndex = reader.GetOrdinal("is_auto_suspend");
            if (!reader.IsDBNull(is_auto_suspendIndex)) { vmStatic.is_auto_suspend = (reader.GetBoolean(is_auto_suspendIndex)); }

            int num_of_socketsIndex = reader.GetOrdinal("num_of_sockets");
            if (!reader.IsDBNull(num_of_socketsIndex)) { vmStatic.num_of_sockets = (reader.GetInt32(num_of_socketsIndex)); }

            int cpu_per_socketIndex = reader.GetOrdinal("cpu_per_socket");
            if (!reader.IsDBNull(cpu_per_socketIndex)) { vmStatic.cpu_per_socket = (reader.GetInt32(cpu_per_socketIndex)); }

            // Enum columns such as usb_policy, default_boot_sequence, vm_type and origin are cast
            // straight from the integer. C# does not check the value, so a stored 7 becomes
            // (UsbPolicy)7 even if UsbPolicy has no member 7.
            int usb_policyIndex = reader.GetOrdinal("usb_policy");
            if (!reader.IsDBNull(usb_policyIndex)) { vmStatic.usb_policy = (UsbPolicy)reader.GetInt32(usb_policyIndex); }

            int time_zoneIndex = reader.GetOrdinal("time_zone");
            if (!reader.IsDBNull(time_zoneIndex)) { vmStatic.time_zone = (reader.GetString(time_zoneIndex)); }

            int auto_startupIndex = reader.GetOrdinal("auto_startup");
            if (!reader.IsDBNull(auto_startupIndex)) { vmStatic.auto_startup = (reader.GetBoolean(auto_startupIndex)); }

            int is_statelessIndex = reader.GetOrdinal("is_stateless");
            if (!reader.IsDBNull(is_statelessIndex)) { vmStatic.is_stateless = (reader.GetBoolean(is_statelessIndex)); }

            int dedicated_vm_for_vdsIndex = reader.GetOrdinal("dedicated_vm_for_vds");
            if (!reader.IsDBNull(dedicated_vm_for_vdsIndex)) { vmStatic.dedicated_vm_for_vds = (reader.GetInt32(dedicated_vm_for_vdsIndex)); }

            int fail_backIndex = reader.GetOrdinal("fail_back");
            if (!reader.IsDBNull(fail_backIndex)) { vmStatic.fail_back = (reader.GetBoolean(fail_backIndex)); }

            int default_boot_sequenceIndex = reader.GetOrdinal("default_boot_sequence");
            if (!reader.IsDBNull(default_boot_sequenceIndex)) { vmStatic.default_boot_sequence = (BootSequence)reader.GetInt32(default_boot_sequenceIndex); }

            int default_display_typeIndex = reader.GetOrdinal("default_display_type");
            if (!reader.IsDBNull(default_display_typeIndex)) { vmStatic.default_display_type = (DisplayType)reader.GetInt32(default_display_typeIndex); }

            int priorityIndex = reader.GetOrdinal("priority");
            if (!reader.IsDBNull(priorityIndex)) { vmStatic.priority = (reader.GetInt32(priorityIndex)); }

            int vm_typeIndex = reader.GetOrdinal("vm_type");
            if (!reader.IsDBNull(vm_typeIndex)) { vmStatic.vm_type = (VmType)reader.GetInt32(vm_typeIndex); }

            int hypervisor_typeIndex = reader.GetOrdinal("hypervisor_type");
            if (!reader.IsDBNull(hypervisor_typeIndex)) { vmStatic.hypervisor_type = (HypervisorType)reader.GetInt32(hypervisor_typeIndex); }

            int operation_modeIndex = reader.GetOrdinal("operation_mode");
            if (!reader.IsDBNull(operation_modeIndex)) { vmStatic.operation_mode = (OperationMode)reader.GetInt32(operation_modeIndex); }

            // nice_level and priority are plain integers, copied without any range check.
            int nice_levelIndex = reader.GetOrdinal("nice_level");
            if (!reader.IsDBNull(nice_levelIndex)) { vmStatic.nice_level = (reader.GetInt32(nice_levelIndex)); }

            int iso_pathIndex = reader.GetOrdinal("iso_path");
            if (!reader.IsDBNull(iso_pathIndex)) { vmStatic.iso_path = (reader.GetString(iso_pathIndex)); }

            int originIndex = reader.GetOrdinal("origin");
            if (!reader.IsDBNull(originIndex)) { vmStatic.origin = (OriginType)reader.GetInt32(originIndex); }

            // The reader is neither advanced nor closed here, so the caller drives Read and
            // disposal.
            return vmStatic;
        }

        #endregion

        #region IInsertFactory<VmStatic> Members

        /// <summary>
        /// Shared by ConstructInsertCommand and ConstructUpdateCommand. It adds every property
        /// parameter to a command that already names its stored procedure.
        /// </summary>
        public DbCommand ConstructChangeCommand(Database db, DbCommand command, VmStatic vmStatic)
        {
            // description, vm_name, domain and time_zone are added only when not null. A null one
            // leaves the parameter out, so the procedure's own default, if any, applies.
            if (vmStatic.description != null)
            {
            db.AddInParameter(command, "description", DbType.String, vmStatic.description);
            }
            db.AddInParameter(command, "mem_size_mb", DbType.Int32, vmStatic.mem_size_mb);
            // os is read through the VmBase view, matching how Construct assigns it.
            db.AddInParameter(command, "os", DbType.Int32, ((VmBase)vmStatic).os);
            db.AddInParameter(command, "vds_group_id", DbType.Int32, vmStatic.vds_group_id);
            // vm_guid is always added, so both insert and update receive the key.
            db.AddInParameter(command, "vm_guid", DbType.Guid, vmStatic.vm_guid);
            if (vmStatic.vm_name != null)
            {
            db.AddInParameter(command, "vm_name", DbType.String, vmStatic.vm_name);
            }
            db.AddInParameter(command, "vmt_guid", DbType.Guid, vmStatic.vmt_guid);
            if (vmStatic.domain != null)
            {
            db.AddInParameter(command, "domain", DbType.String, vmStatic.domain);
            }
            db.AddInParameter(command, "creation_date", DbType.DateTime, vmStatic.creation_date);
            db.AddInParameter(command, "num_of_monitors", DbType.Int32, vmStatic.num_of_monitors);
            // Booleans are always sent with their current value; false is sent, not omitted.
            db.AddInParameter(command, "is_initialized", DbType.Boolean, vmStatic.is_initialized);
            db.AddInParameter(command, "is_auto_suspend", DbType.Boolean, vmStatic.is_auto_suspend);
            db.AddInParameter(command, "num_of_sockets", DbType.Int32, vmStatic.num_of_sockets);
            db.AddInParameter(command, "cpu_per_socket", DbType.Int32, vmStatic.cpu_per_socket);
            db.AddInParameter(command, "usb_policy", DbType.Int32, vmStatic.usb_policy);
            db.AddInParameter(command, "auto_startup", DbType.Boolean, vmStatic.auto_startup);
            db.AddInParameter(command, "is_stateless", DbType.Boolean, vmStatic.is_stateless);
            db.AddInParameter(command, "dedicated_vm_for_vds", DbType.Int32, vmStatic.dedicated_vm_for_vds);
            if (vmStatic.time_zone != null)
            {
            db.AddInParameter(command, "time_zone", DbType.String, vmStatic.time_zone);
            }
            db.AddInParameter(command, "fail_back", DbType.Boolean, vmStatic.fail_back);
            // These enums are cast to int so the Int32 parameter carries the underlying number,
            // the same number Construct casts back.
            db.AddInParameter(command, "default_boot_sequence", DbType.Int32, (int)vmStatic.default_boot_sequence);
            db.AddInParameter(command, "default_display_type", DbType.Int32, (int)vmStatic.default_display_type);
            db.AddInParameter(command, "priority", DbType.Int32, vmStatic.priority);
            db.AddInParameter(command, "vm_type", DbType.Int32, (int)vmStatic.vm_type);
            db.AddInParameter(command, "hypervisor_type", DbType.Int32, (int)vmStatic.hypervisor_type);
            db.AddInParameter(command, "operation_mode", DbType.Int32, (int)vmStatic.operation_mode);
            db.AddInParameter(command, "nice_level", DbType.Int32, vmStatic.nice_level);
            db.AddInParameter(command, "iso_path", DbType.String, vmStatic.iso_path);
            db.AddInParameter(command, "origin", DbType.Int32, vmStatic.origin);
            // Returns the same command object it was given, now carrying the parameters.
            return command;
        }

        /// <summary>
        /// Creates the dbo.InsertVmStatic command and lets ConstructChangeCommand fill it; the
        /// procedure name is the only difference from the update path.
        /// </summary>
        public DbCommand ConstructInsertCommand(Database db, VmStatic vmStatic)
        {
            //Set parameters
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.InsertVmStatic");

            // The command returned is the one created above, filled in place.
            return ConstructChangeCommand(db,dbCommand, vmStatic);
        }

        /// <summary>
        /// Empty: vm_guid is supplied by the caller, so nothing is read back after the insert.
        /// </summary>
        public void SetNewID(Database db, DbCommand command, VmStatic vmStatic)
        {
        }

        #endregion

        #region IUpdateFactory<VmStatic> Members

        /// <summary>
        /// Sends the same parameter set as insert to dbo.UpdateVmStatic, so a property added to
        /// ConstructChangeCommand reaches both procedures.
        /// </summary>
        public DbCommand ConstructUpdateCommand(Database db, VmStatic vmStatic)
        {
            //Set parameters
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.UpdateVmStatic");

            // Returns the filled command; running it is left to the caller.
            return ConstructChangeCommand(db, dbCommand, vmStatic);
        }

        #endregion

        #region IDeleteFactory<Guid> Members

        /// <summary>
        /// Deletion carries only vm_guid rather than the full parameter set.
        /// </summary>
        public DbCommand ConstructDeleteCommand(Database db, Guid vm_guid)
        {
            //Set parameters
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.DeleteVmStatic");
            // vm_guid is passed as DbType.Guid, the same type the change command uses for it.
            db.AddInParameter(dbCommand, "vm_guid", DbType.Guid, vm_guid);
            return dbCommand;
        }

        #endregion

        #region IDbToBusinessEntityNameMapper Members

        /// <summary>
        /// Each listed name maps to the property with the same name, for example "priority" to
        /// "priority". A name that is not listed throws ArgumentException with the name as
        /// ParamName.
        /// </summary>
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "description":
                    return "description";
                case "mem_size_mb":
                    return "mem_size_mb";
                case "os":
                    return "os";
                case "vds_group_id":
                    return "vds_group_id";
                case "vm_guid":
                    return "vm_guid";
                case "vm_name":
                    return "vm_name";
                case "vmt_guid":
                    return "vmt_guid";
                case "domain":
                    return "domain";
                case "creation_date":
                    return "creation_date";
                case "num_of_monitors":
                    return "num_of_monitors";
                case "is_initialized":
                    return "is_initialized";
                case "is_auto_suspend":
                    return "is_auto_suspend";
                case "num_of_sockets":
                    return "num_of_sockets";
                case "cpu_per_socket":
                    return "cpu_per_socket";
                case "usb_policy":
                    return "usb_policy";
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
                case "nice_level":
                    return "nice_level";
                case "iso_path":
                    return "iso_path";
                case "origin":
                    return "origin";
                // Names are matched exactly, so a case difference such as "Priority" also ends up
                // here.
                default:
                    throw new ArgumentException(String.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }

        #endregion
    }

    //SelectFactory
    internal class GetAllFromVmStaticFactory : VmStaticBaseFactory
    {
    }

    //SelectFactory
    internal class GetVmStaticByVmGuidFactory : VmStaticBaseFactory
    {
    }

    //SelectFactory
    internal class GetVmStaticByNameFactory : VmStaticBaseFactory
    {
    }

    //SelectFactory
    internal class GetVmStaticByVdsGroupFactory : VmStaticBaseFactory
    {
    }

    //SelectFactory
    internal class GetVmStaticWithFailbackByVdsIdFactory : VmStaticBaseFactory
    {
    }

    //InsertFactory
    internal class VmStaticInsertFactory : VmStaticBaseFactory
    {
    }

    //UpdateFactory
    internal class VmStaticUpdateFactory : VmStaticBaseFactory
    {
    }

    //DeleteFactory
    internal class VmStaticDeleteFactory : VmStaticBaseFactory
    {
    }
}
