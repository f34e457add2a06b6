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
/// This class holds action_version_map factories implementation
/// NOTE: Changes to this file may be overwritten.
/// </summary>
internal class action_version_mapBaseFactory : IDomainObjectFactory<action_version_map>, IInsertFactory<action_version_map>, IDeleteFactory<int>, IDbToBusinessEntityNameMapper
{

    #region IDomainObjectFactory<action_version_map> Members
    /// <summary>
    /// Construct der the action_version_map.
    /// </summary>
    /// <returns>The action_version_map.</returns>
    public action_version_map Construct(IDataReader reader)
    {
        action_version_map action_version_map = new action_version_map();

        {
            // GetOrdinal throws if the column is missing from the result set; a NULL column leaves
            // the property at its default.
            var ordinal = reader.GetOrdinal("action_type");
            if (!reader.IsDBNull(ordinal))
                action_version_map.action_type = (VdcCommon.VdcAction.VdcActionType)reader.GetInt32(ordinal);
        }
        {
            var ordinal = reader.GetOrdinal("cluster_minimal_version");
            if (!reader.IsDBNull(ordinal))
                action_version_map.cluster_minimal_version = reader.GetString(ordinal);
        }
        {
            var ordinal = reader.GetOrdinal("storage_pool_minimal_version");
            if (!reader.IsDBNull(ordinal))
                action_version_map.storage_pool_minimal_version = reader.GetString(ordinal);
        }
        return action_version_map;
    }
    #endregion

    #region IInsertFactory<action_version_map> Members

    /// <summary>
    /// Construct a DB command that could be used to add a new action_version_map.
    /// </summary>
    /// <param name="db">The instance of DB handler object.</param>
    /// <param name="action_version_map">The action_version_map to insert.</param>
    /// <returns>A DbCommand object.</returns>
    public DbCommand ConstructInsertCommand(Database db, action_version_map action_version_map)
    {
        DbCommand command = db.GetStoredProcCommand("dbo.Insertaction_version_map");
        // Action type is sent as its integer value, matching how Construct reads it back.
        db.AddInParameter(command, "action_type", DbType.Int32, (int)action_version_map.action_type);
        db.AddInParameter(command, "storage_pool_minimal_version", DbType.String, action_version_map.storage_pool_minimal_version);
        db.AddInParameter(command, "cluster_minimal_version", DbType.String, action_version_map.cluster_minimal_version);
        return command;
    }

    /// <summary>
    /// After execution of insert command this function 
    /// will be called to update new ID generated in the database
    /// into action_version_map object.
    /// </summary>
    /// <param name="db">The instance of DB handler object.</param>
    /// <param name="command">The DB insert command.</param>
    /// <param name="action_version_map">The newly added action_version_map.</param>
    public void SetNewID(Database db, DbCommand command, action_version_map action_version_map)
    {
        //NOTE: Custom code needs to be added when action_version_map is added
        // Since the action_version_map has no identity, we can not implement this function.
        return;
    }

    #endregion

    #region IDeleteFactory<int> Members

    /// <summary>
    /// Construct a DB command that could be used to delete an existing action_version_map.
    /// </summary>
    /// <param name="db">The instance of DB handler object.</param>
    /// <param name="action_type">The action_version_map to delete</param>
    /// <returns>A DbCommand object.</returns>
    public DbCommand ConstructDeleteCommand(Database db, int action_type)
    {
        // Delete is keyed by action type alone, so it removes the mapping for that action.
        DbCommand command = db.GetStoredProcCommand("dbo.Deleteaction_version_map");
        db.AddInParameter(command, "action_type", DbType.Int32, action_type);
        return command;
    }
    #endregion

    #region IDbToBusinessEntityNameMapper Members

    /// <summary>
    /// Maps a DB parameter into a corresponding property name of the action_version_map business entity.
    /// </summary>
    /// <param name="dbParameter">Name of the DB parameter to map.</param>
    /// <returns>The mapped property name for the DB parameter.</returns>
    public string MapDbParameterToBusinessEntityProperty(string dbParameter)
    {
        string mappedBEName;
        switch (dbParameter)
        {
            case "storage_pool_minimal_version":
                {
                    mappedBEName = "storage_pool_minimal_version";
                    break;
                }
            case "cluster_minimal_version":
                {
                    mappedBEName = "cluster_minimal_version";
                    break;
                }
            case "action_type":
                {
                    mappedBEName = "action_type";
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


/// <summary>
/// This class hold all classes that may be requested by the user
/// </summary>
internal class GetAllFromaction_version_mapFactory : action_version_mapBaseFactory
{
}


/// <summary>
/// A factory class to retrieve single action_version_map
/// </summary>
internal class Getaction_version_mapByaction_typeFactory : action_version_mapBaseFactory
{
}

}
