/*
 * Maps VM template rows to VmTemplate objects and builds the stored-procedure commands that
 * insert, update and delete them. VmTemplatesBaseFactory does all of the work. Construct reads one
 * reader row into a new object. ConstructInsertCommand and ConstructUpdateCommand each pick a
 * procedure and then share ConstructChangeCommand to bind the template's fields as parameters,
 * while ConstructDeleteCommand binds only the key. MapDbParameterToBusinessEntityProperty turns a
 * parameter name into its property name. The factory holds no state, and the derived classes add
 * no members, so each one is the same factory under its own name.
 */
using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using VdcDAL.DbBroker.Generic;
using System.Globalization;

namespace VdcDAL
{
    /// <summary>
    /// Provides support for converting an <see cref="IDataReader" />
    /// row instance to an <see cref="VmTemplate" />
    /// business entity object.
    /// </summary>
    internal class VmTemplatesBaseFactory : IDomainObjectFactory<VmTemplate>, IUpdateFactory<VmTemplate>, IInsertFactory<VmTemplate>, IDeleteFactory<System.Guid>, IDbToBusinessEntityNameMapper
    {
        #region IDomainObjectFactory Members
        /// <summary>
        /// Builds a fresh VmTemplate from the reader's current row only. It never calls Read, so
        /// the caller must already have positioned the reader on a row.
        /// </summary>
        public VmTemplate Construct(IDataReader reader)
        {
            // Any property whose column is null keeps whatever value the new VmTemplate was
            // constructed with.
            VmTemplate VmTemplate = new VmTemplate();

            // Every column is found by name, so the order of columns in the result set does not
            // matter. A missing column makes GetOrdinal throw before any later field is read.
            Int32 ordinalChild_count = reader.GetOrdinal("child_count");
            if (!reader.IsDBNull(ordinalChild_count))
            {
                // The typed getters expect the column's stored type, and this code performs no
                // conversion of its own, so child_count must come back as a 32-bit integer.
                VmTemplate.child_count = reader.GetInt32(ordinalChild_count);
            }

            Int32 ordinalCreation_date = reader.GetOrdinal("creation_date");
            if (!reader.IsDBNull(ordinalCreation_date))
            {
                // creation_date is taken as a DateTime exactly as the reader returns it, with no
                // time-zone adjustment here.
                VmTemplate.creation_date = reader.GetDateTime(ordinalCreation_date);
            }

            Int32 ordinalDescription = reader.GetOrdinal("description");
            if (!reader.IsDBNull(ordinalDescription))
            {
                VmTemplate.description = reader.GetString(ordinalDescription);
            }

            Int32 ordinalMem_size_mb = reader.GetOrdinal("mem_size_mb");
            if (!reader.IsDBNull(ordinalMem_size_mb))
            {
                VmTemplate.mem_size_mb = reader.GetInt32(ordinalMem_size_mb);
            }

            Int32 ordinalName = reader.GetOrdinal("name");
            if (!reader.IsDBNull(ordinalName))
            {
                VmTemplate.name = reader.GetString(ordinalName);
            }

            Int32 ordinalNum_of_sockets = reader.GetOrdinal("num_of_sockets");
            // num_of_sockets and cpu_per_socket are stored as separate columns, and no combined
            // CPU count is derived from them here.
            if (!reader.IsDBNull(ordinalNum_of_sockets))
            {
                VmTemplate.num_of_sockets = reader.GetInt32(ordinalNum_of_sockets);
            }

            Int32 ordinalCpu_per_socket = reader.GetOrdinal("cpu_per_socket");
            if (!reader.IsDBNull(ordinalCpu_per_socket))
            {
                VmTemplate.cpu_per_socket = reader.GetInt32(ordinalCpu_per_socket);
            }

            // The template is viewed as VmBase before os is set, so the assignment targets the os
            // member as VmBase declares it. The integer is cast to VmOsType.
            Int32 ordinalOs = reader.GetOrdinal("os");
            if (!reader.IsDBNull(ordinalOs))
            {
                ((VmBase)VmTemplate).os = (VmOsType)reader.GetInt32(ordinalOs);
            }

            Int32 ordinalDomain = reader.GetOrdinal("domain");
            if (!reader.IsDBNull(ordinalDomain))
            {
                VmTemplate.domain = reader.GetString(ordinalDomain);
            }

            Int32 ordinalVmt_guid = reader.GetOrdinal("vmt_guid");
            if (!reader.IsDBNull(ordinalVmt_guid))
            {
                // vmt_guid is read like any other column, so a null key leaves the property at its
                // constructed value instead of failing.
                VmTemplate.vmt_guid = reader.GetGuid(ordinalVmt_guid);
            }

            Int32 ordinalVds_group_id = reader.GetOrdinal("vds_group_id");
            if (!reader.IsDBNull(ordinalVds_group_id))
            {
                VmTemplate.vds_group_id = reader.GetInt32(ordinalVds_group_id);
            }

            Int32 ordinalNum_of_monitors = reader.GetOrdinal("num_of_monitors");
            if (!reader.IsDBNull(ordinalNum_of_monitors))
            {
                VmTemplate.num_of_monitors = reader.GetInt32(ordinalNum_of_monitors);
            }
            Int32 ordinalStatus = reader.GetOrdinal("status");
            if (!reader.IsDBNull(ordinalStatus))
            {
                // Enum casts are unchecked. An integer with no matching VmTemplateStatus member,
                // such as 99, still becomes a VmTemplateStatus value holding 99.
                VmTemplate.status = (VmTemplateStatus)reader.GetInt32(ordinalStatus);
            }

            Int32 ordinalUsb_policy = reader.GetOrdinal("usb_policy");
            if (!reader.IsDBNull(ordinalUsb_policy))
            {
                VmTemplate.usb_policy = (UsbPolicy)reader.GetInt32(ordinalUsb_policy);
            }
            Int32 ordinalTime_zone = reader.GetOrdinal("time_zone");
            if (!reader.IsDBNull(ordinalTime_zone))
            {
                VmTemplate.time_zone = reader.GetString(ordinalTime_zone);
            }
            Int32 ordinalIs_auto_suspend = reader.GetOrdinal("is_auto_suspend");
            if (!reader.IsDBNull(ordinalIs_auto_suspend))
            {
                // Flag columns are read with GetBoolean, so they must hold a boolean-typed value
                // rather than an integer.
                VmTemplate.is_auto_suspend = reader.GetBoolean(ordinalIs_auto_suspend);
            }

            // vds_group_name, storage_pool_id and storage_pool_name are read here, but
            // ConstructChangeCommand sends none of them, so these three only flow from the
            // database to the object.
            Int32 ordinalVds_group_name = reader.GetOrdinal("vds_group_name");
            if (!reader.IsDBNull(ordinalVds_group_name))
            {
                VmTemplate.vds_group_name = reader.GetString(ordinalVds_group_name);
            }
            Int32 ordinalFail_back = reader.GetOrdinal("fail_back");
            if (!reader.IsDBNull(ordinalFail_back))
            {
                VmTemplate.fail_back = reader.GetBoolean(ordinalFail_back);
            }

            Int32 ordinalDefault_boot_sequence = reader.GetOrdinal("default_boot_sequence");
            if (!reader.IsDBNull(ordinalDefault_boot_sequence))
            {
                VmTemplate.default_boot_sequence = (BootSequence)reader.GetInt32(ordinalDefault_boot_sequence);
            }

            Int32 ordinalDefault_display_type = reader.GetOrdinal("default_display_type");
            if (!reader.IsDBNull(ordinalDefault_display_type))
            {
                VmTemplate.default_display_type = (DisplayType)reader.GetInt32(ordinalDefault_display_type);
            }

            Int32 ordinalpriority = reader.GetOrdinal("priority");
            if (!reader.IsDBNull(ordinalpriority))
            {
                // priority and nice_level are plain integers, with no range check on either the
                // read or the write path.
                VmTemplate.priority = reader.GetInt32(ordinalpriority);
            }

            Int32 ordinalVm_type = reader.GetOrdinal("vm_type");
            if (!reader.IsDBNull(ordinalVm_type))
            {
                VmTemplate.vm_type = (VmType)reader.GetInt32(ordinalVm_type);
            }

            Int32 ordinalHypervisor_type = reader.GetOrdinal("hypervisor_type");
            if (!reader.IsDBNull(ordinalHypervisor_type))
            {
                VmTemplate.hypervisor_type = (HypervisorType)reader.GetInt32(ordinalHypervisor_type);
            }

            Int32 ordinalOperation_mode = reader.GetOrdinal("operation_mode");
            if (!reader.IsDBNull(ordinalOperation_mode))
            {
                VmTemplate.operation_mode = (OperationMode)reader.GetInt32(ordinalOperation_mode);
            }

            Int32 ordinalnice_level = reader.GetOrdinal("nice_level");
            if (!reader.IsDBNull(ordinalnice_level))
            {
                VmTemplate.nice_level = reader.GetInt32(ordinalnice_level);
            }
            Int32 ordinalstorage_pool_id = reader.GetOrdinal("storage_pool_id");
            if (!reader.IsDBNull(ordinalstorage_pool_id))
            {
                VmTemplate.storage_pool_id = reader.GetGuid(ordinalstorage_pool_id);
            }

            Int32 ordinalstorage_pool_name = reader.GetOrdinal("storage_pool_name");
            if (!reader.IsDBNull(ordinalstorage_pool_name))
            {
                VmTemplate.storage_pool_name = reader.GetString(ordinalstorage_pool_name);
            }

            Int32 ordinalauto_startup = reader.GetOrdinal("auto_startup");
            if (!reader.IsDBNull(ordinalauto_startup))
            {
                VmTemplate.auto_startup = reader.GetBoolean(ordinalauto_startup);
            }

            Int32 ordinalis_stateless = reader.GetOrdinal("is_stateless");
            if (!reader.IsDBNull(ordinalis_stateless))
            {
                VmTemplate.is_stateless = reader.GetBoolean(ordinalis_stateless);
            }

            Int32 ordinalIso_path = reader.GetOrdinal("iso_path");
            if (!reader.IsDBNull(ordinalIso_path))
            {
                VmTemplate.iso_path = reader.GetString(ordinalIso_path);
            }
            // The column read here is named origin; the variable's _id suffix does not refer to a
            // separate id column.
            Int32 ordinalOrigin_id = reader.GetOrdinal("origin");
            if (!reader.IsDBNull(ordinalOrigin_id))
            {
                VmTemplate.origin = (OriginType)reader.GetInt32(ordinalOrigin_id);
            }
            
            // The reader is left on the same row; advancing it is up to the caller.
            return VmTemplate;
        }
        #endregion

        /// <summary>
        /// Configures an <see cref="DbCommand" /> to either create or update
        /// an <see cref="VmTemplate" /> instance within a database.
        /// </summary>
        /// <param name="db">Database where the command will be executed.</param>
        /// <param name="command">Command containing the SQL to be executed.</param>
        /// <param name="vmTemplate">The <see cref="VmTemplate" /> containing the update criteria.</param>
        /// <returns>The command that was passed in.</returns>


        #region ISaveFactory Members
        public DbCommand ConstructChangeCommand(Database db, DbCommand command, VmTemplate vmTemplate)
        {
            // This method is shared by insert and update, so both procedures must accept the same
            // parameter set. Value-type fields are always added, even when they hold their default
            // value.
            db.AddInParameter(command, "child_count", DbType.Int32, vmTemplate.child_count);
            db.AddInParameter(command, "creation_date", DbType.DateTime, vmTemplate.creation_date);
            // The strings description, name, domain and time_zone are added only when non-null; a
            // null one is left off the command rather than sent as a database null.
            if (vmTemplate.description != null) db.AddInParameter(command, "description", DbType.String, vmTemplate.description);
            db.AddInParameter(command, "mem_size_mb", DbType.Int32, vmTemplate.mem_size_mb);
            if (vmTemplate.name != null) db.AddInParameter(command, "name", DbType.String, vmTemplate.name);
            db.AddInParameter(command, "num_of_sockets", DbType.Int32, vmTemplate.num_of_sockets);
            db.AddInParameter(command, "cpu_per_socket", DbType.Int32, vmTemplate.cpu_per_socket);
            // os is read through the VmBase view, matching Construct, and is sent as its integer
            // value.
            db.AddInParameter(command, "os", DbType.Int32, (int)((VmBase)vmTemplate).os);
            // vmt_guid is the key. Update receives it like any other field, and insert sends the
            // caller-supplied value, because SetNewID reads nothing back.
            db.AddInParameter(command, "vmt_guid", DbType.Guid, vmTemplate.vmt_guid);
            db.AddInParameter(command, "vds_group_id", DbType.Int32, vmTemplate.vds_group_id);
            if (vmTemplate.domain!=null) db.AddInParameter(command, "domain", DbType.String, vmTemplate.domain);
            db.AddInParameter(command, "num_of_monitors", DbType.Int32, vmTemplate.num_of_monitors);
            // Enum fields are cast to int so the Int32 parameter carries the same number that
            // Construct casts back into the enum.
            db.AddInParameter(command, "status", DbType.Int32, (int)vmTemplate.status);
            db.AddInParameter(command, "usb_policy", DbType.Int32, vmTemplate.usb_policy);
            if (vmTemplate.time_zone!=null) db.AddInParameter(command, "time_zone", DbType.String, vmTemplate.time_zone);
            db.AddInParameter(command, "is_auto_suspend", DbType.Boolean, vmTemplate.is_auto_suspend);
            db.AddInParameter(command, "fail_back", DbType.Boolean, vmTemplate.fail_back);
            db.AddInParameter(command, "default_boot_sequence", DbType.Int32, (int)vmTemplate.default_boot_sequence);
            db.AddInParameter(command, "default_display_type", DbType.Int32, (int)vmTemplate.default_display_type);
            db.AddInParameter(command, "priority", DbType.Int32, vmTemplate.priority);
            db.AddInParameter(command, "vm_type", DbType.Int32, (int)vmTemplate.vm_type);
            db.AddInParameter(command, "hypervisor_type", DbType.Int32, (int)vmTemplate.hypervisor_type);
            db.AddInParameter(command, "operation_mode", DbType.Int32, (int)vmTemplate.operation_mode);
            db.AddInParameter(command, "nice_level", DbType.Int32, vmTemplate.nice_level);
            db.AddInParameter(command, "auto_startup", DbType.Boolean, vmTemplate.auto_startup);
            db.AddInParameter(command, "is_stateless", DbType.Boolean, vmTemplate.is_stateless);
            // Unlike the four strings guarded above, iso_path is added whether or not it is null.
            db.AddInParameter(command, "iso_path", DbType.String, vmTemplate.iso_path);
            db.AddInParameter(command, "origin", DbType.Int32, vmTemplate.origin);
            // Returns the same command instance, now carrying the parameters. Calling this twice
            // on one command would add every parameter a second time.
            return command;
        }

        /// <summary>
        /// Update and insert differ only in the procedure they name; both delegate all parameter
        /// binding to ConstructChangeCommand.
        /// </summary>
        public DbCommand ConstructUpdateCommand(Database db, VmTemplate vmTemplate)
        {
            // The command has no parameters until ConstructChangeCommand adds them.
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.UpdateVmTemplate");
            return ConstructChangeCommand(db, dbCommand, vmTemplate);
        }

        /// <summary>
        /// Uses dbo.InsertVmTemplate; the new row's key is whatever vmTemplate.vmt_guid already
        /// holds.
        /// </summary>
        public DbCommand ConstructInsertCommand(Database db, VmTemplate vmTemplate)
        {
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.InsertVmTemplate");
            return ConstructChangeCommand(db, dbCommand, vmTemplate);
        }


        /// <summary>
        /// Leaves both the command and the template unchanged. ConstructChangeCommand already sends
        /// vmt_guid as an input, and no output value is copied back onto the object.
        /// </summary>
        public void SetNewID(Database db, DbCommand command, VmTemplate vmTemplate)
        {
        }
        #endregion

        #region IDeleteFactory Members
        /// <summary>
        /// Deletes by key alone: only vmt_guid is bound, so no template object is needed.
        /// </summary>
        public DbCommand ConstructDeleteCommand(Database db, System.Guid vmt_guid)
        {
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.DeleteVmTemplates");
            // The parameter is named vmt_guid, the same name the insert and update commands use
            // for the key.
            db.AddInParameter(dbCommand, "vmt_guid", DbType.Guid, vmt_guid);
			return dbCommand;
        }
        #endregion

        #region IDbToBusinessEntityNameMapper Members
        /// <summary>
        /// In the error path shown in action_version_mapRepository, the text before ':' in a SQL
        /// error with number 50000 and state 1 is passed to a mapper like this one. The returned
        /// name then goes into a RepositoryValidationException.
        /// </summary>
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            // Every listed name maps to itself; for example, "priority" returns "priority". Names
            // that are not listed, such as vds_group_id, fall through to the throw.
            switch (dbParameter)
            {
                case "child_count":
                    return "child_count";
                case "creation_date":
                    return "creation_date";
                case "description":
                    return "description";
                case "mem_size_mb":
                    return "mem_size_mb";
                case "name":
                    return "name";
                case "num_of_sockets":
                    return "num_of_sockets";
                case "cpu_per_socket":
                    return "cpu_per_socket";
                case "os":
                    return "os";
                case "vmt_guid":
                    return "vmt_guid";
                case "domain":
                    return "domain";
                case "num_of_monitors":
                    return "num_of_monitors";
                case "status":
                    return "status";
                case "usb_policy":
                    return "usb_policy";
                case "time_zone":
                    return "time_zone";
                case "is_auto_suspend":
                    return "is_auto_suspend";
                case "vds_group_name":
                    return "vds_group_name";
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
                case "storage_pool_id":
                    return "storage_pool_id";
                case "storage_pool_name":
                    return "storage_pool_name";
                case "auto_startup":
                    return "auto_startup";
                case "is_stateless":
                    return "is_stateless";
                case "iso_path":
                    return "iso_path";
                case "origin":
                    return "origin";
            }

            // The exception's ParamName is the unrecognized name, and its message is
            // GenericResources.InvalidParameterName formatted with the current culture.
            throw new ArgumentException(String.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
        }
        #endregion
    }


    /// <summary>
    /// Provides support for converting rows to a list of <b>VmTemplate</b>.
    /// </summary>
    internal class GetAllFromVmTemplatesFactory : VmTemplatesBaseFactory
    {
    }


    /// <summary>
    /// Provides support for converting a row to a <b>VmTemplate</b> selected by its id.
    /// </summary>
    internal class GetVmTemplateByVmtGuidFactory : VmTemplatesBaseFactory
    {
    }

    /// <summary>
    /// Provides support for converting rows to <b>VmTemplate</b> selected by cluster.
    /// </summary>
    internal class GetVmTemplateByVdsGroupIdFactory : VmTemplatesBaseFactory
    {
    }

    /// <summary>
    /// Provides support for converting a row to a <b>VmTemplate</b> selected by image.
    /// </summary>
    internal class GetVmTemplateByImageIdFactory : VmTemplatesBaseFactory
    {
    }

    /// <summary>
    /// Provides support for creating an <see cref="DbCommand" /> that inserts, updates, or deletes
    /// an <see cref="VmTemplate" /> instance.
    /// </summary>
    internal class VmTemplateUpdateFactory : VmTemplatesBaseFactory
    {

    }


    /// <summary>
    /// Provides support for creating an <see cref="DbCommand" /> that inserts, updates, or deletes
    /// an <see cref="VmTemplate" /> instance.
    /// </summary>
    internal class VmTemplateInsertFactory : VmTemplatesBaseFactory
    {
    }

    /// <summary>
    /// Provides support for creating an <see cref="DbCommand" /> that inserts, updates, or deletes
    /// an <see cref="VmTemplate" /> instance.
    /// </summary>
    internal class VmTemplateDeleteFactory : VmTemplatesBaseFactory
    {
    }
}
