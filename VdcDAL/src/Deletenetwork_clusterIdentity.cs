using System;

namespace VdcDAL
{
    /// <summary>
    /// Generated class for processing Deletenetwork_cluster stored procedure
    /// </summary>
    internal class Deletenetwork_clusterIdentity
    {
        /// <summary>
        /// Holds the cluster Int32 and the network Guid that together identify the row to delete.
        /// </summary>
        private int cluster_idField;

        private System.Guid network_idField;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="cluster_id">Corresponds to database parameter: @cluster_id, Data type: System.Int32</param>
        /// <param name="network_id">Corresponds to database parameter: @network_id, Data type: System.Guid</param>
        public Deletenetwork_clusterIdentity(int cluster_id, System.Guid network_id)
        {
            // The values are stored as given, with no validation.
            this.cluster_idField = cluster_id;
            this.network_idField = network_id;
        }

        public int Cluster_id
        {
            get
            {
                return this.cluster_idField;
            }
            set
            {
                this.cluster_idField = value;
            }
        }

        public System.Guid Network_id
        {
            get
            {
                return this.network_idField;
            }
            set
            {
                this.network_idField = value;
            }
        }
    }
// END class Deletenetwork_clusterIdentity
}
