/*
 * Adds a CPU name to the version-only parameters. Both values are fixed at construction,
 * serialized through their private fields and only readable afterwards.
 */
using System;
using System.Runtime.Serialization;

namespace VdcCommon.VdcQueries
{
    [DataContract]
    public class GetAvailableClustersByServerCpuParameters : GetAllServerCpuListParameters
    {
        [DataMember]
        private readonly string _cpuName;
       
        public GetAvailableClustersByServerCpuParameters(string cpuName, Version version)
            :base(version)
        {
            _cpuName = cpuName;
        }

        public string CpuName
        {

            get { return _cpuName; }
        }
    }
}
