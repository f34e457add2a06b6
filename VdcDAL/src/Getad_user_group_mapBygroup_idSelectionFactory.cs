using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    /// <summary>
    /// Generated class for executing Getad_user_group_mapBygroup_id stored procedure
    /// </summary>
    internal class Getad_user_group_mapBygroup_idSelectionFactory : ISelectionFactory<System.Guid>
    {
        #region ISelectionFactory Members

        /// <summary>
        /// Constructs a command used for Getad_user_group_mapBygroup_id stored procedure SELECT command execution
        /// </summary>        
        /// <param name="group_id">parameter for the database call</param>
        /// <returns>DbCommand representing the SELECT call</returns>
        public DbCommand ConstructSelectCommand(Microsoft.Practices.EnterpriseLibrary.Data.Database db, System.Guid group_id)
        {
            // The procedure name is schema-qualified with dbo.
            DbCommand selectCommand = db.GetStoredProcCommand("dbo.Getad_user_group_mapBygroup_id");

            // The name group_id must match the procedure parameter and the key accepted by
            // MapDbParameterToBusinessEntityProperty.
            db.AddInParameter(selectCommand, "group_id", DbType.Guid, group_id);

            return selectCommand;
        }

        /// <summary>
        /// Maps a DB parameter name to business entity class name for
        /// Getad_user_group_mapBygroup_id stored procedure
        /// </summary>
        /// <param name="dbParameter">DB parameter name</param>
        /// <returns>Business entity parameter name</returns>        
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            // Translates a parameter name from a database validation error into the entity
            // property name.
            switch (dbParameter)
            {


                case "group_id":
                    return "group_id";



                default:
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture,
                                                              GenericResources.InvalidParameterName), dbParameter);
            }
        }

        #endregion
    }
// END class Getad_user_group_mapBygroup_idSelectionFactory
}
