/*
 * Carries one host name string for a query, which is serialized through a readonly field.
 */
using System;
using System.Runtime.Serialization;

namespace VdcCommon.VdcQueries
{
    [DataContract]
    public class GetVdsByHostParameters : VdcQueryParametersBase 
    {
        [DataMember]
        private readonly String _hostName;
        public GetVdsByHostParameters(String hostname)
        {
            // The name is stored as given, with no null or format check.
            _hostName = hostname;
        }

        public String HostName
        {
            get { return _hostName; }
        }        
    }
}
