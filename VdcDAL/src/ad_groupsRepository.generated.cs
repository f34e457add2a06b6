/*
 * Builds the command that deletes an ad_groups row by its Guid key through the dbo.Deletead_groups
 * stored procedure. It also maps database parameter names back to entity property names, so
 * repository error handling can report validation failures against the right property.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Globalization;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    //----------------------- ad_groupsRepository ----------------------------------

    // DeleteFactory for ad_groups
    internal class ad_groupsDeleteFactory : IDeleteFactory<Guid>, IDbToBusinessEntityNameMapper
    {
        public DbCommand ConstructDeleteCommand(Database db, Guid id)
        {
            DbCommand command = db.GetStoredProcCommand("dbo.Deletead_groups");
            db.AddInParameter(command, "id", DbType.Guid, id);
            return command;
        }

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "id":
                    return "id";
                default:
                    // Only id is known; any other name raised by the database results in an
                    // ArgumentException.
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }
    }

}
