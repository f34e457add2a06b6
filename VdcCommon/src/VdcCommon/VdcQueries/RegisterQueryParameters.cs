/*
 * Bundles a query ID, a query type and that query's own parameter object into one serializable
 * parameter set. All three are assigned in the constructor and can be changed afterwards only by
 * subclasses.
 */
using System;
using System.Runtime.Serialization;

namespace VdcCommon.VdcQueries
{
    [DataContract]
    public class RegisterQueryParameters : VdcQueryParametersBase
    {
        [DataMember]
        public Guid QueryID { get; protected set; }
        
        [DataMember]
        public VdcQueryType QueryType { get; protected set; }

        /// <summary>
        /// Typed as the base class, so an instance of any parameter subclass can be nested here;
        /// the constructor does not reject null.
        /// </summary>
        [DataMember]
        public VdcQueryParametersBase QueryParams { get; protected set; }

        public RegisterQueryParameters(Guid queryID, VdcQueryType queryType, VdcQueryParametersBase queryParams)
        {
            QueryID = queryID;
            QueryType = queryType;
            QueryParams = queryParams;
        }

        /// <summary>
        /// Answers UNDEFINED without looking at queryType or at the nested QueryParams.
        /// </summary>
        public override RegisterableQueryReturnDataType GetReturnedDataTypeByVdcQueryType(VdcQueryType queryType)
        {
            return RegisterableQueryReturnDataType.UNDEFINED;
        }
    }
}
