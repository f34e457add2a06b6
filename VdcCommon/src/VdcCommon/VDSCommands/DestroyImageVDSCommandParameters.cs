using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VDSCommands
{
    /// <summary>
    /// Destroys the listed images of an image group.
    /// </summary>
    [DataContract]
    public class DestroyImageVDSCommandParameters : StoragePoolDomainAndGroupIdBaseVDSCommandParameters
    {
        /// <summary>
        /// imageList is stored by reference; an empty or null list is kept as given. Nothing here
        /// checks that its images belong to the group.
        /// </summary>
        public DestroyImageVDSCommandParameters(Guid storagePoolId, Guid storageDomainId, Guid imageGroupId, List<Guid> imageList, bool postZero, bool force, string compatibilityVersion)
            : base(storagePoolId, storageDomainId, imageGroupId)
        {
            ImageList = imageList;
            PostZero = postZero;
            Force = force;
            CompatibilityVersion = compatibilityVersion;
        }

        [DataMember]
        public List<Guid> ImageList { get; private set; }

        [DataMember]
        public bool PostZero { get; private set; }

        [DataMember]
        public bool Force { get; private set; }
    }
}
