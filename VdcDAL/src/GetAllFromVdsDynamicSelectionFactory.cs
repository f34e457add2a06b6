/*
 * Builds a stored-procedure command for dbo.GetAllFromVdsDynamic that takes no parameters. Because
 * of that, every lookup by parameter name is rejected.
 */
using VdcDAL.DbBroker.Generic;
using System;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Globalization;

namespace VdcDAL
{
    /// <summary>
    /// Factory for the vds_dynamic table.
    /// </summary>
    internal class GetAllFromVdsDynamicSelectionFactory : ISelectionFactory<NullableIdentity>
    {
        #region ISelectionFactory<NullableIdentity> Members

        /// <summary>
        /// The NullableIdentity argument is ignored, so every call returns the same command. The
        /// command is only built here; running it is left to the caller.
        /// </summary>
        public DbCommand ConstructSelectCommand(Database db, NullableIdentity nullableIdentity)
        {
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.GetAllFromVdsDynamic");
            return dbCommand;
        }

        #endregion

        #region IDbToBusinessEntityNameMapper Members

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            // Every call throws, null included. The resource text becomes the message, and the
            // passed name becomes the ParamName.
            throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
        }

        #endregion
    }
}
