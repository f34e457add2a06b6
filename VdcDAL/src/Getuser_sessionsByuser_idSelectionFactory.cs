/*
 * Builds the command that calls Getuser_sessionsByuser_id with one Guid user id, and maps its only
 * parameter name, user_id, back to the same property name, throwing ArgumentException for any
 * other name.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    internal class Getuser_sessionsByuser_idSelectionFactory : ISelectionFactory<Guid>
    {

        public Getuser_sessionsByuser_idSelectionFactory() : base()
        {
        }

        public DbCommand ConstructSelectCommand(Database db, Guid user_id)
        {
            DbCommand cmd = db.GetStoredProcCommand("dbo.Getuser_sessionsByuser_id");
            // Guid.Empty is bound like any other id; nothing here rejects it.
            db.AddInParameter(cmd, "user_id", DbType.Guid, user_id);
            return cmd;
        }

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "user_id":
                    return "user_id";
                default:
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }
    }
}
