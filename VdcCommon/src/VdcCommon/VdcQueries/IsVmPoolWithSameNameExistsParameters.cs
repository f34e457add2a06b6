/*
 * Query parameters that carry a single VM pool name, fixed at construction.
 */
using System.Runtime.Serialization;

namespace VdcCommon.VdcQueries
{
    [DataContract]
    public class IsVmPoolWithSameNameExistsParameters : VdcQueryParametersBase
    {
        public IsVmPoolWithSameNameExistsParameters(string vmPoolName)
        {
            // The name is stored as given; a null or empty name is not rejected.
            _vmPoolName = vmPoolName;
        }

        [DataMember] private readonly string _vmPoolName;

        public string VmPoolName => _vmPoolName;


        /// <summary>
        /// Answers UNDEFINED for any query type.
        /// </summary>
        public override RegisterableQueryReturnDataType GetReturnedDataTypeByVdcQueryType(VdcQueryType queryType)
        {
            return RegisterableQueryReturnDataType.UNDEFINED;
        }
    }

}
