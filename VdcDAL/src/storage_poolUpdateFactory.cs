using System;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    /// <summary>
    /// Summary description for repository storage_poolUpdateFactory
    /// </summary>
    /// 
    internal class storage_poolUpdateFactory
        : IUpdateFactory<storage_pool>, IDbToBusinessEntityNameMapper
    {
        #region Constructor
        public storage_poolUpdateFactory()
        {
        }
        #endregion
        #region Instance Methods
        public DbCommand ConstructUpdateCommand(Database db,
                                                storage_pool storage_pool)
        {
            // Optional string parameters are only added when not null. A null description or name
            // leaves the parameter out, and the procedure then uses its own default for it.
            DbCommand command = db.GetStoredProcCommand("dbo.Updatestorage_pool");
            if (storage_pool.description != null)
            {
                db.AddInParameter(command, "description", DbType.String, storage_pool.description);
            }

            db.AddInParameter(command, "id", DbType.Guid, storage_pool.id);
            if (storage_pool.name != null)
            {
                db.AddInParameter(command, "name", DbType.String, storage_pool.name);
            }
            db.AddInParameter(command, "storage_pool_type", DbType.Int32, storage_pool.storage_pool_type);
            db.AddInParameter(command, "status", DbType.Int32, storage_pool.status);
            db.AddInParameter(command, "master_domain_version", DbType.Int32, storage_pool.master_domain_version);

            if (storage_pool.spm_vds_id != null)
            {
                // spm_vds_id is sent only when it has a value, and its Value is sent as an Int32.
                db.AddInParameter(command, "spm_vds_id", DbType.Int32, storage_pool.spm_vds_id.Value);
            }
            // compatibility_version is sent as its ToString() text, so the procedure receives a
            // string, not a structured version.
            db.AddInParameter(command, "compatibility_version", DbType.String,
                              storage_pool.compatibility_version != null ? (object)storage_pool.compatibility_version.ToString() : DBNull.Value);
            return command;
        }
        /// <summary>
        /// This method provides to functionality mapping between stored procedure parameters
        /// to business logic object's property names. Note that the HandleSqlException method
        /// uses them to bring a friendlier message to user interface.
        /// </summary>
        /// <param name="dbParameter">An internal property name provided by stored procedure
        /// parameter.</param>
        /// <returns>A business logic entity property name</returns>
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {

            // Each name maps to itself. status is not in this list, so a validation error that
            // names status causes an ArgumentException.
            switch (dbParameter)
            {
                case "description":
                    return "description";
                case "id":
                    return "id";
                case "name":
                    return "name";
                case "storage_pool_type":
                    return "storage_pool_type";
                case "master_domain_version":
                    return "master_domain_version";
                case "spm_vds_id":
                    return "spm_vds_id";
                case "compatibility_version":
                    return "compatibility_version";
                default:
                    // The parameter name is passed as ArgumentException's second argument,
                    // paramName, and is not formatted into the message.
                    throw new ArgumentException(
                        string.Format(System.Globalization.CultureInfo.CurrentCulture,
                                      GenericResources.InvalidParameterName),
                                      dbParameter);
            }
        }

        #endregion
    }
}
