using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace VdcCommon.VdcQueries
{
    /// <summary>
    /// Parameters for DiscoverSendTargetsQuery
    /// </summary>
    [DataContract]
    public class DiscoverSendTargetsQueryParameters : VdcQueryParametersBase
    {
        /// <summary>
        /// Gets the connection to discover
        /// </summary>
        [DataMember]
        public VdcDAL.storage_server_connections Connection { get; private set; }

        /// <summary>
        /// Gets the ID of the VDS that performs the discovery
        /// </summary>
        [DataMember]
        public int VdsId { get; private set; }

        /// <summary>
        /// Initializes a new instance of the DiscoverSendTargetsQueryParameters class.
        /// </summary>
        /// <param name="vdsId">ID of server performing discovery</param>
        /// <param name="connection">storage_server_connections to discover</param>
        public DiscoverSendTargetsQueryParameters(int vdsId, VdcDAL.storage_server_connections connection)
        {
            // Identifies the host that runs the discovery.
            VdsId = vdsId;
            // The connection object is stored as passed, and null is not rejected.
            Connection = connection;
        }
    }
}
