/*
 * Adds a list of storage domain ids and an internal flag to the pool object held by the base
 * class.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VdcAction
{
    [DataContract]
    public class StoragePoolWithStoragesParameter : StoragePoolManagementParameter
    {
        public StoragePoolWithStoragesParameter(storage_pool storagePool, List<Guid> storage_domain_ids)
            : base(storagePool)
        {
            // The list is stored by reference without a copy or a null check.
            Storages = storage_domain_ids;
        }

        [DataMember]
        public List<Guid> Storages { get; private set; }

        /// <summary>
        /// This is false unless a caller sets it.
        /// </summary>
        [DataMember]
        public bool IsInternal { get; set; }
    }
}
