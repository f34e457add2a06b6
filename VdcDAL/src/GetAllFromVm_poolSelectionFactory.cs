using System;
using System.Data.Common;
using System.Globalization;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    /// <summary>
    /// Generated class for executing GetAllFromVm_pools stored procedure
    /// </summary>
    internal class GetAllFromVm_poolSelectionFactory : ISelectionFactory<NullableIdentity>
    {
        #region ISelectionFactory Members

        /// <summary>
        /// Constructs a command used for GetAllFromVm_pools stored procedure SELECT command execution
        /// </summary>        
        /// <param name="nullableIdentity">parameter for the database call</param>
        /// <returns>DbCommand representing the SELECT call</returns>
        public DbCommand ConstructSelectCommand(Microsoft.Practices.EnterpriseLibrary.Data.Database db, NullableIdentity nullableIdentity)
        {
            // The procedure takes no parameters, so the identity argument is ignored and no
            // parameters are added.
            DbCommand selectCommand = db.GetStoredProcCommand("dbo.GetAllFromVm_pools");

            return selectCommand;
        }

        /// <summary>
        /// Maps a DB parameter name to business entity class name for
        /// GetAllFromVm_pools stored procedure
        /// </summary>
        /// <param name="dbParameter">DB parameter name</param>
        /// <returns>Business entity parameter name</returns>        
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            // With no parameters, every name is unknown and always raises ArgumentException.
            throw new ArgumentException(string.Format(CultureInfo.CurrentCulture,
                                                      GenericResources.InvalidParameterName), dbParameter);
        }

        #endregion
    }
// END class GetAllFromVm_poolSelectionFactory
}
