/*
 * Carries a storage pool id and a dictionary that maps Guids to a string and a list of Guids, plus
 * an optional storage domain id.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcDAL;
using VdcUtils;

namespace VdcCommon.VDSCommands
{
    [DataContract]
    public class UpdateVMVDSCommandParameters : IrsBaseVDSCommandParameters
    {
        public UpdateVMVDSCommandParameters(Guid storagePoolId, Dictionary<Guid, KeyValuePair<string, List<Guid>>> infoDictionary)
            : base(storagePoolId)
        {
            // A null argument is replaced with an empty dictionary, so readers can enumerate
            // InfoDictionary without checking for null.
            InfoDictionary = infoDictionary ?? new Dictionary<Guid, KeyValuePair<string, List<Guid>>>();
        }

        [DataMember]
        public Dictionary<Guid, KeyValuePair<string, List<Guid>>> InfoDictionary { get; private set; }

        /// <summary>
        /// The constructor does not set this, so it stays Guid.Empty until a caller assigns it.
        /// </summary>
        [DataMember]
        public Guid StorageDomainId { get; set; }

    }
}
