/*
 * Carries one storage pool Guid for a query, which is serialized through a readonly field with a
 * read-only accessor.
 */
using System;
using System.Runtime.Serialization;

namespace VdcCommon.VdcQueries
{
    [DataContract]
    public class GetAllNetworkQueryParamenters : VdcQueryParametersBase
    {
        [DataMember]
        private readonly Guid _storagePoolId;

        public GetAllNetworkQueryParamenters(Guid storagePoolId)
        {
            _storagePoolId = storagePoolId;
        }

        public Guid StoragePoolId { get { return _storagePoolId; } }
    }
}
