/*
 * Base class for queries that carry one Guid, which is serialized through a readonly field and
 * exposed as Id.
 */
using System;
using System.Runtime.Serialization;

namespace VdcCommon.VdcQueries
{
    [DataContract]
    public class GetMessagesByIdParametersBase : VdcQueryParametersBase
    {
        [DataMember]
        private readonly Guid _id;
        public GetMessagesByIdParametersBase(Guid id)
        {
            _id = id;
        }

        public Guid Id
        {
            get { return _id; }
        }
    }
}
