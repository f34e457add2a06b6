using System;
using System.Collections.Generic;
using System.Web;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcFrontend;
using TalmeNo.WebUtils;

namespace WebUtils
{
    /// <summary>
    /// a class that should be used to Run frontEnd Actions. 
    /// the reason for that is that when the virtual Desktop System is down - running
    /// frontend actions will reset the IIS in addition to getting stuck.
    /// to avoid it the Session Should Have a DontAccessBackend Flag.
    /// </summary>
    public class ActionsGeneral
    {
        /// <summary>
        /// the only method that should be used to run actions
        /// can be susceptible to multiple usage scenario.
        /// to use othe approaches use GetErrorMessage with the Frontend.Instance maintained dictionary
        /// </summary>
        /// <param name="vdcActionType">the action type to be done</param>
        /// <param name="vdcActionParams">A VdcActionParametersBase object that bears 
        /// all necessary arguments for the specific action.</param>
        /// <returns>Action result</returns>
        public static VdcReturnValueBase RunAFrontendAction(VdcActionType vdcActionType, VdcActionParametersBase vdcActionParams)
        {
            // A missing flag counts as false; a value that is not a bool would throw on the cast.
            if (HttpContext.Current.Session[CommonWebConf.SessionDontAccessBackend] != null && (bool)HttpContext.Current.Session[CommonWebConf.SessionDontAccessBackend])
            {
                // Callers get null and have to handle it the same way as a failed call.
                return null;
            }
            return Frontend.RunAction(vdcActionType, vdcActionParams);
        }

        /// <summary>
        /// the only method that should be used to run actions
        /// can be susceptible to multiple usage scenario.
        /// to use othe approaches use GetErrorMessage with the Frontend.Instance maintained dictionary
        /// </summary>
        /// <param name="vdcActionType">the action type to be done</param>
        /// <param name="vdcActionParams">A VdcActionParametersBase object that bears 
        /// all necessary arguments for the specific action.</param>
        /// <param name="messages">an out paramter that contains the error or warning if any</param>
        /// <returns>true if the action returned true to CanDo</returns>
        public static bool RunFrontendAction(VdcActionType vdcActionType, VdcActionParametersBase vdcActionParams, out List<string> messages)
        {
            VdcReturnValueBase vdcReturnValue;
            return RunFrontendAction(vdcActionType, vdcActionParams, out messages, out vdcReturnValue);
        }

        /// <summary>
        /// the only method that should be used to run actions
        /// can be susceptible to multiple usage scenario.
        /// to use othe approaches use GetErrorMessage with the Frontend.Instance maintained dictionary
        /// </summary>
        /// <param name="vdcActionType">the action type to be done</param>
        /// <param name="vdcActionParams">A VdcActionParametersBase object that bears 
        /// all necessary arguments for the specific action.</param>
        /// <param name="messages">an out paramter that contains the error or warning if any</param>
        /// <param name="vdcReturnValue">the returnValue of the action</param>
        /// <returns>true if the action returned true to CanDo</returns>
        public static bool RunFrontendAction(VdcActionType vdcActionType, VdcActionParametersBase vdcActionParams, out List<string> messages, out VdcReturnValueBase vdcReturnValue)
        {
            if (HttpContext.Current.Session[CommonWebConf.SessionDontAccessBackend] != null && (bool)HttpContext.Current.Session[CommonWebConf.SessionDontAccessBackend])
            {
                // An empty return value and an empty list are given here, never null, so callers
                // can always read the out values.
                vdcReturnValue = new VdcReturnValueBase();
                messages = new List<string>();
                return false;
            }

            vdcReturnValue = Frontend.RunAction(vdcActionType, vdcActionParams);

            // A null result from the backend counts as failure.
            bool ret = (vdcReturnValue != null) && vdcReturnValue.CanDoAction;
            // Messages are filled only when CanDoAction is false; on success the list is empty.
            messages = GetRunActionMessages(vdcReturnValue);

            return ret;
        }

        /// <summary>
        /// the only method that should be used to run queries
        /// can be susceptible to multiple usage scenario.
        /// to use othe approaches use GetErrorMessage with the Frontend.Instance maintained dictionary
        /// </summary>
        /// <param name="vdcQueryType">the query type to be ran</param>
        /// <param name="parameters">A VdcQueryParametersBase object that bears 
        /// all necessary arguments for the specific action.</param>
        /// <returns>query result</returns>
        public static VdcQueryReturnValue RunFrontendQuery(VdcQueryType vdcQueryType, VdcQueryParametersBase parameters)
        {
            if (HttpContext.Current.Session[CommonWebConf.SessionDontAccessBackend] != null && (bool)HttpContext.Current.Session[CommonWebConf.SessionDontAccessBackend])
            {
                return null;
            }
            return Frontend.RunQuery(vdcQueryType, parameters);
        }

        /// <summary>
        /// Same gate as RunFrontendQuery, but it uses the public query entry point.
        /// </summary>
        public static VdcQueryReturnValue RunFrontendPublicQuery(VdcQueryType vdcQueryType, VdcQueryParametersBase parameters)
        {
            if (HttpContext.Current.Session[CommonWebConf.SessionDontAccessBackend] != null && (bool)HttpContext.Current.Session[CommonWebConf.SessionDontAccessBackend])
            {
                return null;
            }
            return Frontend.RunPublicQuery(vdcQueryType, parameters);
        }

        private static List<string> GetRunActionMessages(VdcReturnValueBase vrvb)
        {
            List<String> ret = new List<string>();
            if ((vrvb != null) && (!vrvb.CanDoAction))
            {
                // The backend's own list is returned, not a copy, so changing it changes the
                // return value too.
                ret = vrvb.CanDoActionMessages;
            }
            return ret;
        }
    }
}
