/*
 * Builds the dbo.Insertnetwork_cluster command for a network_cluster link, binding the integer
 * cluster id, the network GUID, the integer status and the is_display flag. SetNewID leaves the
 * entity unchanged after insert. The name mapper maps each of those four parameter names to the
 * same-named property and throws ArgumentException for any other name.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;
using System.Globalization;

namespace VdcDAL
{
    internal class network_clusterInsertFactory : IInsertFactory<network_cluster>, IDbToBusinessEntityNameMapper
    {
    #region IInsertFactory<network_cluster> Members

    public DbCommand ConstructInsertCommand(Database db, network_cluster network_cluster)
    {
      DbCommand dbc = db.GetStoredProcCommand("dbo.Insertnetwork_cluster");
      // All four parameters are added without null checks, so every insert sends the full set in
      // this order.
      db.AddInParameter(dbc, "cluster_id", DbType.Int32, network_cluster.cluster_id);
      db.AddInParameter(dbc, "network_id", DbType.Guid, network_cluster.network_id);
      db.AddInParameter(dbc, "status", DbType.Int32, network_cluster.status);
      db.AddInParameter(dbc, "is_display", DbType.Boolean, network_cluster.is_display);

      return dbc;
    }

    #endregion

    #region INewIDFactory Members

    public void SetNewID(Database db, DbCommand command, network_cluster network_cluster)
    {
    }

    #endregion

    #region IDbToBusinessEntityNameMapper Members

    public string MapDbParameterToBusinessEntityProperty(string dbParameter)
    {
      switch (dbParameter)
      {
        case "cluster_id":
          return "cluster_id";
        case "network_id":
          return "network_id";
        case "status":
          return "status";
        case "is_display":
          return "is_display";
        default:
          throw new ArgumentException(String.Format(
            CultureInfo.CurrentCulture,
            GenericResources.InvalidParameterName), dbParameter);
      }
    }

    #endregion
    }
}
