/*
 * Query parameters naming a fence agent and its options string, both kept as serialized
 * auto-properties with public setters.
 */
using System.Runtime.Serialization;

namespace VdcCommon.VdcQueries
{
    [DataContract]
    public class GetVdsFenceAgentOptionsParameters : VdcQueryParametersBase
    {
        /// <summary>
        /// Leaves both Agent and FencingOptions null until they are assigned.
        /// </summary>
        public GetVdsFenceAgentOptionsParameters()
        {
        }

        public GetVdsFenceAgentOptionsParameters(string agent, string fencingOptions)
        {
            Agent = agent;
            FencingOptions = fencingOptions;

        }

        [DataMember]
        public string Agent { get; set; }

        /// <summary>
        /// Here FencingOptions is a plain string rather than a VdsFencingOptions object.
        /// </summary>
        [DataMember]
        public string FencingOptions { get; set; }

        public override RegisterableQueryReturnDataType GetReturnedDataTypeByVdcQueryType(VdcQueryType queryType)
        {
            return RegisterableQueryReturnDataType.IQUERYABLE;
        }
    }
}
