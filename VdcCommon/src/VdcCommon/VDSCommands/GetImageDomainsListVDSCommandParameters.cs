/*
 * Carries a storage pool id, passed on to the base class, and an image group id that is fixed when
 * the object is built.
 */
using System;
using System.Runtime.Serialization;
using VdcDAL;
using VdcUtils;

namespace VdcCommon.VDSCommands
{
    [DataContract]
    public class GetImageDomainsListVDSCommandParameters : IrsBaseVDSCommandParameters
    {
        public GetImageDomainsListVDSCommandParameters(Guid storagePoolId, Guid imageGroupId)
            : base(storagePoolId)
        {
            this.ImageGroupId = imageGroupId;
        }

        /// <summary>
        /// The private setter means only the constructor or the serializer assigns this value.
        /// </summary>
        [DataMember]
        public Guid ImageGroupId { get; private set; }

        
    }
}
