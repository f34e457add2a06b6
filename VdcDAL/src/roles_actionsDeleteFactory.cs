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
/// A factory class to delete existing roles_actions from the database.
/// NOTE: Changes to this file may be overwritten.
/// </summary>
internal class roles_actionsDeleteFactory : IDeleteFactory<Deleteroles_actionsIdentity>, IDbToBusinessEntityNameMapper
{
    public DbCommand ConstructDeleteCommand(Database db, Deleteroles_actionsIdentity deleteroles_actionsIdentity)
    {
        DbCommand command = db.GetStoredProcCommand("dbo.Deleteroles_actions");
        // Deletes the single action-to-role link identified by both ids.
        db.AddInParameter(command, "action_id", DbType.Int32, deleteroles_actionsIdentity.Action_id);
        db.AddInParameter(command, "role_id", DbType.Guid, deleteroles_actionsIdentity.Role_id);
        return command;
    }

    /// <summary>
    /// Maps a DB parameter into a corresponding property name of the roles_actions business entity.
    /// </summary>
    /// <param name="dbParameter">Name of the DB parameter to map.</param>
    /// <returns>The mapped property name for the DB parameter.</returns>
    public string MapDbParameterToBusinessEntityProperty(string dbParameter)
    {
        string mappedBEName;
        switch (dbParameter)
        {
            case "action_id":
                {
                    mappedBEName = "action_id";
                    break;
                }
            case "role_id":
                {
                    mappedBEName = "role_id";
                    break;
                }
            default:
                {
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
                }
        }

        return mappedBEName;
    }
}
}
