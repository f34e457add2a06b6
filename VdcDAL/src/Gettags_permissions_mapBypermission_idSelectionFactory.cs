/*
 * Builds the stored procedure command that selects tags_permissions_map rows by one permission_id
 * Guid. It also maps that single parameter name back to the same property name, so validation
 * errors raised by the database can name the entity property.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Globalization;
using VdcDAL.DbBroker.Generic;
namespace VdcDAL
{
    internal class Gettags_permissions_mapBypermission_idSelectionFactory : ISelectionFactory<Guid>
    {
        public DbCommand ConstructSelectCommand(Database db, Guid permission_id)
        {
            DbCommand command = db.GetStoredProcCommand("dbo.Gettags_permissions_mapBypermission_id");
            db.AddInParameter(command, "permission_id", DbType.Guid, permission_id);
            return command;
        }
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "permission_id":
                    return "permission_id";
                default:
                    // Any other name throws ArgumentException.
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }
    }
}
