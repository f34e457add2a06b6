using System;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VdcQueries
{
    /// <summary>
    /// The ISO (or floppy) image names of a storage pool, read through the given host when VdsId is set; BestEffort asks for the cached list rather than a refresh.
    /// </summary>
    [DataContract]
    public class GetAllIsoImagesListParameters : VdcQueryParametersBase
    {
        [DataMember]
        private readonly Guid _storagePoolId;

        public GetAllIsoImagesListParameters(Guid storagePoolId)
        {
            _storagePoolId = storagePoolId;
        }

        public Guid StoragePoolId
        {
            get { return _storagePoolId; }
        }

        [DataMember]
        public Nullable<int> VdsId { get; set; }

        [DataMember]
        public bool BestEffort { get; set; }

        public override RegisterableQueryReturnDataType GetReturnedDataTypeByVdcQueryType(VdcQueryType queryType)
        {
            return RegisterableQueryReturnDataType.UNDEFINED;
        }
    }
}
