/*
 * Carries one Guid for a query and reports IQUERYABLE as the data type it returns.
 */
using System;
using System.Runtime.Serialization;
namespace VdcCommon.VdcQueries
{
    [DataContract]
    public class GetAdGroupByIdParameters : VdcQueryParametersBase
    {
        /// <summary>
        /// The serializer writes the readonly field directly, and Id only exposes it.
        /// </summary>
        [DataMember]
        private readonly Guid _id;
        public GetAdGroupByIdParameters(Guid id)
        {
            _id = id;
        }
        public Guid Id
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
