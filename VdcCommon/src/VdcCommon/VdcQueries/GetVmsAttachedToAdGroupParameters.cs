/*
 * Carries one Guid for a query, which is serialized through a readonly field and exposed read-only
 * as Id.
 */
using System;
using System.Runtime.Serialization;
namespace VdcCommon.VdcQueries
{
    [DataContract]
    public class GetVmsAttachedToAdGroupParameters : VdcQueryParametersBase
    {
        [DataMember]
        private readonly Guid _id;
        public GetVmsAttachedToAdGroupParameters(Guid id)
        {
            _id = id;
        }
        public Guid Id
        {
            get { return _id; }
        }
    }
}
