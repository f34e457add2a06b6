/*
 * Builds the dbo.GetPermissionsByid command with one Guid parameter named id. It also maps that
 * parameter name back to a property name for error reporting.
 */
namespace VdcDAL
{
    using System;
    using System.Data;
    using System.Data.Common;
    using System.Globalization;
    using Microsoft.Practices.EnterpriseLibrary.Data;
    using VdcDAL.DbBroker.Generic;

    internal class GetPermissionsByidSelectionFactory : ISelectionFactory<Guid>
    {
        #region ISelectionFactory<Guid> Members

        public DbCommand ConstructSelectCommand(Database db, Guid id)
        {
            DbCommand cmd = db.GetStoredProcCommand("dbo.GetPermissionsByid");


            // The name "id" must match the procedure's parameter, and it is the only name the
            // mapper below accepts.
            db.AddInParameter(cmd, "id", DbType.Guid, id);

            return cmd;

        }

        #endregion

        #region IDbToBusinessEntityNameMapper Members

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            // Only "id" maps, to itself. Any other name, null included, throws ArgumentException
            // naming dbParameter.
            switch (dbParameter)
            {
                case "id":
                    return "id";

                default:
                    throw new ArgumentException(
                        string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName),
                        dbParameter);
            }
        }

        #endregion

    }
}
