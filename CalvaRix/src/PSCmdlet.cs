/*
 * Base for the CalvaRix cmdlets: it wraps a subclass's QProcessRecord in the PowerShell
 * BeginProcessing, ProcessRecord and EndProcessing cycle, makes sure a backend user is logged in,
 * and defers errors to the end of the command. BeginProcessing stores the invocation in a named
 * thread data slot, logs in and loads the polling rate. ProcessRecord and the user lookup read
 * that slot back, and ProcessRecord turns any exception into CalvaRixEventHandler.LastErrorRecord.
 * EndProcessing raises that record as a terminating error. RunAction can block, polling task
 * statuses until every task finishes, an error appears or the timeout passes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Resources;
using System.ServiceModel;
using System.ServiceProcess;
using System.Text;
using System.Threading;

using System.Management.Automation;
using System.Management.Automation.Runspaces;
using VdcDAL;
using VdcCommon.Interfaces;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcCommon.AsyncTasks;
using VdcCommon.Users;
using VdcCommon.Errors;
using VdcFrontend;
using VdcUtils;
using UI.Common;
using static CalvaRix.Infrastructure.Factory;

namespace CalvaRix {
    public abstract class PSCmdlet : CalvaRix.Infrastructure.BasePSCmdlet {

        #region Members
        /// <summary>
        /// Set in ProcessRecord and read in EndProcessing, where a stored error is dropped instead
        /// of raised when the last command was logout.
        /// </summary>
        private string _lastCommand;

        // Time interval between Async task polling
        private static int _AsyncTaskPollingRate;

        // Time to wait for async action completion. After this time end of polling for finish
        private TimeSpan _asyncTimeOut = new TimeSpan(0, Config.GetValue<int>(ConfigValues.PSAsyncActionTimeOutInMinutes), 0);
        //remember start time so we can capture and compare with polling
        private DateTime _asyncActionStartTime = DateTime.UtcNow;

        /// <summary>
        /// When false, WaitForTasksCompletion never raises a timeout and polls until the tasks
        /// finish or fail.
        /// </summary>
        private bool _monitorAsyncTimeOut = true;
        /// <summary>
        /// Static cache shared by all cmdlet instances, filled on the first read of
        /// CertificateFingerPrint.
        /// </summary>
        private static string _certificateFingerPrint;
        private static System.ConsoleColor _debugColor = System.ConsoleColor.Green;
        #endregion Members

        /// <summary>
        /// Subclasses put their work here. ProcessRecord calls it only when a user is known, or for
        /// login, or for logout while logged in, and collects any exception it throws.
        /// </summary>
        protected abstract void QProcessRecord();
        /// <summary>
        /// Supplies the error id string that every ThrowError helper below puts in its ErrorRecord.
        /// </summary>
        protected abstract string getErrorType();


        #region Async Parameters

        /// <summary>
        /// When set, RunAction returns without waiting and leaves the backend task ids in the
        /// static TaskIdList.
        /// </summary>
        [Parameter(
           Mandatory = false,
           ValueFromPipelineByPropertyName = true,
           HelpMessage = "Async")]
        public SwitchParameter Async {
            get;
            set;
        }

        /// <summary>
        /// Whole minutes only. The setter builds minutes and the getter truncates TotalMinutes, so
        /// a 90-second span would read back as 1. The default comes from the
        /// PSAsyncActionTimeOutInMinutes config value.
        /// </summary>
        [Parameter(
           Mandatory = false,
           ValueFromPipelineByPropertyName = true,
           HelpMessage = "Time to wait for action accomplishing.")]
        public int AsyncTimeOut {
            get { return (int)_asyncTimeOut.TotalMinutes; }
            set { _asyncTimeOut = new TimeSpan(0, value, 0); }
        }

        protected bool MonitorAsyncTimeOut {
            get { return _monitorAsyncTimeOut; }
            set { _monitorAsyncTimeOut = value; }
        }

        /// <summary>
        /// Static, so it is shared across every cmdlet in the process. Each async RunAction
        /// overwrites the ids left by the previous one.
        /// </summary>
        public static List<Guid> TaskIdList { get; set; }

        #endregion Async Parameters


        #region Ctor
        /// <summary>
        /// Runs once, before the type is first used, so configuration and the events handler are
        /// set up before any cmdlet runs.
        /// </summary>
        static PSCmdlet() {
            Init();
        }

        /// <summary>
        /// Failures are logged and printed in red but not rethrown, so the type still loads if
        /// setup fails.
        /// </summary>
        private static void Init() {
            try {
                Config.ConfigUtils = new AppConfigUtils();
                CalvaRixEventHandler eventsHandler = new CalvaRixEventHandler();
                
                // Init Frontend with EventsHandler
                Frontend.InitEventsHandler(eventsHandler);
            } catch (Exception e) {
                QLogger.Instance.Error(e);
                WriteToConsole(e.StackTrace, ConsoleColor.Red);
            }
        }
        #endregion Ctor

        /// <summary>
        /// An empty or null value is not cached, so such a value triggers the query again on every
        /// read.
        /// </summary>
        public static string CertificateFingerPrint {
            get {
                if (string.IsNullOrEmpty(_certificateFingerPrint)) {
                    VdcQueryReturnValue ret = Frontend.RunQuery(VdcQueryType.GetConfigurationValue,
                        new GetConfigurationValueParameters(ConfigurationValues.CertificateFingerPrint));
                    _certificateFingerPrint = (string)ret.ReturnValue;
                }
                return _certificateFingerPrint;
            }
        }

        /// <summary>
        /// The previous console color is restored after the line is written, so later output keeps
        /// its color.
        /// </summary>
        public static void WriteToConsole(string errorMessage, ConsoleColor color) {
            ConsoleColor origcolor = Console.ForegroundColor;
            Console.ForegroundColor = color;
            Console.WriteLine(errorMessage);
            Console.ForegroundColor = origcolor;
        }

        /// <summary>
        /// Null or empty input is returned as is, without calling Decrypt.
        /// </summary>
        public static string GetEncryptedValue(string encryptedValue, string encryptionPassword) {
            string decryptedValue = encryptedValue;
            if (!string.IsNullOrEmpty(decryptedValue)) {
               decryptedValue = ClientSideEncryptionUtils.Decrypt(encryptedValue, encryptionPassword);
            }
            return decryptedValue; 
       }

        /// <summary>
        /// Returns the first domain in the backend list, or null when the query fails or the list
        /// is empty.
        /// </summary>
        internal string GetDeafultDomain() {
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetDomainList, new VdcQueryParametersBase());
            if (retVal != null && retVal.Succeeded) {
                List<string> domainsList = (List<string>)retVal.ReturnValue;
                if (domainsList.Count > 0) {
                    return domainsList[0];
                }
            }
            return null;
        }

        /// <summary>
        /// Skipped and reported as running when the IsInCLITest config value is true. Otherwise a
        /// stopped service yields a warning and false.
        /// </summary>
        protected bool IsServiceRunning(string serviceName, string msg) {
            bool bRunningService = true;
            if (!Config.GetValue<bool>(ConfigValues.IsInCLITest)) {
                ServiceController service = new ServiceController(serviceName);
                if (service.Status != ServiceControllerStatus.Running) {
                    bRunningService = false;
                    WriteWarning(serviceName + " is not running\n" + msg);
                }
            }
            return bRunningService;
        }

        /// <summary>
        /// The login state lives in the broker's single shared instance, not in this cmdlet, so
        /// every cmdlet sees the same logged-in user.
        /// </summary>
        internal static bool LogInUserIfNotLoggedIn(string CurrentCommand) {
            return BasePSCmdletBroker.GetInstance().LogInUserIfNotLoggedIn(CurrentCommand);
        }

        protected override void BeginProcessing() {
            try {
                LocalDataStoreSlot slot = Thread.GetNamedDataSlot(CALVARIX_ERROR);
                if (slot == null) {
                    Thread.AllocateNamedDataSlot(CALVARIX_ERROR);
                    slot = Thread.GetNamedDataSlot(CALVARIX_ERROR);
                }
                // The invocation is kept per thread so that CurrentVdcUser and ProcessRecord can
                // find the command name later in the same command.
                Thread.SetData(slot, MyInvocation);

                //Save Information about the Call
                string CallCmdletName = MyInvocation.InvocationName.ToUpper();

                WriteCommandDebug();

                // Login and logout skip both the automatic login and the polling-rate setup.
                if (CallCmdletName != LOGIN_CMD && CallCmdletName != LOGOUT_CMD) {
                    LogInUserIfNotLoggedIn(CallCmdletName);
                    SetRefreshRate();
                }
            } 
            catch (BackendLoginException) {
                InvocationInfo obj =
                    (InvocationInfo)Thread.GetData(Thread.GetNamedDataSlot(CALVARIX_ERROR));
                // A failed login while the command is logout is only a warning; any other command
                // gets a SecurityError.
                if(obj != null && obj.InvocationName.ToUpper() == LOGOUT_CMD){
                    WriteWarning("User was already logged out.");
                }else{
                    WriteError(new ErrorRecord(new Exception("Login failed, Please check user credentials."), "Failed to login user", ErrorCategory.SecurityError, null));
                }
            }
            catch (Exception) {
                // These errors are non-terminating, so ProcessRecord still runs; it then skips
                // QProcessRecord if no user is known.
                WriteError(new ErrorRecord(new System.TimeoutException("Please check VDC service availability"), "Can't initialize the TalmeNo engine", ErrorCategory.ObjectNotFound, null));
            }
        }

        /// <summary>
        /// Converts the configured rate from seconds to milliseconds. A value of "5" becomes 5000
        /// and an unparsable value falls back to 10000. A stored 0, from a missing result or a
        /// configured 0, makes the next BeginProcessing query again.
        /// </summary>
        private static void SetRefreshRate() {
            if (_AsyncTaskPollingRate == 0) {
                VdcQueryReturnValue retVal =
                Frontend.RunQuery(VdcQueryType.GetConfigurationValue,
                new GetConfigurationValueParameters(ConfigurationValues.AsyncTaskPollingRate));
                if(retVal != null && retVal.ReturnValue != null){
                    _AsyncTaskPollingRate = int.TryParse(retVal.ReturnValue.ToString(), out _AsyncTaskPollingRate) ? _AsyncTaskPollingRate * 1000 : 10000;
                }
            }
        }

        /// <summary>
        /// Sealed, so subclasses cannot skip the login gate or the error capture and must use
        /// QProcessRecord.
        /// </summary>
        protected sealed override void ProcessRecord() {
            try {
                InvocationInfo obj =
                    (InvocationInfo)Thread.GetData(Thread.GetNamedDataSlot(CALVARIX_ERROR));
                String CallCmdletName = obj.InvocationName.ToUpper();
                _lastCommand = CallCmdletName;
                // If no user is known and the command is neither login nor an allowed logout,
                // nothing runs and no error is recorded.
                if (CurrentVdcUser != null || CallCmdletName == LOGIN_CMD ||
                    (Frontend.IsUserLoggedIn && CallCmdletName == LOGOUT_CMD)) {
                    QProcessRecord();
                }
            }

            catch(FaultException<VdcFault> fault ){
                // The fault's message and error code become the deferred record, which
                // EndProcessing raises.
                Exception ex = new Exception(fault.Detail.Message);
                CalvaRixEventHandler.LastErrorRecord =
                new ErrorRecord(ex, fault.Detail.ErrorCode.ToString(), ErrorCategory.NotSpecified, null);
            }
            catch (BackendException be) {
                // For BackendException the record keeps the outer exception, labeled by
                // getExceptionName.
                string errorText = getExceptionName(be);
                //drig down to the most nested exception
                Exception ex = be.InnerException;
                while (ex != null && ex.InnerException != null) {
                    ex = ex.InnerException;
                }
                CalvaRixEventHandler.LastErrorRecord =
                new ErrorRecord(be, errorText, ErrorCategory.NotSpecified, null);
            }
            catch (Exception ee) {
                // The label comes from the outermost exception, while the record carries the
                // innermost one.
                string errorText = getExceptionName(ee);
                while (ee.InnerException != null) {
                    ee = ee.InnerException;
                }
                CalvaRixEventHandler.LastErrorRecord =
                new ErrorRecord(ee, errorText, ErrorCategory.NotSpecified, null);
            }

        }
        /// <summary>
        /// The stored record is cleared before it is raised, so the next command does not raise it
        /// again. After logout it is simply discarded.
        /// </summary>
        protected override void EndProcessing() {

            try {
                if (CalvaRixEventHandler.LastErrorRecord != null) {
                    if (_lastCommand != LOGOUT_CMD) {
                        ErrorRecord errorRecord = CalvaRixEventHandler.LastErrorRecord;
                        CalvaRixEventHandler.LastErrorRecord = null;
                        ThrowTerminatingError(errorRecord);
                    }
                    CalvaRixEventHandler.LastErrorRecord = null;
                }

            }
            catch (Exception ee) {
                // Any exception from the lines above is raised again here with its innermost
                // cause.
                string errorText = getExceptionName(ee);
                while (ee.InnerException != null) {
                    ee = ee.InnerException;
                }
                ThrowTerminatingError(new ErrorRecord(ee, errorText, ErrorCategory.NotSpecified, null));
            }
        }

        internal static VdcQueryReturnValue RunSearch(VdcCommon.Interfaces.SearchType SearchType, string serachParams) {
            return Frontend.RunQuery(VdcQueryType.Search, new SearchParameters(serachParams, SearchType));
        }

        /// <summary>
        /// ForceSynconized is set on the caller's parameter object before it is sent.
        /// </summary>
        public VdcReturnValueBase RunAction(VdcActionType actionType, VdcActionParametersBase parameter) {
            //tell VdcActionParameterBase that this action must be synconized whenever possible
            parameter.ForceSynconized = true;
            VdcReturnValueBase retVal = Frontend.RunAction(actionType, parameter);
            if (retVal != null) 
            {
                if (!Async) {
                    // The timeout is measured from this moment. With a 10-minute AsyncTimeOut,
                    // polling raises the timeout error once 10 minutes have passed since the
                    // action returned.
                    _asyncActionStartTime = DateTime.UtcNow;
                    if (retVal.HasAsyncTasks) {
                        WaitForTasksCompletion(retVal.TaskIdList);
                    }
                } else {
                    // In async mode the ids are only stored, and no waiting or error checking
                    // takes place.
                    TaskIdList = retVal.TaskIdList;
                }
            }
            return retVal;
        }


        /// <summary>
        /// The template's domain is left unchanged when the config value is missing.
        /// </summary>
        public static void SetDomain(VmTemplate template) {
            VdcQueryReturnValue retVal =
                Frontend.RunQuery(VdcQueryType.GetConfigurationValue, new GetConfigurationValueParameters(ConfigurationValues.VirtualMachineDomainName));

            if (retVal != null && retVal.ReturnValue != null) {
                template.domain = retVal.ReturnValue.ToString();
            }
        }

        /// <summary>
        /// Each call opens a new runspace, apart from the caller's session, so the caller's
        /// variables are not visible to the command. Each result is written on its own line using
        /// ToString.
        /// </summary>
        public static string RunCommand(string command,
                IDictionary<string, object> dictionary) {
            Runspace runSpace = RunspaceFactory.CreateRunspace();
            runSpace.Open();
            Command cmd = new Command(command);
            foreach (KeyValuePair<string, object> entry in dictionary) {
                cmd.Parameters.Add(entry.Key, entry.Value);
            }
            PowerShell pipeline = PowerShell.Create(); pipeline.Runspace = runSpace;
            pipeline.Commands.AddCommand(cmd);
            Collection<PSObject> results = pipeline.Invoke();
            runSpace.Close();
            StringBuilder sb = new StringBuilder();
            foreach (PSObject obj in results) {
                sb.AppendLine(obj.ToString());
            }
            return sb.ToString();
        }

        protected static bool canDoAction(IBackend instance, VdcActionType actionType, object objParam, out string error) {
            error = String.Empty;
            return true;
        }

        /// <summary>
        /// Every ThrowError helper below raises a terminating error with getErrorType as its id;
        /// they differ only in exception type and category.
        /// </summary>
        protected void ThrowErrorInvalidInput(string message, object targetObject) {
            ThrowTerminatingError(new ErrorRecord(new ArgumentException(message), getErrorType(), ErrorCategory.InvalidArgument, targetObject));
        }

        protected void ThrowErrorInvalidOperation(string message, object targetObject) {
            ThrowTerminatingError(new ErrorRecord(new InvalidOperationException(message), getErrorType(), ErrorCategory.InvalidOperation, targetObject));
        }

        protected void ThrowErrorInvalidData(string message, object targetObject) {
            ThrowTerminatingError(new ErrorRecord(new Exception(message), getErrorType(), ErrorCategory.InvalidData, targetObject));
        }

        protected void ThrowErrorInvalidArgument(string message, object targetObject) {
            ThrowTerminatingError(new ErrorRecord(new ArgumentException(message), getErrorType(), ErrorCategory.InvalidArgument, targetObject));
        }

        protected void ThrowErrorInvalidParameterSet() {
            ThrowTerminatingError(new ErrorRecord(new Exception("Bad ParameterSetName"), getErrorType(), ErrorCategory.SyntaxError, null));
        }

        protected void ThrowErrorOperationTimeout() {
            // The message uses the timeout in whole minutes, for example "Operation Timeout [10]
            // Minutes Exceeded".
            ThrowTerminatingError(new ErrorRecord(new Exception("Operation Timeout [" + (int)_asyncTimeOut.TotalMinutes + "] Minutes Exceeded"), getErrorType(), ErrorCategory.OperationTimeout, null));
        }

        protected VdcQueryReturnValue Query(VdcQueryType VdcQueryType, SearchParameters SearchParameters) {
            return Frontend.RunQuery(VdcQueryType, SearchParameters);
        }

        #region Error arrangments
        /// <summary>
        /// For VdcBLLException the error code's enum name is looked up in the AppError resources.
        /// If the lookup fails or is empty, underscores become spaces, so a name like A_B becomes
        /// "A B". Any other exception is described by its full ToString.
        /// </summary>
        private static string getExceptionName(Exception e) {
            string result = e.ToString();
            VdcBLLException vdce = e as VdcBLLException;
            if (vdce != null) {
                string name = Enum.GetName(typeof(VdcBllErrors), vdce.ErrorCode);
                try {
                    ResourceManager rm = new ResourceManager("AppError", Assembly.GetExecutingAssembly());
                    result = rm.GetString(name);
                    if (string.IsNullOrEmpty(result)) {
                        result = name.Replace('_', ' ');
                    }
                } catch  {
                    result = name.Replace('_', ' ');
                }
            }
            return result;
        }

        #endregion Error arrangments

        /// <summary>
        /// Blocks the calling thread until the listed tasks finish. Any error raised inside the
        /// loop, including timeout and task-failure errors, passes through the catch at the end and
        /// is raised again as an invalid-operation error with the caught message.
        /// </summary>
        private void WaitForTasksCompletion(List<Guid> taskIdList) {
            int doneTasksCount = 0;
            bool gotErrors = false;
            string errorMessage = string.Empty;
            try {
                // Each pass recounts from zero; the loop ends only when every task succeeded, an
                // error was seen or the timeout passed.
                while (doneTasksCount < taskIdList.Count) {
                    doneTasksCount = 0;
                    VdcQueryReturnValue queryResult =
                           Frontend.RunQuery(VdcQueryType.GetTasksStatusesByTasksIDs, new GetTasksStatusesByTasksIDsParameters(taskIdList));

                    if (queryResult != null && queryResult.Succeeded) {
                        List<AsyncTaskStatus> taskStatuses = (List<AsyncTaskStatus>)queryResult.ReturnValue;
                        foreach (AsyncTaskStatus taskStatus in taskStatuses) {
                            // The scan stops at the first running task, so tasks after it are not
                            // counted in this pass. With statuses [done, running, done] the count
                            // is 1, and the loop sleeps and polls again.
                            if (taskStatus.TaskIsRunning) {
                                break;
                            }

                            if (taskStatus.TaskEndedSuccessfully) {
                                doneTasksCount++;
                            }
                            else {
                                // The timeout is checked for tasks that ended without success,
                                // and again after each pass that leaves tasks unfinished.
                                if (MonitorAsyncTimeOut && DateTime.UtcNow - _asyncActionStartTime >= _asyncTimeOut) {
                                    ThrowErrorOperationTimeout();
                                }
                                switch (taskStatus.Status) {
                                    case AsyncTaskStatusEnum.unknown:
                                        gotErrors = true;
                                        errorMessage = string.IsNullOrEmpty(taskStatus.Message) ? "Task does not exist" : "Task returned as 'unknown', message: " + taskStatus.Message;
                                        break;
                                    case AsyncTaskStatusEnum.failed_with_error:
                                        gotErrors = true;
                                        errorMessage = taskStatus.Message;
                                        break;
                                }
                            }
                        }
                    }

                    // Only the last error message is shown, in red on the console, and it is
                    // raised as a PowerShell error.
                    if (gotErrors) {
                        WriteToConsole(errorMessage, ConsoleColor.Red);
                        ThrowErrorInvalidOperation(errorMessage, null);
                        break;
                    }

                    if (doneTasksCount < taskIdList.Count) {
                        if (MonitorAsyncTimeOut && DateTime.UtcNow - _asyncActionStartTime >= _asyncTimeOut) {
                            ThrowErrorOperationTimeout();
                        }
                        // Sleeps for the rate set by SetRefreshRate, in milliseconds.
                        Thread.Sleep(_AsyncTaskPollingRate);
                    }
                }
            } catch (Exception e) {
                ThrowErrorInvalidOperation(e.Message, null);
            }
        }

        #region Debug methods
        /// <summary>
        /// Remembers the last script seen, so the "Starting Script" line is printed only when the
        /// script changes.
        /// </summary>
        internal static string ScriptName { get; set; }
        internal static ConsoleColor DebugColor {
            get { return _debugColor; }
            set { _debugColor = value; }
        }
        internal static bool CommandDebug { get; set; }
        /// <summary>
        /// When true, debug text goes to the pipeline as output objects instead of the console.
        /// </summary>
        internal static bool RedirectIoToPipe { get; set; }

        /// <summary>
        /// Writes nothing unless CommandDebug is true. Otherwise it prints the cmdlet name, script
        /// and call line for each command.
        /// </summary>
        private void WriteCommandDebug() {
            if (CommandDebug) {
                if (MyInvocation.ScriptName != ScriptName) {
                    if (RedirectIoToPipe) {
                        WriteObject("Starting Script " + MyInvocation.ScriptName + " ...");
                    } else {
                        WriteToConsole("Starting Script " + MyInvocation.ScriptName + " ...", DebugColor);
                    }
                    ScriptName = MyInvocation.ScriptName;
                }
                if (RedirectIoToPipe) {
                    WriteObject("[RHEV API DEBUG]#\nCmdlet    : " + MyInvocation.InvocationName + "\n" +
                      "Script    : " + MyInvocation.ScriptName + "\n" +
                      "Call Line : " + MyInvocation.Line);
                } else {
                    WriteToConsole("[RHEV API DEBUG]#\nCmdlet    : " + MyInvocation.InvocationName + "\n" +
                        "Script    : " + MyInvocation.ScriptName + "\n" +
                        "Call Line : " + MyInvocation.Line, DebugColor);
                }
            }
       }
        #endregion Debug methods
    }
}
