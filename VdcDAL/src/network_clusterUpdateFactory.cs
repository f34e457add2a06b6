using System;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    /// <summary>
    /// Summary description for repository network_clusterUpdateFactory
    /// </summary>
    /// 
    internal class network_clusterUpdateFactory
        : IUpdateFactory<network_cluster>, IDbToBusinessEntityNameMapper
    {
        #region Constructor
        public network_clusterUpdateFactory()
        {
        }
        #endregion
        #region Instance Methods
        public DbCommand ConstructUpdateCommand(Database db,
                                                network_cluster network_cluster)
        {
            // All four values are always sent. This update has no optional parameters.
            DbCommand command = db.GetStoredProcCommand("dbo.Updatenetwork_cluster");

            // cluster_id is an Int32, while network_id is a Guid. The DbType values must match the
            // procedure's declared parameter types.
            db.AddInParameter(command, "cluster_id", DbType.Int32, network_cluster.cluster_id);
            db.AddInParameter(command, "network_id", DbType.Guid, network_cluster.network_id);
            db.AddInParameter(command, "status", DbType.Int32, network_cluster.status);
            db.AddInParameter(command, "is_display", DbType.Boolean, 
                network_cluster.is_display);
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

            // These are identity mappings for the four parameters sent above. Any other name
            // raised in a state-1 error throws ArgumentException.
            switch (dbParameter)
            {
                case "cluster_id":
                    return "cluster_id";
                case "network_id":
                    return "network_id";
                case "status":
                    return "status";
                case "is_display":
                    return "is_display";
                default:
                    throw new ArgumentException(
                        string.Format(System.Globalization.CultureInfo.CurrentCulture,
                                      GenericResources.InvalidParameterName),
                                      dbParameter);
            }
        }

        #endregion
    }
}
