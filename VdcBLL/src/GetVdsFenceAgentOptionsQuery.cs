/*
 * Returns a VdsFencingOptions built from the agent name and fencing options in the parameters.
 * When the agent is null or empty, or the options are null, it returns a default instance instead.
 */
using System;
using VdcCommon.VDSCommands;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcUtils;


namespace VdcBLL
{
    internal class GetVdsFenceAgentOptionsQuery : FencingQueryBase
    {
        internal GetVdsFenceAgentOptionsQuery(GetVdsFenceAgentOptionsParameters parameters)
            : base(parameters)
        {
        }

        protected override void ExecuteQueryCommand()
        {
            // Both inputs are required; if either is missing, the caller gets the default instance
            // rather than an error.
            if (String.IsNullOrEmpty(((GetVdsFenceAgentOptionsParameters)Parameters).Agent) || ((GetVdsFenceAgentOptionsParameters)Parameters).FencingOptions == null)
            {
                QueryReturnValue.ReturnValue = new VdsFencingOptions();
            }
            else
            {
                QueryReturnValue.ReturnValue = new VdsFencingOptions(((GetVdsFenceAgentOptionsParameters)Parameters).Agent, ((GetVdsFenceAgentOptionsParameters)Parameters).FencingOptions);
            }
        }
    }
}
