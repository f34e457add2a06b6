/*
 * Query parameters with no fields of their own, reporting an UNDEFINED return data type for every
 * query.
 */
namespace VdcCommon.BusinessEntities {
    
    
    public class GetUserVmByUserIdAndByVmGuidParameters : VdcQueryParametersBase {
        
        private GetUserVmByUserIdAndByVmGuidParameters() {
        }

        /// <summary>
        /// queryType is never read, so all query types get the same result.
        /// </summary>
        public override RegisterableQueryReturnDataType GetReturnedDataTypeByVdcQueryType(VdcQueryType queryType) {
            return RegisterableQueryReturnDataType.UNDEFINED;
        }
    }
}
