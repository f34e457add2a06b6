/*
 * Two static helpers run the fence-agent options query through the frontend and return the payload
 * cast to VdsFencingOptions. The first overload passes an agent and an options string; the second
 * uses parameterless query parameters. Each call waits for the query's return value before
 * returning.
 */
namespace UI.Common 
{
    public class FencingOptionsWrapper 
    {
        public static VdcCommon.VDSCommands.VdsFencingOptions GetFencingOptionsObject(string agent, string fenceOptions)
        {
            VdcCommon.VDSCommands.VdsFencingOptions fencingOptions = null;
            var returnValue = VdcFrontend.Frontend.RunQuery(VdcCommon.VdcQueries.VdcQueryType.GetVdsFenceAgentOptions, new VdcCommon.VdcQueries.GetVdsFenceAgentOptionsParameters(agent,fenceOptions));

            // A null reply or a null payload leaves the result null, so callers must check for
            // null; a payload of another type would throw on the cast.
            if ((returnValue != null) && (returnValue.ReturnValue != null))
            {
                fencingOptions = (VdcCommon.VDSCommands.VdsFencingOptions)returnValue.ReturnValue;
            }

            return fencingOptions;            
        }

        public static VdcCommon.VDSCommands.VdsFencingOptions GetFencingOptionsObject()
        {
            VdcCommon.VDSCommands.VdsFencingOptions fencingOptions = null;
            var returnValue = VdcFrontend.Frontend.RunQuery(VdcCommon.VdcQueries.VdcQueryType.GetVdsFenceAgentOptions, new VdcCommon.VdcQueries.GetVdsFenceAgentOptionsParameters());

            if ((returnValue != null) && (returnValue.ReturnValue != null))
            {
                fencingOptions = (VdcCommon.VDSCommands.VdsFencingOptions)returnValue.ReturnValue;
            }

            return fencingOptions;
        }
    }
}
