using System;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VdcQueries
{
    /// <summary>
    /// The versions a storage pool may move to; all versions when StoragePoolId is null.
    /// </summary>
    [DataContract]
    public class GetAvailableStoragePoolVersionsParameters : VdcQueryParametersBase
    {
        public GetAvailableStoragePoolVersionsParameters()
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
