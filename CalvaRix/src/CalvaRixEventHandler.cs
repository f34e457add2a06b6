/*
 * Receives failure callbacks from the frontend and turns them into one static ErrorRecord that
 * callers read through LastErrorRecord, with each new failure overwriting the previous one.
 * Connection losses also reset the task-id list, clear the current user and write a yellow warning
 * to the console. Action failures take the command's InvocationInfo from a named data slot on the
 * calling thread to build the message header and position. Exceptions thrown inside a handler are
 * printed in red rather than passed back to the frontend.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Management.Automation;
using CalvaRix.Infrastructure;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcCommon.Users;
using VdcCommon.Errors;
using System.ServiceModel;
using VdcDAL;
using VdcCommon;
using static CalvaRix.Infrastructure.Factory;


namespace CalvaRix
{
    /// <summary>
    /// Represents an implementation of <see cref="VdcFrontend.IFrontendEventsHandler"/> interface.
    /// </summary>
    public class CalvaRixEventHandler : VdcFrontend.IFrontendEventsHandler
    {
        // Using an error message instead of TELVATIXStrings.V_SERVICE_DOWN that
        // is not visible for this assembly.
        private const string SERVICE_DOWN_MSG = "Service is down, or timeout exceeded.";

        /// <summary>
        /// Static, so it is shared by every instance and thread. Only the most recent failure
        /// survives until a caller reads or resets it.
        /// </summary>
        private static ErrorRecord _lastErrorRecord;

        /// <summary>
        /// Used on the automatic-login path. Unlike the manual path it stores no ErrorRecord, so
        /// LastErrorRecord keeps whatever error came before the disconnect.
        /// </summary>
        private static void HandleAutoConnectionClosed()
        {
            // The task-id list is replaced before the try block, so it is reset even if clearing
            // the user throws.
            PSCmdlet.TaskIdList = new List<Guid>();
            try
            {
                // When re-connection is down we assume the session is interpretable
                // Hence we don't need to re-login, and instead we make sure user is null
                // so a new session (well new user instance) is opened.
                BasePSCmdletBroker.GetInstance().CurrentVdcUser = null;
                VdcUtils.SessionContainer.Instance.SetData("VdcUser", null);

                PSCmdlet.WriteToConsole(SERVICE_DOWN_MSG, ConsoleColor.Yellow);
            }
            catch (Exception ex)
            {
                PSCmdlet.WriteToConsole(ex.Message, ConsoleColor.Red);
            }
        }

        /// <summary>
        /// Shared tail of the manual-login path. It clears only the broker's user; the caller
        /// handles the session entry.
        /// </summary>
        private static void HandleConnectionClosed()
        {
            BasePSCmdletBroker.GetInstance().CurrentVdcUser = null;
            PSCmdlet.TaskIdList = new List<Guid>();

            PSCmdlet.WriteToConsole(SERVICE_DOWN_MSG, ConsoleColor.Yellow);
        }

        /// <summary>
        /// A frontend event where when the frontend mead the connection to the service the connection was closed.
        /// </summary>
        public void ConnectionClosed(Exception ex)
        {
            try
            {
                if (VdcFrontend.Frontend.AutoLogIn)
                    HandleAutoConnectionClosed();
                else
                {
                    VdcUser user = (VdcUser)VdcUtils.SessionContainer.Instance.GetData("VdcUser");
                    // The session entry is cleared only when the frontend still reports a
                    // logged-in user and the session holds one. HandleConnectionClosed clears the
                    // broker user again either way.
                    if (VdcFrontend.Frontend.IsUserLoggedIn && user != null)
                    {
                        VdcUtils.SessionContainer.Instance.SetData("VdcUser", null);
                        BasePSCmdletBroker.GetInstance().CurrentVdcUser = null;
                    }

                    // Only the exception's message is carried into the record; its type and stack
                    // trace are not.
                    RuntimeException exception = new RuntimeException(ex.Message);
                    ErrorRecord err = new ErrorRecord(exception, "Connection Closed", ErrorCategory.CloseError, null);
                    
                    HandleConnectionClosed();
                    _lastErrorRecord = err;
                }
            }
            catch (Exception e)
            {
                PSCmdlet.WriteToConsole(e.Message, ConsoleColor.Red);
            }
        }
        /// <summary>
        /// A frontend event where a failure to run an action arised.
        /// </summary>
        public void RunActionFailed(List<VdcReturnValueBase> returnValues)
        {
            try
            {
                // A null list leaves the previous error record in place.
                if (returnValues != null)
                {
                    StringBuilder errorHeader = new StringBuilder();
                    // When the calling thread's named slot holds no InvocationInfo, the header
                    // becomes "Unknown command " and the position line is skipped.
                    InvocationInfo invInfo = (InvocationInfo)Thread.GetData(Thread.GetNamedDataSlot("CalvaRixError"));
                    errorHeader.Append(invInfo == null ? "Unknown command " : invInfo.InvocationName + " : ");
                    // Every CanDoActionMessages entry of every return value is appended on its own
                    // line. For example, a command named New-X with messages m1 and m2 gives
                    // "New-X : m1\nm2\n", followed by the position message.
                    foreach (VdcReturnValueBase returnValue in returnValues)
                    {
                        foreach (string message in returnValue.CanDoActionMessages)
                        {
                            errorHeader.Append( message + "\n");
                        }
                    }
                    if (invInfo != null)
                        errorHeader.Append(invInfo.PositionMessage + "\n");

                    RuntimeException exception = new RuntimeException(errorHeader.ToString());
                    ErrorRecord err = new ErrorRecord(exception, "RunActionFailed", ErrorCategory.InvalidOperation, null);
                    _lastErrorRecord = err;
                }
            }
            catch (Exception e)
            {
                PSCmdlet.WriteToConsole(e.Message, ConsoleColor.Red);
            }
        }

        /// <summary>
        /// A frontend event where there a failure upon executing an action has arised.
        /// </summary>
        public void RunActionExecutionFailed(VdcActionType actionType, VdcFault fault)
        {
            try
            {
                // A null fault leaves the previous error record in place.
                if (fault != null)
                {
                    StringBuilder errorHeader = new StringBuilder();
                    InvocationInfo invInfo = (InvocationInfo)Thread.GetData(Thread.GetNamedDataSlot("CalvaRixError"));
                    errorHeader.Append(invInfo == null ? "Unknown command " : invInfo.InvocationName + " : ");
                    errorHeader.Append(fault.Message);
                    // Details are added only when present. The first follows a "Details:" label
                    // and a tab, and each detail ends with a newline.
                    if (fault.Details != null && fault.Details.Count > 0)
                    {
                        errorHeader.Append("\nDetails:\t");
                        foreach (string m in fault.Details)
                        {
                            errorHeader.Append(m);
                            errorHeader.Append("\n");
                        }

                    }
                    if (invInfo != null)
                        errorHeader.Append(invInfo.PositionMessage + "\n");

                    RuntimeException exception = new RuntimeException(errorHeader.ToString());
                    ErrorRecord err = new ErrorRecord(exception, "RunActionExecutionFailed", ErrorCategory.OperationStopped, null);

                    _lastErrorRecord = err;
                }
            }
            catch (Exception e)
            {
                PSCmdlet.WriteToConsole(e.Message, ConsoleColor.Red);
            }
        }

        /// <summary>
        /// A frontend event where query has failed.
        /// </summary>
        public void RunQueryFailed(VdcQueryReturnValue returnValue)
        {
            try
            {
                if (returnValue != null)
                {
                    // The record's message is the server's exception string. A null return value
                    // records nothing.
                    RuntimeException exception = new RuntimeException(returnValue.ExceptionString);
                    ErrorRecord err = new ErrorRecord(exception, "RunQueryFailed", ErrorCategory.InvalidResult, null);
                    _lastErrorRecord = err;
                }
            }
            catch (Exception e)
            {
                PSCmdlet.WriteToConsole(e.Message, ConsoleColor.Red);
            }
        }


        /// <summary>
        /// Unlike ConnectionClosed, this path leaves the current user and session untouched and
        /// writes no console warning. It only resets the task ids and records the error.
        /// </summary>
        public void PublicConnectionClosed(Exception ex)
        {
            try
            {
                // do the same reset when private connection closed
                PSCmdlet.TaskIdList = new List<Guid>();
                RuntimeException exception = new RuntimeException(ex.Message);
                ErrorRecord err = new ErrorRecord(exception, "Public Services Connection Closed", ErrorCategory.CloseError, null);

                _lastErrorRecord = err;
            }
            catch (Exception e)
            {
                PSCmdlet.WriteToConsole(e.Message, ConsoleColor.Red);
            }
        }


        public SynchronizationContext GuiSynchronizationContext
        {
            // Always returns null, so no GUI synchronization context is offered.
            get { return null; }
        }

        /// <summary>
        /// Setting null clears the stored error, so the next read reflects only failures that come
        /// later.
        /// </summary>
        public static ErrorRecord LastErrorRecord
        {
            get { return _lastErrorRecord; }
            set { _lastErrorRecord = value; }
        }

    }
}
