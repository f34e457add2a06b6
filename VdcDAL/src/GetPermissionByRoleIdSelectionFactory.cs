/*
 * Creates the command for dbo.GetPermissionByRoleId, passing one Guid role_id, and maps that
 * parameter name back to the business property of the same name.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Runtime.InteropServices;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    internal class GetPermissionByRoleIdSelectionFactory : ISelectionFactory<System.Guid>, IDbToBusinessEntityNameMapper
    {
           #region ISelectionFactory<System.Guid> Members

        /// <summary>
        /// role_id is a value type, so it is always supplied, and whatever Guid is given goes to
        /// the procedure unchanged.
        /// </summary>
        public DbCommand ConstructSelectCommand(Database db, System.Guid role_id)
        {
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.GetPermissionByRoleId");
            db.AddInParameter(dbCommand, "role_id", DbType.Guid, role_id);
            return dbCommand;
        }
         #endregion

        #region IDbToBusinessEntityNameMapper Members
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                // Only role_id maps; any other name throws.
                case "role_id": return "role_id";
                default: throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }
        #endregion

    }
}
