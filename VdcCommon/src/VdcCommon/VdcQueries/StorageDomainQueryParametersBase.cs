using System;
using System.Runtime.Serialization;

namespace VdcCommon.VdcQueries
{
    /// <summary>
    /// Query parameters that identify one storage domain. The id can only be set through the
    /// constructor.
    /// </summary>
    [DataContract]
    public class StorageDomainQueryParametersBase : VdcQueryParametersBase
    {
        /// <summary>
        /// Gets the Id of the storage domain
        /// </summary>
        [DataMember]
        public Guid StorageDomainId { get; private set; }
        /// <summary>
        /// Initializes a new instance of the StorageDomainQueryParametersBase class.
        /// </summary>
        /// <param name="storageDomainId">Storage Domain to process</param>
        public StorageDomainQueryParametersBase(Guid storageDomainId)
        {
            StorageDomainId = storageDomainId;
        }

        /// <summary>
        ///  Default implementation of the check if returned data type is IQueryable
        /// </summary>
        /// <param name="queryType">the query type</param>
        /// <returns>the kind of data the query returns</returns>
        public override RegisterableQueryReturnDataType GetReturnedDataTypeByVdcQueryType(VdcQueryType queryType)
        {
            // The two queries listed here return a list; every other query type, including ones
            // not meant for this parameter class, is reported as returning a single queryable
            // item.
            switch (queryType)
            {
                case VdcQueryType.GetStoragePoolsByStorageDomainId: 
                case VdcQueryType.GetStorageDomainListById:
                    return RegisterableQueryReturnDataType.LIST_IQUERYABLE;
                default:
                    return RegisterableQueryReturnDataType.IQUERYABLE;
            }
        }
    }
}
