/*
 * Wraps a storage pool object and passes its id to the base class.
 */
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VdcAction
{
    [DataContract]
    public class StoragePoolManagementParameter : StoragePoolParametersBase
    {
        public StoragePoolManagementParameter(storage_pool storagePool)
            : base(storagePool.id)
        {
            StoragePool = storagePool;
        }

        [DataMember]
        public storage_pool StoragePool { get; private set; }
    }
}
