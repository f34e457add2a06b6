using System;
using System.Data.Common;
using System.Globalization;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql.Configuration;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    /// <summary>
    /// Factory class for selecting based on the parameters that compose the 
    /// NullableIdentity identity object.
    /// </summary>
    internal class GetAllFromcustom_actionsSelectionFactory
        : ISelectionFactory<NullableIdentity>
    {
        #region ISelectionFactory Members
        /// <summary>
        /// Constructs the select command for the supplied identity object.
        /// </summary>
        /// <param name="db">Database object to interact with datastore.</param>
        /// <param name="nullableIdentity">The identity object for which the command will be constructed.</param>
        /// <returns></returns>
        public DbCommand ConstructSelectCommand(Database db, NullableIdentity nullableIdentity)
        {
            // The identity object is ignored; the procedure takes no parameters and returns every
            // custom action.
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.GetAllFromcustom_actions");
            return dbCommand;
        }
        #endregion

        /// <summary>
        /// Translates domain object (DTO) parameter names to business entity
        /// property names
        /// </summary>
        /// <param name="dbParameter">DTO parameter name</param>
        /// <returns>business entity property name</returns>
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            // No parameter name is valid for a command without parameters, so every call throws.
            throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, DbBroker.Generic.GenericResources.InvalidParameterName), dbParameter);
        }
    }
}
