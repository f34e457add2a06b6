/*
 * Builds a stored-procedure command for dbo.GetAllFromvds_spm_id_map with no bound parameters.
 * Because the command has no parameters, name mapping always refuses.
 */
using VdcDAL.DbBroker.Generic;
using System;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Globalization;

namespace VdcDAL
{
    /// <summary>
    /// Factory for the vds_spm_id_map table.
    /// </summary>
    internal class GetAllFromvds_spm_id_mapSelectionFactory : ISelectionFactory<NullableIdentity>
    {
        #region ISelectionFactory<NullableIdentity> Members
        /// <summary>
        /// The NullableIdentity argument is never read, so every call returns the same command.
        /// Nothing runs here; the caller executes the returned command.
        /// </summary>
        public DbCommand ConstructSelectCommand(Database db, NullableIdentity nullableIdentity)
        {
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.GetAllFromvds_spm_id_map");
            return dbCommand;
        }

        #endregion

        #region IDbToBusinessEntityNameMapper Members

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            // Throws on every call, whatever the name. The ArgumentException carries the resource
            // message and reports the given name as ParamName.
            throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
        }

        #endregion
    }
}
