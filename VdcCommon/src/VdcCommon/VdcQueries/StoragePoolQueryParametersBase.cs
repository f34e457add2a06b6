using System;
using System.Runtime.Serialization;

namespace VdcCommon.VdcQueries
{
    /// <summary>
    /// Base class for storage pool queries
    /// </summary>
    [DataContract]
    public class StoragePoolQueryParametersBase : VdcQueryParametersBase
    {
        /// <summary>
        /// Gets the Id of the storage pool
        /// </summary>
        [DataMember]
        public Guid StoragePoolId { get; private set; }
        /// <summary>
        /// Initializes a new instance of the StoragePoolQueryParametersBase class.
        /// </summary>
        /// <param name="storagePoolId">storage pool to process</param>
        public StoragePoolQueryParametersBase(Guid storagePoolId)
        {
            // The pool id is stored as given; an empty Guid is not rejected.
            StoragePoolId = storagePoolId;
        }

        /// <summary>
        /// Default implementation of the check if returned data type is IQueryable
        /// </summary>
        /// <param name="queryType">the query type</param>
        /// <returns>the kind of data the query returns</returns>
        public override RegisterableQueryReturnDataType GetReturnedDataTypeByVdcQueryType(VdcQueryType queryType)
        {
            // Pool lookup by id returns one item, the cluster and storage domain lookups return
            // lists, and every other query type is undefined.
            switch (queryType)
            {
                case VdcQueryType.GetStoragePoolById:
                    return RegisterableQueryReturnDataType.IQUERYABLE;
                case VdcQueryType.GetVdsGroupsByStoragePoolId:
                case VdcQueryType.GetStorageDomainsByStoragePoolId:
                    return RegisterableQueryReturnDataType.LIST_IQUERYABLE;
                default:
                     return RegisterableQueryReturnDataType.UNDEFINED;
            }
        }
    }
}
