/*
 * Carries one Version as a query parameter; it is set once in the constructor, serialized through
 * its private field and exposed read-only.
 */
using System;
using System.Runtime.Serialization;

namespace VdcCommon.VdcQueries
{
    [DataContract]
    public class GetAllServerCpuListParameters : VdcQueryParametersBase
    {
        [DataMember]
        private readonly Version _version;

        public GetAllServerCpuListParameters(Version version)
        {
            _version = version;
        }

        public Version Version
        {
            get { return _version; }
        }
    }
}
