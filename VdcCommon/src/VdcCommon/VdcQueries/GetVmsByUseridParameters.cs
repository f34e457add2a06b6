/*
 * Carries one Guid for a query, which is serialized through a readonly field and exposed as
 * UserId.
 */
using System;
using System.Runtime.Serialization;

namespace VdcCommon.VdcQueries
{
    [DataContract]
    public class GetVmsByUseridParameters : VdcQueryParametersBase
    {
        [DataMember]
        private readonly Guid _id;

        public GetVmsByUseridParameters(Guid id)
        {
            _id = id;
        }
        public Guid UserId
        {
            get { return _id; }
        }
    }
}
