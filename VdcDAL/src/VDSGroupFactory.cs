using System;
using System.Globalization;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    /// <summary>
    /// Creates VDSGroup domain objects.
    /// </summary>
    internal class VDSGroupBaseFactory : IDomainObjectFactory<VDSGroup>, IInsertFactory<VDSGroup>, IUpdateFactory<VDSGroup>, IDeleteFactory<int>, IDbToBusinessEntityNameMapper
    {
        /// <summary>
        /// Constructs a VDSGroup domain object out of the given <see cref="IDataReader"/>.
        /// </summary>
        /// <param name="reader">The <see cref="IDataReader"/> to construct the object out of.</param>
        /// <returns>A VDSGroup object.</returns>
        public VDSGroup Construct(IDataReader reader)
        {
            VDSGroup vDSGroup = new VDSGroup();

            // A NULL column leaves the property at the default set by the VDSGroup constructor
            // instead of failing.
            int vDSGroup_ordinal = reader.GetOrdinal("vds_group_id");
            if (!reader.IsDBNull(vDSGroup_ordinal))
            {
                vDSGroup.ID = reader.GetInt32(vDSGroup_ordinal);
            }

            int name_ordinal = reader.GetOrdinal("name");
            if (!reader.IsDBNull(name_ordinal))
            {
                vDSGroup.name = reader.GetString(name_ordinal);
            }

            int description_ordinal = reader.GetOrdinal("description");
            if (!reader.IsDBNull(description_ordinal))
            {
                vDSGroup.description = reader.GetString(description_ordinal);
            }

            int cpu_name_ordinal = reader.GetOrdinal("cpu_name");
            if (!reader.IsDBNull(cpu_name_ordinal))
            {
                vDSGroup.cpu_name = reader.GetString(cpu_name_ordinal);
            }

            int selection_algorithm_ordinal = reader.GetOrdinal("selection_algorithm");
            if (!reader.IsDBNull(selection_algorithm_ordinal))
            {
                // The enum is cast without a range check, so an unknown stored int yields an
                // undefined enum value.
                vDSGroup.selection_algorithm = (VdsSelectionAlgorithm)reader.GetInt32(selection_algorithm_ordinal);
            }

            int high_utilization_ordinal = reader.GetOrdinal("high_utilization");
            if (!reader.IsDBNull(high_utilization_ordinal))
            {
                vDSGroup.high_utilization = reader.GetInt32(high_utilization_ordinal);
            }

            int low_utilization_ordinal = reader.GetOrdinal("low_utilization");
            if (!reader.IsDBNull(low_utilization_ordinal))
            {
                vDSGroup.low_utilization = reader.GetInt32(low_utilization_ordinal);
            }

            int cpu_over_commit_duration_minutes_ordinal = reader.GetOrdinal("cpu_over_commit_duration_minutes");
            if (!reader.IsDBNull(cpu_over_commit_duration_minutes_ordinal))
            {
                vDSGroup.cpu_over_commit_duration_minutes = reader.GetInt32(cpu_over_commit_duration_minutes_ordinal);
            }

            int hypervisor_type_ordinal = reader.GetOrdinal("hypervisor_type");
            if (!reader.IsDBNull(hypervisor_type_ordinal))
            {
                vDSGroup.hypervisor_type = (HypervisorType)reader.GetInt32(hypervisor_type_ordinal);
            }

            int storage_pool_id_ordinal = reader.GetOrdinal("storage_pool_id");
            if (!reader.IsDBNull(storage_pool_id_ordinal))
            {
                vDSGroup.storage_pool_id = reader.GetGuid(storage_pool_id_ordinal);
            }

            int is_initialized_ordinal = reader.GetOrdinal("is_initialized");
            if (!reader.IsDBNull(is_initialized_ordinal))
            {
                vDSGroup.is_initialized = reader.GetBoolean(is_initialized_ordinal);
            }

            int max_vds_memory_over_commit_ordinal = reader.GetOrdinal("max_vds_memory_over_commit");
            if (!reader.IsDBNull(max_vds_memory_over_commit_ordinal))
            {
                vDSGroup.max_vds_memory_over_commit = reader.GetInt32(max_vds_memory_over_commit_ordinal);
            }

            int compatibility_version_ordinal = reader.GetOrdinal("compatibility_version");
            if (!reader.IsDBNull(compatibility_version_ordinal))
            {
                // System.Version parses text such as "2.2". Malformed text throws while the row is
                // being built, which aborts the whole read.
                vDSGroup.compatibility_version = new Version(reader.GetString(compatibility_version_ordinal));
            }

            return vDSGroup;
        }

        /// <summary>
        /// Constructs a change command using values from the given vds group and applies it to the given existing
        /// change command.
        /// </summary>
        /// <param name="db">The <see cref="Database"/> object used to interact with the data source.</param>
        /// <param name="command">The <see cref="DbCommand>"/> to be applied.</param>
        /// <param name="vdsGroup">The <see cref="VDSGroup"/> whose properties the command is to be applied to.</param>
        /// <returns>The applied <see cref="DbCommand"/>.</returns>
        public DbCommand ConstructChangeCommand(Database db, DbCommand command, VDSGroup vdsGroup)
        {
            // When a string property is null its parameter is left off, so the stored procedure
            // falls back to its own default or to the existing value.
            if (vdsGroup.name != null)
            {
                db.AddInParameter(command, "name", DbType.String, vdsGroup.name);
            }
            if (vdsGroup.description != null)
            {
                db.AddInParameter(command, "description", DbType.String, vdsGroup.description);
            }
            if (vdsGroup.cpu_name != null)
            {
                db.AddInParameter(command, "cpu_name", DbType.String, vdsGroup.cpu_name);
            }
            db.AddInParameter(command, "selection_algorithm", DbType.Int32, (int)vdsGroup.selection_algorithm);

            db.AddInParameter(command, "high_utilization", DbType.Int32, vdsGroup.high_utilization);
            db.AddInParameter(command, "low_utilization", DbType.Int32, vdsGroup.low_utilization);
            db.AddInParameter(command, "cpu_over_commit_duration_minutes", DbType.Int32, vdsGroup.cpu_over_commit_duration_minutes);
            db.AddInParameter(command, "hypervisor_type", DbType.Int32, (int)vdsGroup.hypervisor_type);
            // When storage_pool_id is null it is not sent to the database at all.
            if (vdsGroup.storage_pool_id != null)
            {
                db.AddInParameter(command, "storage_pool_id", DbType.Guid, vdsGroup.storage_pool_id);
            }
            db.AddInParameter(command, "is_initialized", DbType.Boolean, vdsGroup.is_initialized);
            db.AddInParameter(command, "max_vds_memory_over_commit", DbType.Int32, vdsGroup.max_vds_memory_over_commit);
            // compatibility_version is required: if it is null, ToString throws
            // NullReferenceException before any command runs.
            db.AddInParameter(command, "compatibility_version", DbType.String, vdsGroup.compatibility_version.ToString());

            return command;
        }

        /// <summary>
        /// Creates a <see cref="DbCommand"/> object for a stored procedure that updates the given VDSGroup.
        /// </summary>
        /// <param name="db">The <see cref="Database"/> object used to interact with the data source.</param>
        /// <param name="vdsGroup">The VDSGroup to update.</param>
        /// <returns>A <see cref="DbCommand"/> object for updating the given VDSGroup object.</returns>
        public DbCommand ConstructUpdateCommand(Database db, VDSGroup vdsGroup)
        {
            DbCommand updateCommand = db.GetStoredProcCommand("dbo.UpdateVdsGroup");
            db.AddInParameter(updateCommand, "vds_group_id", DbType.Int32, vdsGroup.ID);
            // The key parameter is added first, then the same change parameters that the insert
            // command uses.
            return ConstructChangeCommand(db, updateCommand, vdsGroup);
        }

        /// <summary>
        /// Creates a <see cref="DbCommand"/> object for a stored procedure that inserts a new VDSGroup object.
        /// </summary>
        /// <param name="db">The <see cref="Database"/> object used to interact with the data source.</param>
        /// <param name="vdsGroup">The VDSGroup to insert.</param>
        /// <returns>A <see cref="DbCommand"/> object for inserting the given VDSGroup object.</returns>
        public DbCommand ConstructInsertCommand(Database db, VDSGroup vdsGroup)
        {
            DbCommand insertCommand = db.GetStoredProcCommand("dbo.InsertVdsGroups");
            // The new id comes back through this 4-byte output parameter. SetNewID reads it after
            // the command has executed.
            db.AddOutParameter(insertCommand, "vds_group_id", DbType.Int32, 4);

            return ConstructChangeCommand(db, insertCommand, vdsGroup);
        }

        /// <summary>
        /// Sets the new ID of the given VDSGroup domain object from the given database.
        /// </summary>
        /// <param name="db">The <see cref="Database"/> object that the insert command was performed on.</param>
        /// <param name="command">The executed <see cref="DbCommand"/>.</param>
        /// <param name="vdsGroup">The VDSGroup that was added.</param>
        public void SetNewID(Database db, DbCommand command, VDSGroup vdsGroup)
        {
            // The cast assumes the procedure set the output. A DBNull value would make it throw
            // InvalidCastException.
            int vDSGroup_id = (int)db.GetParameterValue(command, "vds_group_id");
            vdsGroup.ID = vDSGroup_id;
        }

        public DbCommand ConstructDeleteCommand(Database db, int group_id)
        {
            DbCommand deleteCommand = db.GetStoredProcCommand("dbo.DeleteVdsGroup");
            db.AddInParameter(deleteCommand, "vds_group_id", DbType.Int32, group_id);            
            return deleteCommand;
        }

        /// <summary>
        /// Every parameter name maps to itself. A name that is not listed throws ArgumentException.
        /// </summary>
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "vds_group_id":
                    return "vds_group_id";
                case "name":
                    return "name";
                case "description":
                    return "description";
                case "cpu_name":
                    return "cpu_name";
                case "selection_algorithm":
                    return "selection_algorithm";
                case "high_utilization":
                    return "high_utilization";
                case "low_utilization":
                    return "low_utilization";
                case "cpu_over_commit_duration_minutes":
                    return "cpu_over_commit_duration_minutes";
                case "hypervisor_type":
                    return "hypervisor_type";
                case "storage_pool_id":
                    return "storage_pool_id";
                case "is_initialized":
                    return "is_initialized";
                case "max_vds_memory_over_commit":
                    return "max_vds_memory_over_commit";
                case "compatibility_version":
                    return "compatibility_version";
            }

            throw new ArgumentException(
                String.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
        }
    }

    /// <summary>
    /// Creates VDSGroup domain objects.
    /// </summary>
    internal class GetAllFromVdsGroupFactory : VDSGroupBaseFactory
    {
    }
    /// <summary>
    /// Creates VDSGroup domain objects.
    /// </summary>
    internal class GetVdsGroupByVdsGroupIdFactory : VDSGroupBaseFactory
    {
    }
    /// <summary>
    /// Creates VDSGroup domain objects.
    /// </summary>
    internal class GetVdsGroupByVdsGroupNameFactory : VDSGroupBaseFactory
    {
    }
    /// <summary>
    /// Creates VDSGroup domain objects.
    /// </summary>
    internal class VdsGroupInsertFactory : VDSGroupBaseFactory
    {
    }
    /// <summary>
    /// Creates VDSGroup domain objects.
    /// </summary>
    internal class VdsGroupUpdateFactory : VDSGroupBaseFactory
    {
    }
    /// <summary>
    /// Creates VDSGroup domain objects.
    /// </summary>
    internal class VdsGroupDeleteFactory : VDSGroupBaseFactory
    {
    }
    /// <summary>
    /// Creates VDSGroup domain objects.
    /// </summary>
    internal class GetVdsGroupsByStoragePoolIdFactory : VDSGroupBaseFactory
    {
    }
}
