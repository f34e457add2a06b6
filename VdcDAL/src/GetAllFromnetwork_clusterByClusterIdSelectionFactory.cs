/*
 * Builds the stored-procedure command that selects network_cluster rows for one cluster. It also
 * maps the command's single parameter name back to an entity property name, which is used when a
 * database error names that parameter.
 */
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace VdcDAL
{
    internal class GetAllFromnetwork_clusterByClusterIdSelectionFactory : ISelectionFactory<int>, IDbToBusinessEntityNameMapper
    {
        public DbCommand ConstructSelectCommand(Database db, int clusterId)
        {
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.GetAllFromnetwork_clusterByClusterId");
            // The cluster id is sent as an Int32 named cluster_id, the only spelling the mapper
            // below accepts.
            db.AddInParameter(dbCommand, "cluster_id", DbType.Int32, clusterId);
            return dbCommand;
        }
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {

                case "cluster_id":
                    return ("cluster_id");
    
            }
            // Any name other than cluster_id falls out of the switch and raises ArgumentException,
            // with that name as the exception's parameter name.
            throw new System.ArgumentException(string.Format(System.Globalization.CultureInfo.CurrentCulture, 
                DbBroker.Generic.GenericResources.InvalidParameterName), dbParameter);
        }
    }
}
