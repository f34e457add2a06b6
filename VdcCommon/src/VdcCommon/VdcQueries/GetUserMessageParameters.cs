/*
 * Carries one Guid for a query and reports UNDEFINED as the data type it returns.
 */
using System;
using System.Runtime.Serialization;

namespace VdcCommon.VdcQueries
{
    [DataContract]
    public class GetUserMessageParameters : VdcQueryParametersBase
    {
        [DataMember]
        private readonly Guid _id;

        public GetUserMessageParameters(Guid id)
        {
            _id = id;
        }

        public Guid Id
        {
            get { return _id; }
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
