/*
 * Carries a storage pool id, passed to the base class, and a network object for a serializable
 * action.
 */
using System;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VdcAction
{
    [DataContract]
    public class AddNetworkStoragePoolParameters : StoragePoolParametersBase
    {
        /// <summary>
        /// DataMember is on the readonly field, so serialization goes through the field while
        /// Network stays read-only.
        /// </summary>
        [DataMember]
        private readonly network _network;
        public AddNetworkStoragePoolParameters(Guid storagePoolId, network net)
            : base(storagePoolId)
        {
            _network = net;
        }
        public network Network { get { return _network; } }
    }
}
