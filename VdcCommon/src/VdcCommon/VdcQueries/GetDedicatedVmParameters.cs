/*
 * Carries a single int id for a query, fixed at construction and serialized under the private
 * field's name.
 */
using System.Runtime.Serialization;

namespace VdcCommon.VdcQueries
{
    [DataContract]
    public class GetDedicatedVmParameters : VdcQueryParametersBase
    {
        [DataMember]
        private readonly int _id;

        public GetDedicatedVmParameters(int id)
        {
            _id = id;
        }

        public int Id
        {
            get { return _id; }
        }
    }
}
