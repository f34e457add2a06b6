using System;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VdcQueries
{
    /// <summary>
    /// The event subscriptions of one user.
    /// </summary>
    [DataContract]
    public class GetEventSubscribersBySubscriberIdParameters : VdcQueryParametersBase
    {
        [DataMember]
        private readonly Guid _subscriberId;

        public GetEventSubscribersBySubscriberIdParameters(Guid subscriberId)
        {
            // The base class decides the return type, since there is no override.
            _subscriberId = subscriberId;
        }

        public Guid SubscriberId
        {
            get { return _subscriberId; }
        }

    }
}
