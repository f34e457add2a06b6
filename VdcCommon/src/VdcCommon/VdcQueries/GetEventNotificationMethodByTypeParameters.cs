using System;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VdcQueries
{
    /// <summary>
    /// The notification methods of one type.
    /// </summary>
    [DataContract]
    public class GetEventNotificationMethodByTypeParameters : VdcQueryParametersBase
    {
        [DataMember]
        private readonly EventNotificationMethods _methodType;

        public GetEventNotificationMethodByTypeParameters(EventNotificationMethods methodType)
        {
            // There is no return-type override, so the base class reports the result type for this
            // query.
            _methodType = methodType;
        }

        public EventNotificationMethods MethodType
        {
            get { return _methodType; }
        }

    }
}
