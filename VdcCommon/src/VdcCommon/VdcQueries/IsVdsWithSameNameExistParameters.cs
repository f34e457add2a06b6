/*
 * Carries one name string for a query and reports UNDEFINED as the data type it returns.
 */
using System;
using System.Runtime.Serialization;

namespace VdcCommon.VdcQueries
{
    [DataContract]
    public class IsVdsWithSameNameExistParameters : VdcQueryParametersBase
    {
        [DataMember]
        private readonly String _vdsName;
        public IsVdsWithSameNameExistParameters(String vdsName)
        {
            _vdsName = vdsName;
        }

        /// <summary>
        /// This accessor returns the value stored in _vdsName.
        /// </summary>
        public String VmName
        {
            get { return _vdsName; }
        }

        /// <summary>
        /// queryType is ignored, and every query type gets UNDEFINED.
        /// </summary>
        public override RegisterableQueryReturnDataType GetReturnedDataTypeByVdcQueryType(VdcQueryType queryType)
        {
            return RegisterableQueryReturnDataType.UNDEFINED;
        }
    }
}
