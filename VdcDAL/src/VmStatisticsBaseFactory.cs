/*
 * Maps VmStatistics between database rows and stored-procedure commands. Construct reads a reader
 * row into an object, and the insert and update methods each pick a procedure and hand it to
 * ConstructChangeCommand, which binds the entity's values, so both procedures get the same
 * parameter set. The delete method binds only the VM GUID, and the name mapper turns parameter
 * names from database errors into property names. Five empty subclasses in this code reuse the
 * class unchanged for reading, inserting, updating and deleting.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;
using System.Globalization;

namespace VdcDAL
{
    internal class VmStatisticsBaseFactory : IDomainObjectFactory<VmStatistics>, IInsertFactory<VmStatistics>, IUpdateFactory<VmStatistics>, IDeleteFactory<Guid>, IDbToBusinessEntityNameMapper
    {
    #region IDomainObjectFactory<VmStatistics> Members

    /// <summary>
    /// Columns are matched by name, not position, and a DBNull value leaves the member as the new
    /// object starts. cpu_sys, cpu_user and elapsed_time are read as decimals and the three usage
    /// percentages as 32-bit integers, so the column types must match those reads.
    /// </summary>
    public VmStatistics Construct(System.Data.IDataReader reader)
    {
        VmStatistics businessEntity = new VmStatistics();
        int ord;
        ord = reader.GetOrdinal("cpu_sys");
        if (!reader.IsDBNull(ord)) {
          businessEntity.cpu_sys = reader.GetDecimal(ord);
        }
        ord = reader.GetOrdinal("cpu_user");
        if (!reader.IsDBNull(ord)) {
          businessEntity.cpu_user = reader.GetDecimal(ord);
        }
        ord = reader.GetOrdinal("elapsed_time");
        if (!reader.IsDBNull(ord)) {
          businessEntity.elapsed_time = reader.GetDecimal(ord);
        }
        ord = reader.GetOrdinal("usage_cpu_percent");
        if (!reader.IsDBNull(ord)) {
          businessEntity.usage_cpu_percent = reader.GetInt32(ord);
        }
        ord = reader.GetOrdinal("usage_mem_percent");
        if (!reader.IsDBNull(ord)) {
          businessEntity.usage_mem_percent = reader.GetInt32(ord);
        }
        ord = reader.GetOrdinal("usage_network_percent");
        if (!reader.IsDBNull(ord)) {
          businessEntity.usage_network_percent = reader.GetInt32(ord);
        }
        ord = reader.GetOrdinal("vm_guid");
        if (!reader.IsDBNull(ord)) {
          businessEntity.vm_guid = reader.GetGuid(ord);
        }

        return businessEntity;
    }

    #endregion

    #region IInsertFactory<VmStatistics> Members

    /// <summary>
    /// Binds the entity's values to a command whose procedure the caller has already chosen. Each
    /// statistic is added only when it is not null; for example, a null usage_mem_percent leaves
    /// the command with no usage_mem_percent parameter at all.
    /// </summary>
    public DbCommand ConstructChangeCommand(Database db, DbCommand command, VmStatistics vmStatistics)
    {
      if (vmStatistics.cpu_sys != null) {
        db.AddInParameter(command, "cpu_sys", DbType.Decimal, vmStatistics.cpu_sys);
      }
      if (vmStatistics.cpu_user != null) {
        db.AddInParameter(command, "cpu_user", DbType.Decimal, vmStatistics.cpu_user);
      }
      if (vmStatistics.elapsed_time != null) {
        db.AddInParameter(command, "elapsed_time", DbType.Decimal, vmStatistics.elapsed_time);
      }
      if (vmStatistics.usage_cpu_percent != null)
      {
        db.AddInParameter(command, "usage_cpu_percent", DbType.Int32, vmStatistics.usage_cpu_percent);
      }
      if (vmStatistics.usage_mem_percent != null)
      {
        db.AddInParameter(command, "usage_mem_percent", DbType.Int32, vmStatistics.usage_mem_percent);
      }
      if (vmStatistics.usage_network_percent != null) {
        db.AddInParameter(command, "usage_network_percent", DbType.Int32, vmStatistics.usage_network_percent);
      }
      // vm_guid is added on every call with no null check, so every insert and update command
      // carries it.
      db.AddInParameter(command, "vm_guid", DbType.Guid, vmStatistics.vm_guid);
      return command;
    }

    /// <summary>
    /// All parameter binding is left to ConstructChangeCommand, so a column added there reaches
    /// both insert and update.
    /// </summary>
    public DbCommand ConstructInsertCommand(Database db, VmStatistics vmStatistics)
    {
      DbCommand dbc = db.GetStoredProcCommand("dbo.InsertVmStatistics");
      return ConstructChangeCommand(db, dbc, vmStatistics);
    }

    #endregion

    #region INewIDFactory Members

    /// <summary>
    /// Does nothing, so after an insert the entity keeps the vm_guid it was sent with.
    /// </summary>
    public void SetNewID(Database db, DbCommand command, VmStatistics vmStatistics)
    {
    }

    #endregion

    #region IUpdateFactory<VmStatistics> Members

    /// <summary>
    /// Uses dbo.UpdateVmStatistics, with parameters built by the same routine as insert.
    /// </summary>
    public DbCommand ConstructUpdateCommand(Database db, VmStatistics vmStatistics)
    {
      DbCommand dbc = db.GetStoredProcCommand("dbo.UpdateVmStatistics");
      return ConstructChangeCommand(db, dbc, vmStatistics);
    }

    #endregion

    #region IDeleteFactory<Guid> Members

    /// <summary>
    /// Binds only the VM GUID, as the vm_guid input of dbo.DeleteVmStatistics.
    /// </summary>
    public DbCommand ConstructDeleteCommand(Database db, Guid vm_guid)
    {
      DbCommand dbc = db.GetStoredProcCommand("dbo.DeleteVmStatistics");
      db.AddInParameter(dbc, "vm_guid", DbType.Guid, vm_guid);

      return dbc;
    }

    #endregion

    #region IDbToBusinessEntityNameMapper Members

    /// <summary>
    /// Each of the seven known parameter names maps to the property of the same name. Any other
    /// name throws ArgumentException, with the unknown name given as the exception's parameter
    /// name.
    /// </summary>
    public string MapDbParameterToBusinessEntityProperty(string dbParameter)
    {
      switch (dbParameter)
      {
            case "cpu_sys":
                return "cpu_sys";
            case "cpu_user":
                return "cpu_user";
            case "elapsed_time":
                return "elapsed_time";
            case "usage_cpu_percent":
                return "usage_cpu_percent";
            case "usage_mem_percent":
                return "usage_mem_percent";
            case "usage_network_percent":
                return "usage_network_percent";
            case "vm_guid":
                return "vm_guid";
            default:
          throw new ArgumentException(String.Format(
            CultureInfo.CurrentCulture,
            GenericResources.InvalidParameterName), dbParameter);
      }
    }

    #endregion
    }
}
