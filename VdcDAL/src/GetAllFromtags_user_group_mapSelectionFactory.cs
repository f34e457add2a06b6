using System;
using System.Data.Common;
using System.Globalization;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    /// <summary>
    /// Generated class for executing GetAllFromtags_user_group_map stored procedure
    /// </summary>
    internal class GetAllFromtags_user_group_mapSelectionFactory : ISelectionFactory<NullableIdentity>
    {
        #region ISelectionFactory Members

        /// <summary>
        /// Constructs a command used for GetAllFromtags_user_group_map stored procedure SELECT command execution
        /// </summary>        
        /// <param name="nullableIdentity">parameter for the database call</param>
        /// <returns>DbCommand representing the SELECT call</returns>
        public DbCommand ConstructSelectCommand(Microsoft.Practices.EnterpriseLibrary.Data.Database db, NullableIdentity nullableIdentity)
        {
            // No parameters are sent; the NullableIdentity argument only satisfies the
            // ISelectionFactory signature.
            DbCommand selectCommand = db.GetStoredProcCommand("dbo.GetAllFromtags_user_group_map");

            return selectCommand;
        }

        /// <summary>
        /// Maps a DB parameter name to business entity class name for
        /// GetAllFromtags_user_group_map stored procedure
        /// </summary>
        /// <param name="dbParameter">DB parameter name</param>
        /// <returns>Business entity parameter name</returns>        
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            // The procedure takes no parameters, so any name passed here always raises
            // ArgumentException.
            throw new ArgumentException(string.Format(CultureInfo.CurrentCulture,
                                                      GenericResources.InvalidParameterName), dbParameter);
        }

        #endregion
    }
// END class GetAllFromtags_user_group_mapSelectionFactory
}
