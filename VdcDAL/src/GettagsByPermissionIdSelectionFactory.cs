/*
 * Builds the command for dbo.GettagsByPermissionId with the permission_id value as a Guid
 * parameter, and maps "permission_id" to itself for SQL error handling; any other name throws
 * ArgumentException.
 */
using System;

using System.Data.Common;

using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Globalization;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    #region Selection Factory

    internal class GettagsByPermissionIdSelectionFactory : ISelectionFactory<System.Guid>, IDbToBusinessEntityNameMapper
    {
        public GettagsByPermissionIdSelectionFactory()
        {
        }

        public DbCommand ConstructSelectCommand(Database db, System.Guid permission_id)
        {

            DbCommand dbCommand = db.GetStoredProcCommand("dbo.GettagsByPermissionId");

            // The command is returned unexecuted; running it and reading the rows is left to the
            // caller that supplied the Database.
            db.AddInParameter(dbCommand, "permission_id", System.Data.DbType.Guid, permission_id);
            return dbCommand;
        }

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {

            switch (dbParameter)
            {

                case "permission_id": return "permission_id";

                default: throw new ArgumentException(String.Format(System.Globalization.CultureInfo.CurrentCulture,GenericResources.InvalidParameterName), dbParameter);
            }
        }
    }

    #endregion
}
