/*
 * Defines two parameter classes of identical shape, each carrying one int id fixed at construction
 * and serialized through its private field; they differ only in their type name.
 */
using System.Runtime.Serialization;

namespace VdcCommon.VdcQueries
{
    [DataContract]
    public class GetVmsRunningOnVDSParameters : VdcQueryParametersBase
    {
        [DataMember]
        private readonly int _id;

        public GetVmsRunningOnVDSParameters(int id)
        {
            _id = id;
        }

        public int Id
        {
            get { return _id; }
        }
    }

    [DataContract]
    public class GetVmsRunningOnVDSCountParameters : VdcQueryParametersBase
    {
        [DataMember]
        private readonly int _id;

        public GetVmsRunningOnVDSCountParameters(int id)
        {
            _id = id;
        }

        public int Id
        {
            get { return _id; }
        }
    }
}
