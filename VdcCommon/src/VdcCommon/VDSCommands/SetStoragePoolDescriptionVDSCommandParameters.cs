using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VDSCommands
{
    /// <summary>
    /// Sets the description of a storage pool.
    /// </summary>
    [DataContract]
    public class SetStoragePoolDescriptionVDSCommandParameters : IrsBaseVDSCommandParameters
    {
        /// <summary>
        /// The pool id goes to the base class. Description is stored as given; null is not rejected
        /// here.
        /// </summary>
        public SetStoragePoolDescriptionVDSCommandParameters(Guid storagePoolId, string description)
            : base(storagePoolId)
        {
            Description = description;
        }

        [DataMember]
        public string Description { get; private set; }
    }
}
