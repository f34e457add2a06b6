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
/// A factory class to delete existing user_sessions from the database.
/// NOTE: Changes to this file may be overwritten.
/// </summary>
internal class user_sessionsDeleteFactory : IDeleteFactory<Deleteuser_sessionsIdentity>, IDbToBusinessEntityNameMapper
{
    public DbCommand ConstructDeleteCommand(Database db, Deleteuser_sessionsIdentity deleteuser_sessionsIdentity)
    {
        DbCommand command = db.GetStoredProcCommand("dbo.Deleteuser_sessions");
        // Both session id and user id are sent, so a delete matches on the pair.
        db.AddInParameter(command, "session_id", DbType.String, deleteuser_sessionsIdentity.Session_id);
        db.AddInParameter(command, "user_id", DbType.Guid, deleteuser_sessionsIdentity.User_id);
        return command;
    }

    /// <summary>
    /// Maps a DB parameter into a corresponding property name of the user_sessions business entity.
    /// </summary>
    /// <param name="dbParameter">Name of the DB parameter to map.</param>
    /// <returns>The mapped property name for the DB parameter.</returns>
    public string MapDbParameterToBusinessEntityProperty(string dbParameter)
    {
        string mappedBEName;
        switch (dbParameter)
        {
            case "session_id":
                {
                    mappedBEName = "session_id";
                    break;
                }
            case "user_id":
                {
                    mappedBEName = "user_id";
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
