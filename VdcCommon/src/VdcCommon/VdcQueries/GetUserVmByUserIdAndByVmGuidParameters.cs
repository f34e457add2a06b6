/*
 * Carries a user Guid and a VM Guid for a query, and reports UNDEFINED as the data type it
 * returns.
 */
using System;
using System.Runtime.Serialization;

namespace VdcCommon.VdcQueries
{
    [DataContract]
    public class GetUserVmByUserIdAndByVmGuidParameters : VdcQueryParametersBase
    {
        [DataMember]
        private readonly Guid _userId;
        [DataMember]
        private readonly Guid _vmId;

        /// <summary>
        /// The user id comes first and the VM id second, and both Guids have the same type, so
        /// swapped arguments still compile.
        /// </summary>
        public GetUserVmByUserIdAndByVmGuidParameters(Guid userId, Guid vmId)
        {
            _userId = userId;
            _vmId = vmId;
        }

        public Guid UserId
        {
            get { return _userId; }
        }

        public Guid VmId
        {
            get { return _vmId; }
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
