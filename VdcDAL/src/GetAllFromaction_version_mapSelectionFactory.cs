/*
 * Builds a parameterless command for the dbo.GetAllFromaction_version_map stored procedure. The
 * NullableIdentity argument is accepted to satisfy the interface and is never read.
 */
namespace VdcDAL
{
    using System;
    using System.Data.Common;
    using System.Globalization;
    using Microsoft.Practices.EnterpriseLibrary.Data;
    using VdcDAL.DbBroker.Generic;

    internal class GetAllFromaction_version_mapSelectionFactory : ISelectionFactory<NullableIdentity>
    {
        #region ISelectionFactory<NullableIdentity> Members

        public DbCommand ConstructSelectCommand(Database db, NullableIdentity nullableIdentity)
        {
            DbCommand cmd = db.GetStoredProcCommand("dbo.GetAllFromaction_version_map");


            return cmd;

        }

        #endregion

        #region IDbToBusinessEntityNameMapper Members

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            // With no parameters on the command, no name can map, so every call throws
            // ArgumentException with dbParameter as the parameter name.
            throw new ArgumentException(
                string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName),
                dbParameter);
        }

        #endregion
    }
}
