/*
 * Carries one Guid for a query and exposes it as VmId.
 */
using System;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VdcQueries
{
    [DataContract]
    public class GetUsersByVmidParameters : VdcQueryParametersBase
    {
        /// <summary>
        /// The serializer writes this readonly field, and VmId is only a read-only view of it.
        /// </summary>
        [DataMember]
        private readonly Guid _id;

        public GetUsersByVmidParameters(Guid id)
        {
            _id = id;
        }
        public Guid VmId
        {
            get { return _id; }
        }
    }
}
