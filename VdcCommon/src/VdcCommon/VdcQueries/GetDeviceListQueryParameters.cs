using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace VdcCommon.VdcQueries
{
    /// <summary>
    /// Parameters for GetDeviceListQuery
    /// </summary>
    [DataContract]
    public class GetDeviceListQueryParameters : VdsIdParametersBase
    {
        /// <summary>
        /// Gets the Storage Type
        /// </summary>
        [DataMember]
        public VdcDAL.StorageType StorageType { get; private set; }

        /// <summary>
        /// Initializes a new instance of the GetDeviceListQueryParameters class.
        /// </summary>
        /// <param name="vdsId">ID of the host which should perform the list</param>
        /// <param name="storageType">the requested Storage Type</param>
        public GetDeviceListQueryParameters(int vdsId, VdcDAL.StorageType storageType)
            : base(vdsId)
        {
            // The host id is passed to the base class, and this adds only the storage type to list
            // devices for.
            StorageType = storageType;
        }
    }
}
