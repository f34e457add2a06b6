using System.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    /// <summary>
    /// Generated class for processing GetAllFromnetwork_cluster stored procedure's cursor
    /// </summary>
    internal class GetAllFromnetwork_clusterFactory : IDomainObjectFactory<network_cluster>
    {
        #region IDomainObjectFactory Members

        /// <summary>
        /// Fills the business entity with data from the specified row of the IDataReader
        /// </summary>
        /// <param name="reader">Row of data</param>
        public network_cluster Construct(IDataReader reader)
        {
            // Maps one network-to-cluster row; cluster_id is Int32 while network_id is a Guid.
            network_cluster businessEntity = new network_cluster();
            int ordinal;

            ordinal = reader.GetOrdinal("cluster_id");
            if (!reader.IsDBNull(ordinal))
            {
                businessEntity.cluster_id = reader.GetInt32(ordinal);
            }


            ordinal = reader.GetOrdinal("network_id");
            if (!reader.IsDBNull(ordinal))
            {
                businessEntity.network_id = reader.GetGuid(ordinal);
            }


            // status is kept as a raw Int32.
            ordinal = reader.GetOrdinal("status");
            if (!reader.IsDBNull(ordinal))
            {
                businessEntity.status = reader.GetInt32(ordinal);
            }


            ordinal = reader.GetOrdinal("is_display");
            if (!reader.IsDBNull(ordinal))
            {
                businessEntity.is_display = reader.GetBoolean(ordinal);
            }

            return businessEntity;
        }

        #endregion
    }
// END class GetAllFromnetwork_clusterFactory
}
