using System.Runtime.Serialization;

namespace VdcCommon.VdcQueries
{
    /// <summary>
    /// Base class for storage server queries
    /// </summary>
    [DataContract]
    public class StorageServerConnectionQueryParametersBase : VdcQueryParametersBase
    {
        /// <summary>
        /// Gets the Id of the connection
        /// </summary>
        [DataMember]
        public string ServerConnectionId { get; private set; }
        /// <summary>
        /// Initializes a new instance of the StorageServerConnectionQueryParametersBase class.
        /// </summary>
        /// <param name="serverConnectionId">Server connection to process</param>
        public StorageServerConnectionQueryParametersBase(string serverConnectionId)
        {
            // The connection id is stored as given; null or empty strings are not checked here.
            ServerConnectionId = serverConnectionId;
        }

        /// <summary>
        /// Default implementation of the check if returned data type is IQueryable
        /// </summary>
        /// <param name="queryType">the query type</param>
        /// <returns>the kind of data the query returns</returns>
        public override RegisterableQueryReturnDataType GetReturnedDataTypeByVdcQueryType(VdcQueryType queryType)
        {
            // No query type is classed as queryable for these parameters.
            return RegisterableQueryReturnDataType.UNDEFINED;
        }
    }
}
