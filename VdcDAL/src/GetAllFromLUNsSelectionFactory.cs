/*
 * Builds a parameterless command for the dbo.GetAllFromLUNs stored procedure. The NullableIdentity
 * argument is accepted to satisfy the interface and is not read.
 */
namespace VdcDAL
{
    using System;
    using System.Data.Common;
    using System.Globalization;
    using Microsoft.Practices.EnterpriseLibrary.Data;
    using VdcDAL.DbBroker.Generic;

    internal class GetAllFromLUNsSelectionFactory : ISelectionFactory<NullableIdentity>
    {
        #region ISelectionFactory<NullableIdentity> Members

        public DbCommand ConstructSelectCommand(Database db, NullableIdentity nullableIdentity)
        {
            DbCommand cmd = db.GetStoredProcCommand("dbo.GetAllFromLUNs");


            return cmd;
        }

        #endregion

        #region IDbToBusinessEntityNameMapper Members

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            // The command has no parameters, so no name can map, and every call throws
            // ArgumentException with dbParameter as the parameter name.
            throw new ArgumentException(
                string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName),
                dbParameter);
        }

        #endregion
    }
}
