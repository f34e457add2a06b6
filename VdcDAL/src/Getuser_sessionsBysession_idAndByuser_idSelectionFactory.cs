/*
 * Builds the command that looks up user sessions by a pair of keys taken from a
 * Getuser_sessionsBysession_idAndByuser_idIdentity, sending Session_id as a string and User_id as
 * a Guid. Both are always added, in that order, and the mapper accepts exactly these two parameter
 * names.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Globalization;
using VdcDAL.DbBroker.Generic;
namespace VdcDAL
{
    internal class Getuser_sessionsBysession_idAndByuser_idSelectionFactory : ISelectionFactory<Getuser_sessionsBysession_idAndByuser_idIdentity>
    {
        public DbCommand ConstructSelectCommand(Database db, Getuser_sessionsBysession_idAndByuser_idIdentity getuser_sessionsBysession_idAndByuser_idIdentity)
        {
            DbCommand command = db.GetStoredProcCommand("dbo.Getuser_sessionsBysession_idAndByuser_id");
            // The identity argument is dereferenced directly, so a null identity fails here with
            // NullReferenceException before any database call.
            db.AddInParameter(command, "session_id", DbType.String, getuser_sessionsBysession_idAndByuser_idIdentity.Session_id);
            db.AddInParameter(command, "user_id", DbType.Guid, getuser_sessionsBysession_idAndByuser_idIdentity.User_id);
            return command;
        }
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "session_id":
                    return "session_id";
                case "user_id":
                    return "user_id";
                default:
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }
    }
}
