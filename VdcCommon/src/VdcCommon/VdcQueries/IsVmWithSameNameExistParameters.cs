/*
 * Carries one VM name for a query, fixed at construction, and reports UNDEFINED as the returned
 * data type for every query type; a null name is stored as is.
 */
using System.Runtime.Serialization;

namespace VdcCommon.VdcQueries
{
    [DataContract]
    public class IsVmWithSameNameExistParameters : VdcQueryParametersBase
    {
        [DataMember]
        private readonly string _vmName;

        public IsVmWithSameNameExistParameters(string vmName)
        {
            _vmName = vmName;
        }

        public string VmName
        {
            get { return _vmName; }
        }
        public override RegisterableQueryReturnDataType GetReturnedDataTypeByVdcQueryType(VdcQueryType queryType)
        {
            return RegisterableQueryReturnDataType.UNDEFINED;
        }
    }
}
