/*
 * Carries one user Guid for a query and reports IQUERYABLE as the data type it returns.
 */
using System;
using System.Runtime.Serialization;

namespace VdcCommon.VdcQueries
{
    [DataContract]
    public class GetDbUserByUserIdParameters : VdcQueryParametersBase
    {
        [DataMember]
        private readonly Guid _id;
        public GetDbUserByUserIdParameters(Guid id)
        {
            _id = id;
        }

        /// <summary>
        /// This exposes _id under the name UserId.
        /// </summary>
        public Guid UserId
        {
            get { return _id; }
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
