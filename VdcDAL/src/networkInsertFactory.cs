using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.SqlClient;
using System.Data.Common;
using VdcDAL.DbBroker.Generic;
using VdcCommon;
using System.Globalization;
namespace VdcDAL
{
/// <summary>
/// A factory class to insert network into the database.
/// NOTE: Changes to this file may be overwritten.
/// </summary>
internal class networkInsertFactory : IInsertFactory<network>, IDbToBusinessEntityNameMapper
{

    #region IInsertFactory<network> Members

    /// <summary>
    /// Construct a DB command that could be used to add a new network.
    /// </summary>
    /// <param name="db">The instance of DB handler object.</param>
    /// <param name="network">The network to insert.</param>
    /// <returns>A DbCommand object.</returns>
    public DbCommand ConstructInsertCommand(Database db, network network)
    {
        DbCommand command = db.GetStoredProcCommand("dbo.Insertnetwork");
        // Null optional fields are left out; id, stp and storage_pool_id are always sent.
        if (network.addr != null)
        {
            db.AddInParameter(command, "addr", DbType.String, network.addr);
        }
        if (network.description != null)
        {
            db.AddInParameter(command, "description", DbType.String, network.description);
        }
        db.AddInParameter(command, "id", DbType.Guid, network.id);
        if (network.name != null)
        {
            db.AddInParameter(command, "name", DbType.String, network.name);
        }
        if (network.subnet != null)
        {
            db.AddInParameter(command, "subnet", DbType.String, network.subnet);
        }
        if (network.gateway != null)
        {
            db.AddInParameter(command, "gateway", DbType.String, network.gateway);
        }
        if (network.type != null)
        {
            db.AddInParameter(command, "type", DbType.Int32, network.type);
        }
        if (network.vlan_id != null)
        {
            db.AddInParameter(command, "vlan_id", DbType.Int32, network.vlan_id);
        }
        db.AddInParameter(command, "stp", DbType.Boolean, network.stp);
        db.AddInParameter(command, "storage_pool_id", DbType.Guid, network.storage_pool_id);
        return command;
    }

    /// <summary>
    /// After execution of insert command this function 
    /// will be called to update new ID generated in the database
    /// into network object.
    /// </summary>
    /// <param name="db">The instance of DB handler object.</param>
    /// <param name="command">The DB insert command.</param>
    /// <param name="network">The newly added network.</param>
    public void SetNewID(Database db, DbCommand command, network network)
    {
        //NOTE: Custom code needs to be added when network is added
        // Since the network has no identity, we can not implement this function.
        return;
    }

    /// <summary>
    /// Maps a DB parameter into a corresponding property name of the network business entity.
    /// </summary>
    /// <param name="dbParameter">Name of the DB parameter to map.</param>
    /// <returns>The mapped property name for the DB parameter.</returns>
    public string MapDbParameterToBusinessEntityProperty(string dbParameter)
    {
        string mappedBEName;
        switch (dbParameter)
        {
            case "addr":
                {
                    mappedBEName = "addr";
                    break;
                }
            case "description":
                {
                    mappedBEName = "description";
                    break;
                }
            case "id":
                {
                    mappedBEName = "id";
                    break;
                }
            case "name":
                {
                    mappedBEName = "name";
                    break;
                }
            case "subnet":
                {
                    mappedBEName = "subnet";
                    break;
                }
            case "gateway":
                {
                    mappedBEName = "gateway";
                    break;
                }
            case "type":
                {
                    mappedBEName = "type";
                    break;
                }
            case "vlan_id":
                {
                    mappedBEName = "vlan_id";
                    break;
                }
            case "stp":
                {
                    mappedBEName = "stp";
                    break;
                }
            case "storage_pool_id":
                {
                    mappedBEName = "storage_pool_id";
                    break;
                }
            default:
                {
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
                }
        }

        return mappedBEName;
    }

    #endregion
}
}
