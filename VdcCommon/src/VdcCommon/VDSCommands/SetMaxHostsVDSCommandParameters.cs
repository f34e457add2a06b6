using System;
using System.Runtime.Serialization;
using VdcDAL;
using VdcUtils;

namespace VdcCommon.VDSCommands
{
    [DataContract]
    public class SetMaxHostsVDSCommandParameters : IrsBaseVDSCommandParameters
    {
        /// <summary>
        /// No range check is made, so zero or negative counts are stored as given.
        /// </summary>
        public SetMaxHostsVDSCommandParameters(Guid storagePoolId, int maxHosts)
            : base(storagePoolId)
        {
            this.MaxHosts = maxHosts;
        }


        /// <summary>
        /// The private setter keeps the count fixed after construction.
        /// </summary>
        [DataMember]
        public int MaxHosts { get; private set; }
    }
}
