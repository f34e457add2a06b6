using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    /// <summary>
    /// Generated class for executing Getstorage_domain_staticBystorage_pool_id stored procedure
    /// </summary>
    internal class Getstorage_domain_staticBystorage_pool_idSelectionFactory : ISelectionFactory<System.Guid>
    {
        #region ISelectionFactory Members

        /// <summary>
        /// Constructs a command used for Getstorage_domain_staticBystorage_pool_id stored procedure SELECT command execution
        /// </summary>        
        /// <param name="storage_pool_id">parameter for the database call</param>
        /// <returns>DbCommand representing the SELECT call</returns>
        public DbCommand ConstructSelectCommand(Microsoft.Practices.EnterpriseLibrary.Data.Database db, System.Guid storage_pool_id)
        {
            // The procedure name is schema-qualified with dbo so resolution does not depend on the
            // caller's default schema.
            DbCommand selectCommand = db.GetStoredProcCommand("dbo.Getstorage_domain_staticBystorage_pool_id");

            // The parameter name must match the procedure's @storage_pool_id; the same name is the
            // only key MapDbParameterToBusinessEntityProperty accepts.
            db.AddInParameter(selectCommand, "storage_pool_id", DbType.Guid, storage_pool_id);

            return selectCommand;
        }

        /// <summary>
        /// Maps a DB parameter name to business entity class name for
        /// Getstorage_domain_staticBystorage_pool_id stored procedure
        /// </summary>
        /// <param name="dbParameter">DB parameter name</param>
        /// <returns>Business entity parameter name</returns>        
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            // Error handlers pass the parameter name from a database validation message here to
            // get the entity property to report against.
            switch (dbParameter)
            {


                case "storage_pool_id":
                    return "storage_pool_id";



                // Any name the procedure does not take is rejected, so an unexpected name in an
                // error message surfaces as an ArgumentException.
                default:
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture,
                                                              GenericResources.InvalidParameterName), dbParameter);
            }
        }

        #endregion
    }
// END class Getstorage_domain_staticBystorage_pool_idSelectionFactory
}
