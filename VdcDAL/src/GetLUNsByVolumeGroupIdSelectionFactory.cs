using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    /// <summary>
    /// Generated class for executing GetLUNsByVolumeGroupId stored procedure
    /// </summary>
    internal class GetLUNsByVolumeGroupIdSelectionFactory : ISelectionFactory<string>
    {
        #region ISelectionFactory Members

        /// <summary>
        /// Constructs a command used for GetLUNsByVolumeGroupId stored procedure SELECT command execution
        /// </summary>        
        /// <param name="volume_group_id">parameter for the database call</param>
        /// <returns>DbCommand representing the SELECT call</returns>
        public DbCommand ConstructSelectCommand(Microsoft.Practices.EnterpriseLibrary.Data.Database db, string volume_group_id)
        {
            // The LUN lookup takes a string key, not a Guid.
            DbCommand selectCommand = db.GetStoredProcCommand("dbo.GetLUNsByVolumeGroupId");

            // A null volume_group_id is passed through to the procedure as is; what it matches
            // depends on the procedure.
            db.AddInParameter(selectCommand, "volume_group_id", DbType.String, volume_group_id);

            return selectCommand;
        }

        /// <summary>
        /// Maps a DB parameter name to business entity class name for
        /// GetLUNsByVolumeGroupId stored procedure
        /// </summary>
        /// <param name="dbParameter">DB parameter name</param>
        /// <returns>Business entity parameter name</returns>        
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            // Only volume_group_id is a known parameter for this procedure.
            switch (dbParameter)
            {


                case "volume_group_id":
                    return "volume_group_id";



                // Names the procedure does not take raise ArgumentException.
                default:
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture,
                                                              GenericResources.InvalidParameterName), dbParameter);
            }
        }

        #endregion
    }
// END class GetLUNsByVolumeGroupIdSelectionFactory
}
