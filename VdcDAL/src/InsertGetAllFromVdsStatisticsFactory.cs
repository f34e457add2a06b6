/*
 * Maps VdsStatistics objects to and from the database through stored procedures.
 * VdsStatisticsBaseFactory does all the work. Construct reads one reader row into an object,
 * ConstructChangeCommand adds the object's values as parameters to an insert or update command,
 * ConstructDeleteCommand deletes by vds_id, and the mapper turns parameter names back into
 * property names. The five classes derived from it add nothing and only give each operation its
 * own type name. Insert and update share one parameter list, so a column added there reaches both
 * commands.
 */
namespace VdcDAL
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Globalization;

    using Microsoft.Practices.EnterpriseLibrary.Data;

    using VdcDAL.DbBroker.Generic;

    #region Domain Object Construction & Change Factory

    /// <summary>
    /// A class for converting a <see cref="IDataReader"/> instance to a <see cref="VdsStatistics"/> instance.
    /// </summary>
    internal class VdsStatisticsBaseFactory : IDomainObjectFactory<VdsStatistics>, IInsertFactory<VdsStatistics>, IUpdateFactory<VdsStatistics>, IDeleteFactory<int>, IDbToBusinessEntityNameMapper
    {
        /// <summary>
        /// The reader is not advanced; it must already be on the row to convert. Every column named
        /// below must be present, or GetOrdinal throws and no object is returned.
        /// </summary>
        public VdsStatistics Construct(IDataReader reader)
        {
            // A null column leaves its property as a new object holds it, so only columns with
            // values overwrite defaults.
            VdsStatistics VdsStatistics = new VdsStatistics();

            // Columns are looked up by name, so the order the procedure returns them in does not
            // matter.
            int cpu_idleIndex = reader.GetOrdinal("cpu_idle");
            if (!reader.IsDBNull(cpu_idleIndex))
            {
                // The four cpu columns are read with GetDecimal. The procedure must return them as
                // a decimal type, since the typed getters do not convert.
                VdsStatistics.cpu_idle = reader.GetDecimal(cpu_idleIndex);
            }

            int cpu_loadIndex = reader.GetOrdinal("cpu_load");
            if (!reader.IsDBNull(cpu_loadIndex))
            {
                VdsStatistics.cpu_load = reader.GetDecimal(cpu_loadIndex);
            }

            int cpu_sysIndex = reader.GetOrdinal("cpu_sys");
            if (!reader.IsDBNull(cpu_sysIndex))
            {
                VdsStatistics.cpu_sys = reader.GetDecimal(cpu_sysIndex);
            }

            int cpu_userIndex = reader.GetOrdinal("cpu_user");
            if (!reader.IsDBNull(cpu_userIndex))
            {
                VdsStatistics.cpu_user = reader.GetDecimal(cpu_userIndex);
            }

            int usage_cpu_percentIndex = reader.GetOrdinal("usage_cpu_percent");
            if (!reader.IsDBNull(usage_cpu_percentIndex))
            {
                // The three usage percent columns and ksm_cpu_percent come back as 32-bit
                // integers.
                VdsStatistics.usage_cpu_percent = reader.GetInt32(usage_cpu_percentIndex);
            }

            int usage_mem_percentIndex = reader.GetOrdinal("usage_mem_percent");
            if (!reader.IsDBNull(usage_mem_percentIndex))
            {
                VdsStatistics.usage_mem_percent = reader.GetInt32(usage_mem_percentIndex);
            }

            int usage_network_percentIndex = reader.GetOrdinal("usage_network_percent");
            if (!reader.IsDBNull(usage_network_percentIndex))
            {
                VdsStatistics.usage_network_percent = reader.GetInt32(usage_network_percentIndex);
            }

            int vds_idIndex = reader.GetOrdinal("vds_id");
            if (!reader.IsDBNull(vds_idIndex))
            {
                VdsStatistics.vds_id = reader.GetInt32(vds_idIndex);
            }

            int mem_availableIndex = reader.GetOrdinal("mem_available");
            if (!reader.IsDBNull(mem_availableIndex))
            {
                // mem_available, mem_shared, swap_free, swap_total and ksm_pages are read as
                // 64-bit integers.
                VdsStatistics.mem_available = reader.GetInt64(mem_availableIndex);
            }

            int mem_sharedIndex = reader.GetOrdinal("mem_shared");
            if (!reader.IsDBNull(mem_sharedIndex))
            {
                VdsStatistics.mem_shared = reader.GetInt64(mem_sharedIndex);
            }

            int swap_freeIndex = reader.GetOrdinal("swap_free");
            if (!reader.IsDBNull(swap_freeIndex))
            {
                VdsStatistics.swap_free = reader.GetInt64(swap_freeIndex);
            }

            int swap_totalIndex = reader.GetOrdinal("swap_total");
            if (!reader.IsDBNull(swap_totalIndex))
            {
                VdsStatistics.swap_total = reader.GetInt64(swap_totalIndex);
            }

            int ksm_cpu_percentIndex = reader.GetOrdinal("ksm_cpu_percent");
            if (!reader.IsDBNull(ksm_cpu_percentIndex))
            {
                VdsStatistics.ksm_cpu_percent = reader.GetInt32(ksm_cpu_percentIndex);
            }

            int ksm_pagesIndex = reader.GetOrdinal("ksm_pages");
            if (!reader.IsDBNull(ksm_pagesIndex))
            {
                VdsStatistics.ksm_pages = reader.GetInt64(ksm_pagesIndex);
            }

            int ksm_stateIndex = reader.GetOrdinal("ksm_state");
            if (!reader.IsDBNull(ksm_stateIndex))
            {
                // ksm_state is read with GetBoolean, so the column must come back as a boolean
                // type.
                VdsStatistics.ksm_state = reader.GetBoolean(ksm_stateIndex);
            }

            return VdsStatistics;
        }

        /// <summary>
        /// Adds parameters to the command passed in and returns that same command, so insert and
        /// update differ only in the procedure they name. A null property adds no parameter of that
        /// name. With only vds_id 7 and cpu_load 12.5 set, the command carries cpu_load and then
        /// vds_id, and nothing else.
        /// </summary>
        public DbCommand ConstructChangeCommand(Database db, DbCommand command, VdsStatistics VdsStatistics)
        {
            // Each optional value is checked on its own, so any mix of set and unset statistics
            // yields a command with just the set ones.
            if (VdsStatistics.cpu_idle != null)
            {
                db.AddInParameter(command, "cpu_idle", DbType.Decimal, VdsStatistics.cpu_idle);
            }
            if (VdsStatistics.cpu_load != null)
            {
                db.AddInParameter(command, "cpu_load", DbType.Decimal, VdsStatistics.cpu_load);
            }
            if (VdsStatistics.cpu_sys != null)
            {
                db.AddInParameter(command, "cpu_sys", DbType.Decimal, VdsStatistics.cpu_sys);
            }
            if (VdsStatistics.cpu_user != null)
            {
                db.AddInParameter(command, "cpu_user", DbType.Decimal, VdsStatistics.cpu_user);
            }
            if (VdsStatistics.usage_cpu_percent != null)
            {
                db.AddInParameter(command, "usage_cpu_percent", DbType.Int32, VdsStatistics.usage_cpu_percent);
            }
            if (VdsStatistics.usage_mem_percent != null)
            {
                db.AddInParameter(command, "usage_mem_percent", DbType.Int32, VdsStatistics.usage_mem_percent);
            }
            if (VdsStatistics.usage_network_percent != null)
            {
                db.AddInParameter(command, "usage_network_percent", DbType.Int32, VdsStatistics.usage_network_percent);
            }
            // vds_id has no null check, so every insert and update command carries it.
            db.AddInParameter(command, "vds_id", DbType.Int32, VdsStatistics.vds_id);
            if (VdsStatistics.mem_available != null)
            {
                db.AddInParameter(command, "mem_available", DbType.Int32, VdsStatistics.mem_available);
            }
            if (VdsStatistics.mem_shared != null)
            {
                db.AddInParameter(command, "mem_shared", DbType.Int32, VdsStatistics.mem_shared);
            }
            if (VdsStatistics.swap_free != null)
            {
                db.AddInParameter(command, "swap_free", DbType.Int64, VdsStatistics.swap_free);
            }
            if (VdsStatistics.swap_total != null)
            {
                db.AddInParameter(command, "swap_total", DbType.Int64, VdsStatistics.swap_total);
            }
            if (VdsStatistics.ksm_cpu_percent != null)
            {
                db.AddInParameter(command, "ksm_cpu_percent", DbType.Int32, VdsStatistics.ksm_cpu_percent);
            }
            if (VdsStatistics.ksm_pages != null)
            {
                db.AddInParameter(command, "ksm_pages", DbType.Int64, VdsStatistics.ksm_pages);
            }
            if (VdsStatistics.ksm_state != null)
            {
                db.AddInParameter(command, "ksm_state", DbType.Boolean, VdsStatistics.ksm_state);
            }

            // The same command object comes back, now holding the parameters added above.
            return command;
        }

        #region Insert

        /// <summary>
        /// Names the insert procedure and fills it through the shared parameter list.
        /// </summary>
        public DbCommand ConstructInsertCommand(Database db, VdsStatistics VdsStatistics)
        {
            DbCommand cmd = db.GetStoredProcCommand("dbo.InsertVdsStatistics");
            // Because ConstructChangeCommand adds to whatever command it receives, this command
            // must be fresh from GetStoredProcCommand, or parameters would be added twice.
            return ConstructChangeCommand(db, cmd, VdsStatistics);
        }

        /// <summary>
        /// vds_id arrives already set in the object, so nothing is read back from the command after
        /// the insert and the object stays unchanged.
        /// </summary>
        public void SetNewID(Database db, DbCommand command, VdsStatistics VdsStatistics)
        {
            // No Id column - do nothing
        }

        #endregion

        #region Update

        /// <summary>
        /// Uses exactly the parameters that insert uses; only the procedure name differs.
        /// </summary>
        public DbCommand ConstructUpdateCommand(Database db, VdsStatistics VdsStatistics)
        {
            DbCommand cmd = db.GetStoredProcCommand("dbo.UpdateVdsStatistics");
            return this.ConstructChangeCommand(db, cmd, VdsStatistics);
        }

        #endregion

        #region Delete

        /// <summary>
        /// Builds the DELETE command of <see cref="VdsStatistics"/>.
        /// </summary>
        public DbCommand ConstructDeleteCommand(Database db, int vds_id)
        {
            // The command carries only vds_id as its key; no other statistic is sent.
            DbCommand cmd = db.GetStoredProcCommand("dbo.DeleteVdsStatistics");
            // The value is sent as given, so zero or a negative id is passed through unchecked.
            db.AddInParameter(cmd, "vds_id", DbType.Int32, vds_id);
            return cmd;
        }

        #endregion

        /// <summary>
        /// Maps each procedure parameter name to the property of the same name. A database
        /// validation error that names a parameter can then be reported against the property. The
        /// names listed match the parameters ConstructChangeCommand can add.
        /// </summary>
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "cpu_idle":
                    return "cpu_idle";

                case "cpu_load":
                    return "cpu_load";

                case "cpu_sys":
                    return "cpu_sys";

                case "cpu_user":
                    return "cpu_user";

                case "usage_cpu_percent":
                    return "usage_cpu_percent";

                case "usage_mem_percent":
                    return "usage_mem_percent";

                case "usage_network_percent":
                    return "usage_network_percent";

                case "vds_id":
                    return "vds_id";

                case "mem_available":
                    return "mem_available";

                case "mem_shared":
                    return "mem_shared";

                case "swap_free":
                    return "swap_free";

                case "swap_total":
                    return "swap_total";

                case "ksm_cpu_percent":
                    return "ksm_cpu_percent";

                case "ksm_pages":
                    return "ksm_pages";

                case "ksm_state":
                    return "ksm_state";

                default:
                    // Any name not listed, including one that differs only in letter case, raises
                    // ArgumentException with that name as the parameter name.
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }
    }

    #region GetAll DB to List Selection Factory

    /// <summary>
    /// A class for the GetAll selection command of type <see cref="VdsStatistics"/>.
    /// </summary>
    internal class GetAllFromVdsStatisticsFactory : VdsStatisticsBaseFactory
    {
    }

    #endregion GetAll DB to List Selection Factory

    #region GetAllBy Criteria DB to List Selection Factory

    /// <summary>
    /// A class for the GetVdsStatisticsByVdsId selection command of type <see cref="VdsStatistics"/>.
    /// </summary>
    internal class GetVdsStatisticsByVdsIdFactory : VdsStatisticsBaseFactory
    {
    }

    #endregion GetAllBy Criteria DB to List Selection Factory

    #region Insert Factory

    /// <summary>
    /// A class for the Insert command of type <see cref="VdsStatistics"/>.
    /// </summary>
    internal class VdsStatisticsInsertFactory : VdsStatisticsBaseFactory
    {
    }

    #endregion Insert Factory

    #region Update Factory

    /// <summary>
    /// A class for the Update command of type <see cref="VdsStatistics"/>.
    /// </summary>
    internal class VdsStatisticsUpdateFactory : VdsStatisticsBaseFactory
    {
    }

    #endregion Update Factory

    #region Delete Factory

    /// <summary>
    /// A class for the Delete command of type <see cref="VdsStatistics"/>.
    /// </summary>
    internal class VdsStatisticsDeleteFactory : VdsStatisticsBaseFactory
    {
    }

    #endregion Delete Factory

    #endregion
}
