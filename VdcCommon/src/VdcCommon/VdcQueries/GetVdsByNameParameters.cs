/*
 * Carries one name string for a query, which is serialized through a readonly field.
 */
using System;
using System.Runtime.Serialization;

namespace VdcCommon.VdcQueries
{
    [DataContract]
    public class GetVdsByNameParameters : VdcQueryParametersBase
    {
        [DataMember]
        private readonly String _name;
        public GetVdsByNameParameters(String name)
        {
            // The name is stored as given, with no null or empty check.
            _name = name;
        }       
		public String Name
        {
            get { return _name; }
        }
    }
}
