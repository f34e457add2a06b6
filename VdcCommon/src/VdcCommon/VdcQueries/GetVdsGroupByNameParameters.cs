/*
 * Carries one name string for a query and reports IQUERYABLE as the data type it returns.
 */
using System;
using System.Runtime.Serialization;

namespace VdcCommon.VdcQueries
{
    [DataContract]
    public class GetVdsGroupByNameParameters : VdcQueryParametersBase
    {
        [DataMember]
        private readonly String _name;
        public GetVdsGroupByNameParameters(String name)
        {
            // The name is stored without a null or empty check.
            _name = name;
        }

        public String Name
        {
            get { return _name;}            
        }

        /// <summary>
        /// queryType is ignored, and every query type gets IQUERYABLE.
        /// </summary>
        public override RegisterableQueryReturnDataType GetReturnedDataTypeByVdcQueryType(VdcQueryType queryType)
        {
            return RegisterableQueryReturnDataType.IQUERYABLE;
        }
    }
}
