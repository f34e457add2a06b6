using System;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VdcQueries
{
    /// <summary>
    /// The cluster versions a storage pool allows; all versions when StoragePoolId is null.
    /// </summary>
    [DataContract]
    public class GetAvailableClusterVersionsByStoragePoolParameters : VdcQueryParametersBase
    {
        public GetAvailableClusterVersionsByStoragePoolParameters()
        {
        }

        [DataMember]
        public Nullable<Guid> StoragePoolId { get; set; }

        public override RegisterableQueryReturnDataType GetReturnedDataTypeByVdcQueryType(VdcQueryType queryType)
        {
            return RegisterableQueryReturnDataType.UNDEFINED;
        }
    }
}
