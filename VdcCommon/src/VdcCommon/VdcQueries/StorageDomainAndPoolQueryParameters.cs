using System;
using System.Runtime.Serialization;

namespace VdcCommon.VdcQueries
{
    /// <summary>
    /// Adds a storage pool id to the storage domain id held by the base class.
    /// </summary>
    [DataContract]
    public class StorageDomainAndPoolQueryParameters : StorageDomainQueryParametersBase
    {
        /// <summary>
        /// Gets the Id of the storage pool
        /// </summary>
        [DataMember]
        public Guid StoragePoolId { get; private set; }
        /// <summary>
        /// Initializes a new instance of the StorageDomainAndPoolQueryParameters class.
        /// </summary>
        /// <param name="storageDomainId">Storage Domain to process</param>
        /// <param name="storagePoolId">Storage Pool Id</param>
        public StorageDomainAndPoolQueryParameters(Guid storageDomainId, Guid storagePoolId) :
            base(storageDomainId)
        {
            StoragePoolId = storagePoolId;
        }

        /// <summary>
        ///  Default implementation of the check if returned data type is IQueryable
        /// </summary>
        /// <param name="queryType">the query type</param>
        /// <returns>the kind of data the query returns</returns>
        public override RegisterableQueryReturnDataType GetReturnedDataTypeByVdcQueryType(VdcQueryType queryType)
        {
            // Reports a single queryable item for every query type, which replaces the base
            // class's list answer for the two list queries.
            return RegisterableQueryReturnDataType.IQUERYABLE;
        }
    }
}
