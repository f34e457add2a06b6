using System;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VdcAction
{
    /// <summary>
    /// Moves a host to non-operational for the given reason; SaveToDb saves the status, and
    /// StorageDomainId names the domain the host cannot reach when that is the reason.
    /// </summary>
    [DataContract]
    public class SetNonOperationalVdsParameters : VdsActionParameters
    {
        [DataMember]
        private readonly VdsMovedToNonOperationalType _type;

        public SetNonOperationalVdsParameters(int vdsId, VdsMovedToNonOperationalType type)
            : base(vdsId)
        {
            _type = type;
        }

        public VdsMovedToNonOperationalType Type
        {
            get { return _type; }
        }

        [DataMember]
        public bool SaveToDb { get; set; }

        [DataMember]
        public Guid StorageDomainId { get; set; }
    }
}
