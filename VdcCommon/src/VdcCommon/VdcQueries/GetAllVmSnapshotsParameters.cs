/*
 * Carries a single Guid id for a query; it is fixed at construction and serialized through the
 * private field, not the getter.
 */
using System;
using System.Runtime.Serialization;

namespace VdcCommon.VdcQueries
{
    [DataContract]
    public class GetAllVmSnapshotsParameters : VdcQueryParametersBase
    {
        [DataMember]
        private readonly Guid _id;

        public GetAllVmSnapshotsParameters(Guid id)
        {
            _id = id;
        }

        public Guid Id
        {
            get { return _id; }
        }
    }
}
