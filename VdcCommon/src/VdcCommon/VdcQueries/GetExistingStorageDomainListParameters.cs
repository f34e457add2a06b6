using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace VdcCommon.VdcQueries
{
    /// <summary>
    /// Parameters for GetExistingStorageDomainListQuery
    /// </summary>
    [DataContract]
    public class GetExistingStorageDomainListParameters : VdsIdParametersBase
    {
        /// <summary>
        /// Gets the Storage Type
        /// </summary>
        [DataMember]
        public VdcDAL.StorageType StorageType { get; private set; }

        /// <summary>
        /// Gets storage domain type
        /// </summary>
        [DataMember]
        public VdcDAL.StorageDomainType StorageDomainType { get; private set; }

        /// <summary>
        /// Gets the path of the requested storage
        /// </summary>
        [DataMember]
        public string Path { get; private set; }

        /// <summary>
        /// Initializes a new instance of the GetExistingStorageDomainListParameters class.
        /// </summary>
        /// <param name="vdsId">ID of the VDS</param>
        /// <param name="storageType">the type of the requested storage</param>
        /// <param name="storageDomainType">storage domain type</param>
        /// <param name="path">the requested storage</param>
        public GetExistingStorageDomainListParameters(int vdsId, VdcDAL.StorageType storageType, VdcDAL.StorageDomainType storageDomainType, string path) 
            : base(vdsId)
        {
            // All three values are serialized and read-only after construction; none is validated
            // here.
            StorageType = storageType;
            StorageDomainType = storageDomainType;
            // The path is stored as given, and null is not rejected.
            Path = path;
        }
    }
}
