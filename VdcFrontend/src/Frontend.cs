/*
 * Gives the UI one static entry point to a WCF backend: it logs users in and out, runs actions and
 * queries synchronously or on thread-pool threads with callbacks posted to the events handler's
 * GUI synchronization context, and keeps registered queries whose updates a one-second timer polls
 * and applies. The static LoggedInUser gates almost every call, and most caught backend failures
 * clear it and report ConnectionClosed through IFrontendEventsHandler when one is set. Login must
 * come before RegisterQuery, because registration requests are sent only for a logged-in user.
 * InitEventsHandler must come before the asynchronous overloads and polling, which post to
 * GuiSynchronizationContext directly. Registered results live in a locked dictionary shared by
 * caller threads and the timer thread, and Logoff stops the timer and empties it. Validation and
 * fault messages are rewritten through two ErrorTranslator instances loaded from files named in
 * appSettings.
 */
namespace VdcFrontend
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Timers;
    using VdcCommon.BusinessEntities;
    using VdcUtils;
    using ServiceModel = System.ServiceModel;
    using org.belraro.engine.ui.uicompat;

    /// <summary>
    /// All state below is static, so each AppDomain holds one copy shared by every caller and
    /// thread in it, and the static constructor runs before the first member access.
    /// </summary>
    public static class Frontend
    {
        public const string BackendProxy = "BackendProxyKey";
        public const string BackendProxyFactory = "BackendProxyFactory";
        /// <summary>
        /// Compared against action validation messages and query exception strings; a match is
        /// treated as an expired session, which clears LoggedInUser and reports ConnectionClosed
        /// instead of a translated error.
        /// </summary>
        private const string UserIsNotLoggedInKey = "USER_IS_NOT_LOGGED_IN";
        /// <summary>
        /// Translates validation messages and query exception strings; loaded from the
        /// AppErrorsFileName setting at type initialization and replaceable through
        /// InitErrorTranslator.
        /// </summary>
        private static ErrorTranslator _canDoActionErrorsTranslator;
        /// <summary>
        /// Used only to translate VdcFault messages in RunActionExecutionFailed; loaded from the
        /// VdsErrorsFileName setting and never replaced.
        /// </summary>
        private static readonly ErrorTranslator _vdsErrorsTranslator;

        /// <summary>
        /// Null until InitEventsHandler is called. Synchronous paths check it before reporting, but
        /// the thread-pool overloads and the timer's retrieval notifications call its
        /// GuiSynchronizationContext directly, so they need it set.
        /// </summary>
        private static IFrontendEventsHandler _eventsHandler;
        /// <summary>
        /// Set to true by the AutoLogIn setter, which Login calls, and nothing in this class resets
        /// it. While it is false, RunAction, RunQuery, RunMultipleQueries and RunUIQuery throw
        /// BackendFaultException into their own catch blocks.
        /// </summary>
        private static bool isBackendInitialized;
        private static bool _autoLogin;
        /// <summary>
        /// Maps each registration id to the RegistrationResult returned by RegisterQuery. It is
        /// touched from caller threads and from the timer's thread-pool thread, so every read and
        /// write takes a lock on the dictionary itself.
        /// </summary>
        private static readonly Dictionary<Guid, RegistrationResult> queries = new Dictionary<Guid, RegistrationResult>();
        /// <summary>
        /// Fires one second after it is started. The first RegisterQuery starts it. Each poll stops
        /// it while running and restarts it afterwards. UnregisterAll stops it, and so does a tick
        /// that finds no logged-in user.
        /// </summary>
        private static readonly System.Timers.Timer asyncQueryTimer = new System.Timers.Timer(1000);

        /// <summary>
        /// This variable saves the current query types / sent to backend
        /// IMPORTANT NOTE:
        /// Because of conflict between Game Client runnnin and VDC Client in the same process this variables should be set during Logon  and Logoff
        /// Since under deferents app domains - it will be unique
        /// </summary>
        private static VdcQueryType[] subscribedQueryTypes;

        /// <summary>
        /// Created in the static constructor. Both events fire only for query types in
        /// subscribedQueryTypes and only when a non-null context is given, and Unsubscribe removes
        /// all of their handlers.
        /// </summary>
        public static EventDefinition QueryStartedEventDefinition;
        public static Event QueryStartedEvent { get; private set; }
        public static EventDefinition QueryCompleteEventDefinition;
        public static Event QueryCompleteEvent { get; private set; }

        /// <summary>
        /// Becomes true after the first RunAsyncQuery call that does not throw, and is never reset
        /// here; until then GetAsyncQueryResults returns an empty list without calling the backend.
        /// </summary>
        private static bool AsyncQueriesActivated;

        /// <summary>
        /// Both file names are read from appSettings and resolved against the application base
        /// directory; any exception thrown here surfaces as a TypeInitializationException on the
        /// first use of Frontend.
        /// </summary>
        static Frontend()
        {
            _canDoActionErrorsTranslator = new ErrorTranslator(GetFullPath(ConfigurationManager.AppSettings[ClientConfigValues.AppErrorsFileName.ToString()]));
            _vdsErrorsTranslator = new ErrorTranslator(GetFullPath(ConfigurationManager.AppSettings[ClientConfigValues.VdsErrorsFileName.ToString()]));
            // Hooked once here, so repeated Start and Stop calls never add a second handler.
            asyncQueryTimer.Elapsed += AsyncQueryTimer_Elapsed;
            QueryStartedEventDefinition = new EventDefinition("QueryStarted", typeof(Frontend));
            QueryStartedEvent = new Event(QueryStartedEventDefinition);
            QueryCompleteEventDefinition = new EventDefinition("QueryComplete", typeof(Frontend));
            QueryCompleteEvent = new Event(QueryCompleteEventDefinition);
        }

        /// <summary>
        /// Replaces the whole filter list; only query types in it cause QueryStarted and
        /// QueryComplete to be raised, and passing null disables both events.
        /// </summary>
        public static void Subscribe(VdcQueryType[] queryTypes)
        {
            subscribedQueryTypes = queryTypes;
        }

        /// <summary>
        /// It can cause problems if we unsubscribe in one app domain - and have unfinished events from  this domain
        /// </summary>
        public static void Unsubscribe()
        {
            // With the filter cleared, queries still running raise no further events, although
            // their callbacks are still posted.
            subscribedQueryTypes = null;
            CurrentContext = null;
            QueryStartedEvent.removeAll();
            QueryCompleteEvent.removeAll();
        }


        /// <summary>
        /// Rooted paths are returned unchanged and relative ones are combined with the base
        /// directory. For example, errors.xml with a base directory of C:\App\bin\ gives
        /// C:\App\bin\errors.xml, because GetDirectoryName strips only the trailing separator.
        /// </summary>
        private static string GetFullPath(string path)
        {
            string fullPath = path;
            if (!Path.IsPathRooted(path))
            {
                fullPath = Path.Combine(Path.GetDirectoryName(AppDomain.CurrentDomain.BaseDirectory), path);
            }
            return fullPath;
        }

        #region Action Execution

        /// <summary>
        /// Builds the login request with empty client MAC, user IP and session id, IsAdmin always
        /// true, and the caller's action type. The version string joins the OS platform and version
        /// with no separator: Win32NT and 6.1.7601.65536 give Win32NT6.1.7601.65536.
        /// </summary>
        private static LoginUserParameters GetLoginParameters(VdcActionType actionType, string userName, string password, string domain)
        {
            string clientMac = string.Empty;
            string applicationVersion = Environment.OSVersion.Platform + Environment.OSVersion.Version.ToString();
            string userIp = string.Empty;
            string sessionId = string.Empty;
            LoginUserParameters loginParameters = new LoginUserParameters(userName, password, domain, applicationVersion, clientMac, userIp);
            loginParameters.IsAdmin = true;
            loginParameters.SessionId = sessionId;
            loginParameters.ActionType = actionType;

            return loginParameters;

        }

        private static bool IsBackendInitialized
        {
            get
            {
                return isBackendInitialized;
            }
        }

        /// <summary>
        /// Fetched from WCFFactory on every access rather than cached. Login calls
        /// WCFFactory.CreateBackend before using it, and Logoff and a rejected login set
        /// WCFFactory.Backend to null.
        /// </summary>
        private static IBackend Instance
        {
            get
            {
                return WCFFactory.GetBackend();
            }
        }

        /// <summary>
        /// A separate endpoint, used only by the RunPublicQuery overloads, which do not require a
        /// logged-in user.
        /// </summary>
        private static IBackend PublicServices
        {
            get
            {
                return WCFFactory.PublicServices;
            }
        }

        /// <summary>
        /// The setter also marks the backend initialized, which is how Login enables the
        /// synchronous action and query methods.
        /// </summary>
        public static bool AutoLogIn
        {
            get { return _autoLogin; }
            internal set
            {
                _autoLogin = value;
                isBackendInitialized = true;
            }
        }

        /// <summary>
        /// Null means no session. Login sets it, and Logoff and every connection-failure branch
        /// that has an events handler clear it. All action and query methods except RunPublicQuery
        /// and GetAsyncQueryResults check it first.
        /// </summary>
        public static VdcUser LoggedInUser { get; private set; }

        public static bool IsUserLoggedIn
        {
            get { return LoggedInUser != null; }
        }

        /// <summary>
        /// Does nothing when no user is logged in. Otherwise it clears the session locally,
        /// unregisters every query, calls the backend and drops the backend proxy, so a later call
        /// needs a new Login. parameters.Dump runs before the login check when debug logging is on.
        /// </summary>
        public static void Logoff(LogoutUserParameters parameters)
        {
            if (QLogger.Instance.IsDebugEnabled)
            {
                QLogger.Instance.DebugFormat("Logoff: parameters=\n{0}", parameters.Dump());
            }

            try
            {
                if (IsUserLoggedIn)
                {
                    //when logging off, the user is cleared first so no more queries are executed, then polling stops and registrations are dropped
                    LoggedInUser = null;
                    // LoggedInUser is already null here. Each UnregisterQuery called from
                    // UnregisterAll therefore gets only a warning from RunAsyncQuery, and it
                    // removes the local entry without sending an unregister request. UnregisterAll
                    // also stops the timer.
                    UnregisterAll();

                    VdcReturnValueBase returnValue = (VdcReturnValueBase)Instance.Logoff((Logoff1)parameters);
                    // Cleared before HandleActionResult, so the proxy is gone whatever the
                    // outcome. A null returnValue makes HandleActionResult throw, and the generic
                    // catch below reports that as ConnectionClosed.
                    WCFFactory.Backend = null;
                    HandleActionResult(VdcActionType.Logoff, returnValue);

                    if (returnValue != null && returnValue.Succeeded)
                    {
                        // The user stored in the session container is cleared only when the
                        // backend reports success.
                        SessionContainer.Instance.SetData("VdcUser", null);
                    }
                }
            }
            catch (BackendException e)
            {
                // The catch blocks of Logoff, RunMultipleAction, RunAction, RunQuery,
                // RunMultipleQueries, RunUIQuery and RunAsyncQuery all follow one pattern. They
                // log the error, and only if an events handler exists do they clear LoggedInUser
                // and report ConnectionClosed with the exception. Without a handler the failure is
                // only logged. Here the user was already cleared above.
                QLogger.Instance.ErrorFormat("Problem with Connection to Backend. Error: {0}", e);
                if (_eventsHandler != null)
                {
                    LoggedInUser = null;
                    _eventsHandler.ConnectionClosed(e);
                }
            }
            catch (InvalidOperationException e)
            {
                QLogger.Instance.ErrorFormat("Problem with Backend remote configuration. Error: {0}", e);
                if (_eventsHandler != null)
                {
                    LoggedInUser = null;
                    _eventsHandler.ConnectionClosed(e);
                }
            }
            catch (Exception e)
            {
                QLogger.Instance.ErrorFormat("Unhandled exception. Exception {0}", e);
                if (_eventsHandler != null)
                {
                    LoggedInUser = null;
                    _eventsHandler.ConnectionClosed(e);
                }
            }
        }

        /// <summary>
        /// Setting AutoLogIn marks the backend initialized, and CreateBackend builds a fresh proxy
        /// before the call. Any exception is logged and swallowed, so the method then returns null
        /// and LoggedInUser becomes null, replacing any earlier user.
        /// </summary>
        public static VdcUser Login(string userName, string password, string domain)
        {
            VdcUser user = null;
            AutoLogIn = false;

            WCFFactory.CreateBackend();

            try
            {
                VdcReturnValueBase returnValue = (VdcReturnValueBase)Instance.Login((Login1)GetLoginParameters(VdcActionType.Login, userName, password, domain));
                // Passing LoginAdmin here means a rejected or failed login makes
                // HandleActionResult set WCFFactory.Backend to null; the Login type sent to the
                // backend would not.
                HandleActionResult(VdcActionType.LoginAdmin, returnValue);

                // ActionReturnValue is read whether or not HandleActionResult reported a failure;
                // a null value leaves the user null.
                user = (VdcUser)returnValue.ActionReturnValue;
                SessionContainer.Instance.SetData("VdcUser", user);
            }
            catch (Exception ex)
            {
                QLogger.Instance.ErrorFormat("Error during login: {0}", ex);
            }

            LoggedInUser = user;
            return user;
        }
        #endregion

        #region Query Execution

        /// <summary>
        /// Registered as a Search query whose parameters carry the pattern, search type and
        /// maxCount, and it shares the registration and update flow of RegisterQuery.
        /// </summary>
        public static RegistrationResult RegisterSearch(string pattern, SearchType searchType, int maxCount)
        {
            if (QLogger.Instance.IsDebugEnabled)
            {
                QLogger.Instance.DebugFormat("RegisterSearch: pattern={0}, searchType={1}, maxCount={2}", pattern, searchType, maxCount);
            }

            return RegisterQuery(VdcQueryType.Search, new SearchParameters(pattern, searchType) { MaxCount = maxCount });
        }

        /// <summary>
        /// Returns at once with a RegistrationResult whose Data, a
        /// QueryListIVdcQueryableUpdatableData, is filled later by timer polls through
        /// QueryDataChanged. Non-registerable types, and types that are neither List nor
        /// ObservableCollection, throw ArgumentException before any state changes. With no
        /// logged-in user the registration is never sent, the entry stays in the dictionary, and
        /// the first tick stops the timer.
        /// </summary>
        public static RegistrationResult RegisterQuery(VdcQueryType queryType, VdcQueryParametersBase parameters)
        {
            if (QLogger.Instance.IsDebugEnabled)
            {
                QLogger.Instance.DebugFormat("RegisterQuery: queryType={0}, parameters={1}", queryType, parameters);
            }

            RegisterableQueryReturnDataType type;
            CheckTypeAndThrowIfNeeded(queryType, parameters, out type);

            // Which type is returned from the backend ('RegisterableQueryReturnDataType')
            // determines the type of the data that is being returned from the Query in 'QueryDataChanged'.
            // If the type is a list, the callback casts the data to List<VdcQueryable>; If it is CollectionUpdatableData, the callback casts the data to CollectionUpdatableData; and so on.
            // It is our responsibility to set the correct type of data in the response that we give to the callback.

            if (type != RegisterableQueryReturnDataType.List && type != RegisterableQueryReturnDataType.ObservableCollection)
            {
                // QueryDataChanged always casts Data to QueryListIVdcQueryableUpdatableData, so
                // only list-shaped return types can be registered.
                throw new ArgumentException(string.Format("BackendCallback::RegisterQuery: Failed to register queryType '{0}' - registerable query type ({1}) don't match queryData type (ObservableCollection<IVdcQueryable>)!", queryType, type), "queryType");
            }

            Guid queryId = Guid.NewGuid();
            RegistrationResult registrationResult = new RegistrationResult(queryId, new QueryListIVdcQueryableUpdatableData());
            // The entry is added before the registration request goes out, so updates for this id
            // found by any later poll can be matched to it.
            lock (queries) queries.Add(queryId, registrationResult);

            // Send query for registration
            RunAsyncQuery(VdcQueryType.RegisterQuery, new RegisterQueryParameters(queryId, queryType, parameters));
            // Enabled is also false while a poll is being processed, so a registration arriving
            // then starts the timer before that poll's own restart.
            if (!asyncQueryTimer.Enabled)
            {
                asyncQueryTimer.Start();
            }

            return registrationResult;
        }

        public static void UnregisterSearch(Guid searchId)
        {
            UnregisterQuery(searchId);
        }

        /// <summary>
        /// Sends the unregister request only when a user is logged in, but always removes the local
        /// entry; removing an unknown id does nothing. Updates already polled for a removed id are
        /// dropped, because QueryDataChanged and the retrieval pass look the id up first.
        /// </summary>
        public static void UnregisterQuery(Guid queryId)
        {
            QLogger.Instance.DebugFormat("UnregisterQuery: queryId={0}", queryId);

            RunAsyncQuery(VdcQueryType.UnregisterQuery, new UnregisterQueryParameters(queryId));
            lock (queries) queries.Remove(queryId);
        }

        /// <summary>
        /// Must be called before any thread-pool overload or timer poll that posts to
        /// GuiSynchronizationContext.
        /// </summary>
        public static void InitEventsHandler(IFrontendEventsHandler eventsHandler)
        {
            _eventsHandler = eventsHandler;
        }

        public static void InitErrorTranslator(ErrorTranslator errorTranslator)
        {
            // Replaces only the validation-message translator; fault messages still use the
            // translator loaded from VdsErrorsFileName.
            _canDoActionErrorsTranslator = errorTranslator;
        }

        /// <summary>
        /// Runs a single action through RunMultipleAction and returns its first failed result, if any
        /// </summary>
        public static VdcReturnValueBase RunActionAsyncroniousely(VdcActionType actionType, VdcActionParametersBase parameter)
        {
            List<VdcActionParametersBase> parameterList = new List<VdcActionParametersBase>();
            parameterList.Add(parameter);

            // Runs on the calling thread. With one parameter the input list is never empty. The
            // result is null when the action passed validation or the backend call threw, and the
            // single failed result when validation failed. With no logged-in user it is a blank
            // VdcReturnValueBase.
            List<VdcReturnValueBase> returnVal = RunMultipleAction(actionType, parameterList);
            if (returnVal.Count > 0)
                return returnVal[0];
            else return null;
        }

        /// <summary>
        /// Returns only the results whose CanDoAction is false, not every result. A null or empty
        /// list returns an empty list without a backend call. With no logged-in user a single blank
        /// VdcReturnValueBase is the only entry. After an exception the list is empty or holds the
        /// failures collected before it.
        /// </summary>
        public static List<VdcReturnValueBase> RunMultipleAction(VdcActionType actionType, List<VdcActionParametersBase> parameters)
        {
            if (QLogger.Instance.IsDebugEnabled)
            {
                QLogger.Instance.DebugFormat("RunMultipleActions: actionType={0}, parameters=\n{1}", actionType, parameters.Dump());
            }

            if (parameters == null || parameters.Count == 0)
            {
                QLogger.Instance.Info("Frontend::RunMultipleActions: Parameters list is empty -> skipping Backend access");
                return new List<VdcReturnValueBase>();
            }

            List<VdcReturnValueBase> failedValidations = new List<VdcReturnValueBase>();


            if (!IsUserLoggedIn)
            {
                failedValidations.Add(new VdcReturnValueBase());
                QLogger.Instance.WarnFormat("Attempting to execute RunMultipleAction for action: {0} while user not logged in",
                               actionType.ToString());
            }
            else
            {
                try
                {
                    List<VdcReturnValueBase> retVals = (List<VdcReturnValueBase>)Instance.RunMultipleActions(new RunMultipleActions1(actionType, parameters.ToArray()));
                    foreach (VdcReturnValueBase retVal in retVals)
                        if (retVal.CanDoAction == false)
                            failedValidations.Add(retVal);

                    // Messages are translated only when an events handler exists, so without one
                    // the raw messages are returned. Translation replaces CanDoActionMessages on
                    // the same objects that are both reported and returned.
                    if (failedValidations.Count != 0 && _eventsHandler != null)
                    {
                        TranslateErrors(failedValidations);
                        _eventsHandler.RunActionFailed(failedValidations);
                    }
                }
                catch (BackendException e)
                {
                    QLogger.Instance.ErrorFormat("Problem with Connection to Backend. Error: {0}", e);
                    if (_eventsHandler != null)
                    {
                        LoggedInUser = null;
                        _eventsHandler.ConnectionClosed(e);
                    }
                }
                catch (InvalidOperationException e)
                {
                    QLogger.Instance.ErrorFormat("Problem with Backend remote configuration. Error: {0}", e);
                    if (_eventsHandler != null)
                    {
                        LoggedInUser = null;
                        _eventsHandler.ConnectionClosed(e);
                    }
                }
                catch (Exception e)
                {
                    QLogger.Instance.ErrorFormat("Unhandled exception. Exception {0}", e);
                    if (_eventsHandler != null)
                    {
                        LoggedInUser = null;
                        _eventsHandler.ConnectionClosed(e);
                    }
                }
            }

            return failedValidations;
        }

        /// <summary>
        /// Runs the synchronous overload on a thread-pool thread and posts the callback to the GUI
        /// context. The callback receives the failed-validation list, not every result, and
        /// _eventsHandler must already be set.
        /// </summary>
        public static void RunMultipleAction(VdcActionType actionType, List<VdcActionParametersBase> parameters, Action<FrontendMultipleActionAsyncResult> callback, object state)
        {
            System.Threading.ThreadPool.QueueUserWorkItem(
                        delegate
                        {
                            List<VdcReturnValueBase> returnValues = RunMultipleAction(actionType, parameters);

                            _eventsHandler.GuiSynchronizationContext.Post(delegate
                             {
                                 FrontendMultipleActionAsyncResult multipleActionAsyncResult = new FrontendMultipleActionAsyncResult(actionType, parameters, returnValues, state);
                                 callback.Invoke(multipleActionAsyncResult);
                             }, null);

                        });
        }    

        /// <summary>
        /// Run Action synchronously
        /// </summary>
        public static VdcReturnValueBase RunAction(VdcActionType actionType, VdcActionParametersBase parameters)
        {
            if (QLogger.Instance.IsDebugEnabled)
            {
                QLogger.Instance.DebugFormat("RunAction: actionType={0}, parameters=\n{1}", actionType, parameters.Dump());
            }

            // Stays null when the backend call throws, and with no logged-in user a blank
            // VdcReturnValueBase is returned instead. HandleActionResult reports validation and
            // synchronous execution failures through the events handler before the value is
            // returned.
            VdcReturnValueBase returnValue = null;

            if (!IsUserLoggedIn)
            {
                returnValue = new VdcReturnValueBase();
                QLogger.Instance.WarnFormat("Attempting to execute RunAction for action: {0} while user not logged in",
                               actionType.ToString());
            }
            else
            {
                try
                {
                    // When the backend was never initialized, the thrown BackendFaultException is
                    // handled by the catch blocks below, which report ConnectionClosed.
                    if (IsBackendInitialized)
                        returnValue = (VdcReturnValueBase)Instance.RunAction(new RunAction1(actionType, parameters));
                    else
                        throw new BackendFaultException();

                    HandleActionResult(actionType, returnValue);
                }
                catch (BackendException e)
                {
                    QLogger.Instance.ErrorFormat("Problem with Connection to Backend. Error: {0}", e);
                    if (_eventsHandler != null)
                    {
                        LoggedInUser = null;
                        _eventsHandler.ConnectionClosed(e);
                    }
                }
                catch (InvalidOperationException e)
                {
                    QLogger.Instance.ErrorFormat("Problem with Backend remote configuration. Error: {0}", e);
                    if (_eventsHandler != null)
                    {
                        LoggedInUser = null;
                        _eventsHandler.ConnectionClosed(e);
                    }
                }
                catch (Exception e)
                {
                    QLogger.Instance.ErrorFormat("Unhandled exception. Exception {0}", e);
                    if (_eventsHandler != null)
                    {
                        LoggedInUser = null;
                        _eventsHandler.ConnectionClosed(e);
                    }
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Same flow as the overload below, but it reports through
        /// IFrontendActionAsyncCallback.Executed with no caller state.
        /// </summary>
        [Obsolete]
        public static void RunAction(VdcActionType actionType, VdcActionParametersBase parameters, IFrontendActionAsyncCallback callback)
        {
            System.Threading.ThreadPool.QueueUserWorkItem(
                delegate
                {
                    VdcReturnValueBase returnValue = RunAction(actionType, parameters);

                    _eventsHandler.GuiSynchronizationContext.Post(delegate
                    {
                        FrontendActionAsyncResult actionAsyncResult = new FrontendActionAsyncResult(actionType, parameters, returnValue);
                        callback.Executed(actionAsyncResult);
                    }, null);
                });
        }

        /// <summary>
        /// Run Action asyncroniousely 
        /// </summary>
        public static void RunAction(VdcActionType actionType, VdcActionParametersBase parameters, Action<FrontendActionAsyncResult> callback, object state)
        {
            // The action runs on a thread-pool thread. The callback always runs through
            // GuiSynchronizationContext.Post and receives the synchronous result, which may be
            // null or blank, together with the caller's state object.
            System.Threading.ThreadPool.QueueUserWorkItem(
                delegate
                {
                    VdcReturnValueBase returnValue = RunAction(actionType, parameters);

                    _eventsHandler.GuiSynchronizationContext.Post(delegate
                    {
                        FrontendActionAsyncResult actionAsyncResult = new FrontendActionAsyncResult(actionType, parameters, returnValue, state);
                        callback.Invoke(actionAsyncResult);
                    }, null);
                });
        }

        /// <summary>
        /// Reports a returned failure and, for LoginAdmin, discards the backend proxy. A failed
        /// validation is reported either as an expired session, when its messages contain the
        /// not-logged-in key, or as a translated RunActionFailed. A synchronous execution that did
        /// not succeed goes to RunActionExecutionFailed. The flag starts true and is cleared by
        /// either failure branch, and only then does the switch run. Non-synchronous results are
        /// not checked for Succeeded here.
        /// </summary>
        private static void HandleActionResult(VdcActionType actionType, VdcReturnValueBase returnValue)
        {
            bool returnValueIndicatedErrors = true;

            // A null returnValue throws here; Logoff, Login and RunAction all call this inside
            // their try blocks. The validation branch needs _eventsHandler to be set.
            if (returnValue.CanDoAction == false)
            {
                returnValueIndicatedErrors = false;
                List<VdcReturnValueBase> failedValidations = new List<VdcReturnValueBase> { returnValue };

                if (returnValue.CanDoActionMessages.Contains(UserIsNotLoggedInKey))
                {
                    LoggedInUser = null;
                    _eventsHandler.ConnectionClosed(new BackendUserNotLoggedInException());
                }
                else
                {
                    TranslateErrors(failedValidations);

                    _eventsHandler.RunActionFailed(failedValidations);
                }
            }
            else if (returnValue.IsSynchronous && !returnValue.Succeeded)
            {
                returnValueIndicatedErrors = false;
                RunActionExecutionFailed(actionType, returnValue.Fault);
            }

            if (!returnValueIndicatedErrors)
            {
                switch (actionType)
                {
                    case VdcActionType.LoginAdmin:
                        WCFFactory.Backend = null;
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Replaces each CanDoActionMessages array with a translated copy, changing the objects
        /// that are later reported and returned.
        /// </summary>
        private static void TranslateErrors(IEnumerable<VdcReturnValueBase> errors)
        {
            foreach (var error in errors)
            {
                error.CanDoActionMessages = _canDoActionErrorsTranslator.TranslateErrorText(error.CanDoActionMessages.ToList()).ToArray();
            }
        }

        /// <summary>
        /// Run Query synchronously
        /// </summary>
        public static VdcQueryReturnValue RunQuery(VdcQueryType queryType, VdcQueryParametersBase parameters)
        {
            if (QLogger.Instance.IsDebugEnabled)
            {
                QLogger.Instance.DebugFormat("RunQuery: queryType={0}, parameters=\n{1}", queryType, parameters.Dump());
            }

            // Null is returned when the backend call throws. An unsuccessful result is still
            // returned after being reported. With no logged-in user an empty VdcQueryReturnValue
            // comes back without a backend call.
            VdcQueryReturnValue returnValue = null;

            if (!IsUserLoggedIn)
            {
                returnValue = new VdcQueryReturnValue();
                QLogger.Instance.WarnFormat("Attempting to execute RunQuery for query: {0} while user not logged in",
                               queryType.ToString());
            }
            else
            {
                DateTime now = DateTime.Now;
                try
                {
                    if (IsBackendInitialized)
                        returnValue = (VdcQueryReturnValue)Instance.RunQuery(new RunQuery1(queryType, parameters));
                    else
                        throw new BackendFaultException();

                    // TimeSpan.Milliseconds is only the millisecond component, so a query taking
                    // 1,250 ms logs 250.
                    QLogger.Instance.DebugFormat("Query {0}. Took Time : {1}", queryType, DateTime.Now.Subtract(now).Milliseconds);

                    // Failure handling runs only with an events handler. The not-logged-in key
                    // ends the session, and any other exception string is translated in place and
                    // reported via RunQueryFailed.
                    if (!returnValue.Succeeded && _eventsHandler != null)
                    {
                        if (returnValue.ExceptionString == UserIsNotLoggedInKey)
                        {
                            LoggedInUser = null;
                            _eventsHandler.ConnectionClosed(new BackendUserNotLoggedInException());
                        }
                        else
                        {
                            returnValue.ExceptionString = _canDoActionErrorsTranslator.TranslateErrorTextSingle(returnValue.ExceptionString);
                            _eventsHandler.RunQueryFailed(new List<VdcQueryReturnValue>() { returnValue });
                        }
                    }
                }
                catch (BackendException e)
                {
                    QLogger.Instance.ErrorFormat("Problem with Connection to Backend. Error: {0}", e);
                    if (_eventsHandler != null)
                    {
                        LoggedInUser = null;
                        _eventsHandler.ConnectionClosed(e);
                    }
                }
                catch (InvalidOperationException e)
                {
                    QLogger.Instance.ErrorFormat("Problem with Backend remote configuration. Error: {0}", e);
                    if (_eventsHandler != null)
                    {
                        LoggedInUser = null;
                        _eventsHandler.ConnectionClosed(e);
                    }
                }
                catch (Exception e)
                {
                    QLogger.Instance.ErrorFormat("Unhandled exception. Exception {0}", e);
                    if (_eventsHandler != null)
                    {
                        LoggedInUser = null;
                        _eventsHandler.ConnectionClosed(e);
                    }
                }
            }

            return returnValue;
        }

        /// <summary>
        /// With no logged-in user, or when both lists are empty, it returns an empty list. When
        /// either list is null or their counts differ it returns null. None of these cases calls
        /// the backend. Unlike RunQuery, the not-logged-in key gets no special handling here and is
        /// translated like any other error string.
        /// </summary>
        public static List<VdcQueryReturnValue> RunMultipleQueries(List<VdcQueryType> queryTypeList, List<VdcQueryParametersBase> queryParamList)
        {
            List<VdcQueryReturnValue> retValues = new List<VdcQueryReturnValue>();

            if (!IsUserLoggedIn)
            {
                QLogger.Instance.Warn("Attempting to execute RunMultipleQueries while user not logged in");
            }
            else
            {
                if (queryTypeList == null || queryParamList == null)
                {
                    QLogger.Instance.Warn("Frontend::RunMultipleQueries: queryTypeList and/or queryParamList is null");
                    return null;
                }

                if (queryTypeList.Count != queryParamList.Count)
                {
                    QLogger.Instance.WarnFormat("Frontend::RunMultipleQueries: queryTypeList and queryParamList don't have the same amount of items (queryTypeList: {0}, queryParamList: {1})", queryTypeList.Count, queryParamList.Count);
                    return null;
                }

                if (queryTypeList.Count > 0)
                {
                    DateTime now = DateTime.Now;
                    try
                    {
                        if (IsBackendInitialized)
                            retValues = (List<VdcQueryReturnValue>)Instance.RunMultipleQueries(new RunMultipleQueries1(queryTypeList.ToArray(), queryParamList.ToArray()));
                        else
                            throw new BackendFaultException();

                        QLogger.Instance.DebugFormat("Frontend::RunMultipleQueries: MultipleQueries (count: {0}). Took Time : {1}", queryTypeList.Count, DateTime.Now.Subtract(now).Milliseconds);

                        // Failed entries are translated only when a handler exists and are then
                        // reported together in one RunQueryFailed call, while the returned list
                        // still holds every result, successful or not.
                        foreach (var q in retValues)
                        {
                            if (!q.Succeeded && _eventsHandler != null)
                            {
                                q.ExceptionString = _canDoActionErrorsTranslator.TranslateErrorTextSingle(q.ExceptionString);
                            }
                        }

                        if (_eventsHandler != null)
                            if (retValues.Any(a => !a.Succeeded))
                                _eventsHandler.RunQueryFailed(retValues.Where(a => !a.Succeeded).ToList());
                    }
                    catch (BackendException e)
                    {
                        QLogger.Instance.ErrorFormat("Frontend::RunMultipleQueries: Problem with Connection to Backend. Error: {0}", e);
                        if (_eventsHandler != null)
                        {
                            LoggedInUser = null;
                            _eventsHandler.ConnectionClosed(e);
                        }
                    }
                    catch (InvalidOperationException e)
                    {
                        QLogger.Instance.ErrorFormat("Frontend::RunMultipleQueries: Problem with Backend remote configuration. Error: {0}", e);
                        if (_eventsHandler != null)
                        {
                            LoggedInUser = null;
                            _eventsHandler.ConnectionClosed(e);
                        }
                    }
                    catch (Exception e)
                    {
                        QLogger.Instance.ErrorFormat("Frontend::RunMultipleQueries: Unhandled exception. Exception {0}", e);
                        if (_eventsHandler != null)
                        {
                            LoggedInUser = null;
                            _eventsHandler.ConnectionClosed(e);
                        }
                    }
                }
            }

            return retValues;
        }

        /// <summary>
        /// Run UIQuery ---> synchronously
        /// </summary>
        public static UIQueryReturnValue RunUIQuery(UIQueryType queryType, UIQueryParametersBase queryParams)
        {
            // Returns null with no logged-in user or when the backend call throws. Any result is
            // returned as received, with no translation or failure reporting.
            UIQueryReturnValue returnValue = null;

            if (!IsUserLoggedIn)
            {
                QLogger.Instance.WarnFormat("Attempting to execute RunUIQuery for query: {0} while user not logged in",
                               queryType.ToString());
            }
            else
            {
                DateTime now = DateTime.Now;
                try
                {
                    if (IsBackendInitialized)
                        returnValue = (UIQueryReturnValue)Instance.RunUIQuery(new RunUIQuery1(queryType, queryParams));
                    else
                        throw new BackendFaultException();

                    QLogger.Instance.DebugFormat("Frontend::RunUIQuery: Query {0}. Took Time : {1}", queryType,  DateTime.Now.Subtract(now).Milliseconds);
                }
                catch (BackendException e)
                {
                    QLogger.Instance.ErrorFormat("Frontend::RunUIQuery: Problem with Connection to Backend. Error: {0}", e);
                    if (_eventsHandler != null)
                    {
                        LoggedInUser = null;
                        _eventsHandler.ConnectionClosed(e);
                    }
                }
                catch (InvalidOperationException e)
                {
                    QLogger.Instance.ErrorFormat("Frontend::RunUIQuery: Problem with Backend remote configuration. Error: {0}", e);
                    if (_eventsHandler != null)
                    {
                        LoggedInUser = null;
                        _eventsHandler.ConnectionClosed(e);
                    }
                }
                catch (Exception e)
                {
                    QLogger.Instance.ErrorFormat("Frontend::RunUIQuery: Unhandled exception. Exception {0}", e);
                    if (_eventsHandler != null)
                    {
                        LoggedInUser = null;
                        _eventsHandler.ConnectionClosed(e);
                    }
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Fire-and-forget: the backend's answer is not read here but collected later by
        /// GetAsyncQueryResults polls. With no logged-in user it only logs a warning and returns.
        /// </summary>
        internal static void RunAsyncQuery(VdcQueryType queryType, VdcQueryParametersBase parameters)
        {
            if (!IsUserLoggedIn)
            {
                QLogger.Instance.WarnFormat("Attempting to execute RunAsyncQuery for query: {0} while user not logged in",
                               queryType);
                return;
            }

            try
            {
                Instance.RunAsyncQuery(new RunAsyncQuery1(queryType, parameters));
                if (!AsyncQueriesActivated)
                {
                    // Set only after the backend call returns, so a first call that throws leaves
                    // GetAsyncQueryResults returning empty lists.
                    AsyncQueriesActivated = true;
                }
            }
            catch (BackendException e)
            {
                QLogger.Instance.ErrorFormat("Problem with Connection to Backend. Error: {0}", e);
                if (_eventsHandler != null)
                {
                    LoggedInUser = null;
                    _eventsHandler.ConnectionClosed(e);
                }
            }
            catch (InvalidOperationException e)
            {
                QLogger.Instance.ErrorFormat("Problem with Backend remote configuration. Error: {0}", e);
                if (_eventsHandler != null)
                {
                    LoggedInUser = null;
                    _eventsHandler.ConnectionClosed(e);
                }
            }
            catch (Exception e)
            {
                QLogger.Instance.ErrorFormat("Unhandled exception. Exception {0}", e);
                if (_eventsHandler != null)
                {
                    LoggedInUser = null;
                    _eventsHandler.ConnectionClosed(e);
                }
            }
        }

        /// <summary>
        /// Reports a BackendCommunicationException and ends the session, but only when an events
        /// handler exists. BackendException also calls it when a polled query reports
        /// RESOURCE_MANAGER_VDS_NOT_FOUND.
        /// </summary>
        public static void BackendFaulted()
        {
            if (_eventsHandler != null)
            {
                LoggedInUser = null;
                _eventsHandler.ConnectionClosed(new BackendCommunicationException());
            }
        }

        /// <summary>
        /// Translates the fault message in place with the VDS translator before reporting; with no
        /// events handler neither translation nor reporting happens.
        /// </summary>
        public static void RunActionExecutionFailed(VdcActionType actionType, VdcFault fault)
        {
            if (_eventsHandler != null)
            {
                fault.Message = _vdsErrorsTranslator.TranslateErrorTextSingle(fault.Message);
                _eventsHandler.RunActionExecutionFailed(actionType, fault);
            }
        }

        /// <summary>
        /// Needs no logged-in user and uses the PublicServices endpoint. Failures go to
        /// PublicConnectionClosed and leave LoggedInUser untouched. Unsuccessful results are
        /// reported without translation, and null is returned when the call throws.
        /// </summary>
        public static VdcQueryReturnValue RunPublicQuery(VdcQueryType queryType, VdcQueryParametersBase parameters)
        {
            VdcQueryReturnValue returnValue = null;
            try
            {
                returnValue = (VdcQueryReturnValue)PublicServices.RunPublicQuery(new RunPublicQuery1(queryType, parameters));
                if (!returnValue.Succeeded && _eventsHandler != null)
                {
                    _eventsHandler.RunQueryFailed(new List<VdcQueryReturnValue>() { returnValue });
                }
            }
            catch (BackendException e)
            {
                QLogger.Instance.ErrorFormat("Problem with Connection to Backend. Error: {0}", e);
                if (_eventsHandler != null)
                {
                    _eventsHandler.PublicConnectionClosed(e);
                }
            }
            catch (InvalidOperationException e)
            {
                QLogger.Instance.ErrorFormat("Problem with Backend remote configuration. Error: {0}", e);
                if (_eventsHandler != null)
                {
                    _eventsHandler.PublicConnectionClosed(e);
                }
            }
            catch (Exception e)
            {
                QLogger.Instance.ErrorFormat("Unhandled exception. Exception {0}", e);
                if (_eventsHandler != null)
                {
                    _eventsHandler.PublicConnectionClosed(e);
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Counterpart of BackendFaulted for the public endpoint; it does not touch LoggedInUser.
        /// </summary>
        public static void PublicServicesFaulted()
        {
            if (_eventsHandler != null)
            {
                _eventsHandler.PublicConnectionClosed(new PublicServicesCommunicationException());
            }
        }

        /// <summary>
        /// Called by each timer tick. Returns an empty list before the first successful
        /// RunAsyncQuery and whenever the backend call throws, so backend errors during polling are
        /// only logged and never end the session from here.
        /// </summary>
        public static List<KeyValuePair<Guid, List<ListIVdcQueryableUpdatedData>>> GetAsyncQueryResults()
        {
            if (QLogger.Instance.IsDebugEnabled)
            {
                QLogger.Instance.Debug("GetAsyncQueryResults");
            }

            try
            {
                if (!AsyncQueriesActivated) return new List<KeyValuePair<Guid, List<ListIVdcQueryableUpdatedData>>>();
            }
            catch (Exception ex)
            {
                QLogger.Instance.ErrorFormat("Frontend.GetAsyncQueryResults.IsUserLoggedIn - {0} - {1}", ex.Message, ex.StackTrace);
            }

            List<KeyValuePair<Guid, List<ListIVdcQueryableUpdatedData>>> returnValue;
            try
            {
                returnValue = (List<KeyValuePair<Guid, List<ListIVdcQueryableUpdatedData>>>)Instance.GetAsyncQueryResults(new GetAsyncQueryResults1());
            }
            catch (Exception ex)
            {
                QLogger.Instance.ErrorFormat("Frontend.GetAsyncQueryResults.GetAsyncQueryResults - {0} - {1}", ex.Message, ex.StackTrace);
                returnValue = new List<KeyValuePair<Guid, List<ListIVdcQueryableUpdatedData>>>();
            }
            return returnValue;
        }

        /// <summary>
        /// Raises QueryStarted on the calling thread and runs the synchronous RunQuery on a
        /// thread-pool thread. Then, on the GUI context, it stores OriginalReturnValue and invokes
        /// asyncCallback. On success the callback gets the converter's output for ReturnValue, or
        /// the whole return value when there is no converter. On failure it runs only when
        /// HandleFailure is set, possibly with null. QueryComplete follows, with asyncQuery.Context
        /// as context, whether or not the callback ran.
        /// </summary>
        public static void RunQuery(VdcQueryType vdcQueryType, VdcQueryParametersBase vdcQueryParametersBase, AsyncQuery asyncQuery)
        {
            RaiseQueryStartedEvent(vdcQueryType, asyncQuery.Context);

            System.Threading.ThreadPool.QueueUserWorkItem(
                        delegate
                        {
                            VdcQueryReturnValue returnValue = RunQuery(vdcQueryType, vdcQueryParametersBase);

                            _eventsHandler.GuiSynchronizationContext.Post(delegate
                             {
                                 asyncQuery.OriginalReturnValue = returnValue;
                                 if (returnValue != null && returnValue.Succeeded)
                                 {
                                     if (asyncQuery.converterCallback != null)
                                     {
                                         asyncQuery.asyncCallback.Invoke(asyncQuery.Model, asyncQuery.converterCallback.Invoke(returnValue.ReturnValue, asyncQuery));
                                     }
                                     else
                                     {
                                         asyncQuery.asyncCallback.Invoke(asyncQuery.Model, returnValue);
                                     }
                                 }
                                 else
                                 {
                                     if (asyncQuery.HandleFailure)
                                     {
                                         asyncQuery.asyncCallback.Invoke(asyncQuery.Model, returnValue);
                                     }
                                 }
                                 RaiseQueryCompleteEvent(vdcQueryType, asyncQuery.Context);
                             }, null);

                        });
        }

        /// <summary>
        /// Same delivery as the RunQuery overload taking AsyncQuery, but it goes through the public
        /// endpoint, raises no QueryStarted or QueryComplete events and does not set
        /// OriginalReturnValue.
        /// </summary>
        public static void RunPublicQuery(VdcQueryType queryType, VdcQueryParametersBase parameters, AsyncQuery asyncQuery)
        {
            System.Threading.ThreadPool.QueueUserWorkItem(
                        delegate
                        {
                            VdcQueryReturnValue returnValue = RunPublicQuery(queryType, parameters);

                            _eventsHandler.GuiSynchronizationContext.Post(delegate
                             {
                                 if (returnValue != null && returnValue.Succeeded)
                                 {
                                     if (asyncQuery.converterCallback != null)
                                     {
                                         asyncQuery.asyncCallback.Invoke(asyncQuery.Model, asyncQuery.converterCallback.Invoke(returnValue.ReturnValue, asyncQuery));
                                     }
                                     else
                                     {
                                         asyncQuery.asyncCallback.Invoke(asyncQuery.Model, returnValue);
                                     }
                                 }
                                 else
                                 {
                                     if (asyncQuery.HandleFailure)
                                     {
                                         asyncQuery.asyncCallback.Invoke(asyncQuery.Model, returnValue);
                                     }
                                 }
                             }, null);

                        });
        }

        // Wrappers for 'RunMultipleQueries', which asynchronously returns a collection of query return values for a collection of query types and parameters.
        public static void RunMultipleQueries(List<VdcQueryType> queryTypeList, List<VdcQueryParametersBase> queryParamList, IFrontendMultipleQueryAsyncCallback callback)
        {
            // A null context means RaiseQueryEvent skips every QueryStarted and QueryComplete
            // event for this batch.
            RunMultipleQueries(queryTypeList, queryParamList, callback, null);
        }

        /// <summary>
        /// Events are raised once per list entry before and after the batch, and a null
        /// queryTypeList throws from that loop on the calling thread before any work is queued. The
        /// callback receives whatever the synchronous overload returned, including null for
        /// mismatched or null parameter lists.
        /// </summary>
        public static void RunMultipleQueries(List<VdcQueryType> queryTypeList, List<VdcQueryParametersBase> queryParamList, IFrontendMultipleQueryAsyncCallback callback, string context)
        {
            RaiseQueryStartedEvent(queryTypeList, context);

            System.Threading.ThreadPool.QueueUserWorkItem(
                delegate
                {
                    List<VdcQueryReturnValue> returnValues = RunMultipleQueries(queryTypeList, queryParamList);

                    _eventsHandler.GuiSynchronizationContext.Post(delegate
                    {
                        FrontendMultipleQueryAsyncResult queryAsyncResult = new FrontendMultipleQueryAsyncResult(queryTypeList, queryParamList, returnValues);
                        callback.Executed(queryAsyncResult);
                        RaiseQueryCompleteEvent(queryTypeList, context);
                    }, null);

                });
        }     

        #endregion

        #region Event Handling

        /// <summary>
        /// Assigned just before each event is raised so handlers can read which context triggered
        /// it. Being static, it holds only the most recent context, and Unsubscribe sets it to
        /// null.
        /// </summary>
        public static string CurrentContext { get; set; }

        /// <summary>
        /// Raises the event once per matching entry, so duplicates multiply: with
        /// subscribedQueryTypes [Search, Search], a Search query raises it twice. Nothing is raised
        /// when the context or the subscription list is null.
        /// </summary>
        private static void RaiseQueryEvent(Event queryEvent, VdcQueryType queryType, string context)
        {
            if (context != null && subscribedQueryTypes != null)
            {
                foreach (var type in subscribedQueryTypes)
                {
                    if (queryType == type)
                    {
                        CurrentContext = context;
                        queryEvent.raise(typeof(Frontend), System.EventArgs.Empty);
                    }
                }
            }
        }

        private static void RaiseQueryStartedEvent(VdcQueryType queryType, string context)
        {
            RaiseQueryEvent(QueryStartedEvent, queryType, context);
        }

        private static void RaiseQueryCompleteEvent(VdcQueryType queryType, string context)
        {
            RaiseQueryEvent(QueryCompleteEvent, queryType, context);
        }

        /// <summary>
        /// Raises per entry of the batch, so a batch listing the same type twice raises its events
        /// twice.
        /// </summary>
        private static void RaiseQueryStartedEvent(List<VdcQueryType> queryTypeList, string context)
        {
            foreach (var type in queryTypeList)
            {
                RaiseQueryStartedEvent(type, context);
            }
        }

        private static void RaiseQueryCompleteEvent(List<VdcQueryType> queryTypeList, string context)
        {
            foreach (var type in queryTypeList)
            {
                RaiseQueryCompleteEvent(type, context);
            }
        }

        #endregion

        #region Register Query

        /// <summary>
        /// The return data type depends on both the query type and its parameters, and None means
        /// the query cannot be registered, producing an ArgumentException.
        /// </summary>
        private static void CheckTypeAndThrowIfNeeded(VdcQueryType queryType, VdcQueryParametersBase queryParams, out RegisterableQueryReturnDataType type)
        {
            type = RegisterableQueryTypes.GetReturnedDataTypeByQueryType(queryType, queryParams);

            if (type == RegisterableQueryReturnDataType.None)
            {
                throw new ArgumentException(string.Format("BackendCallback::CheckTypeAndThrowIfNeeded: Failed to register queryType '{0}' - it is not a registerable query type!", queryType), "queryType");
            }
        }

        //when logging off, unregister and stop timer
        private static void UnregisterAll()
        {
            // Stopping first keeps a poll from starting while entries are being removed.
            asyncQueryTimer.Stop();
            List<KeyValuePair<Guid, RegistrationResult>> snapshot;
            // Iterating a copy lets UnregisterQuery remove entries from the dictionary without
            // breaking the enumeration, and keeps the lock released during backend calls.
            lock (queries) snapshot = queries.ToList();
            foreach (KeyValuePair<Guid, RegistrationResult> kvp in snapshot)
            {
                UnregisterQuery(kvp.Key);
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread and stops the timer for the length of a poll, so ticks do
        /// not pile up behind a slow one. It passes each query's updates or fault on, then posts a
        /// retrieval-count update for every returned id that is still registered. The timer
        /// restarts only if nothing threw. An exception is logged and rethrown, which leaves
        /// polling stopped until the next RegisterQuery starts it.
        /// </summary>
        private static void AsyncQueryTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (!IsUserLoggedIn)
            {
                asyncQueryTimer.Stop();
            }

            // Enabled can also be false because UnregisterAll or another stop ran after this tick
            // was queued, and then the tick does nothing.
            if (!asyncQueryTimer.Enabled)
            {
                return;
            }

            asyncQueryTimer.Stop();

            try
            {
                List<KeyValuePair<Guid, List<ListIVdcQueryableUpdatedData>>> updatedDataList = GetAsyncQueryResults();
                foreach (var keyValuePair in updatedDataList)
                {
                    if (keyValuePair.Value != null)
                    {
                        // A list of exactly one entry carrying a fault is treated as a fault
                        // report for that query, with Faulted supplying the action type and the
                        // VdcFault; otherwise each entry is applied as data.
                        if (keyValuePair.Value.Count == 1 && keyValuePair.Value[0].faulted != null)
                        {
                            BackendException(keyValuePair.Value[0].Faulted.Key, keyValuePair.Value[0].Faulted.Value);
                        }
                        else
                        {
                            foreach (var data in keyValuePair.Value)
                            {
                                QueryDataChanged(keyValuePair.Key, data);
                            }
                        }
                    }
                }
                // This second pass also covers ids whose update list was null, so one poll can
                // raise RetrievementCount by more than one. Two updates for an id add two in
                // QueryDataChanged and one here, taking it from 0 to 3. NotifyRetrieved runs only
                // in whichever posted action first sees zero. This pass uses
                // GuiSynchronizationContext without the inline fallback that QueryDataChanged has.
                if (updatedDataList.Count > 0)
                {
                    foreach (var res in updatedDataList)
                    {
                        RegistrationResult result;
                        bool found;
                        lock (queries) found = queries.TryGetValue(res.Key, out result);
                        if (found)
                        {
                            _eventsHandler.GuiSynchronizationContext.Post(delegate
                            {
                                if (result.RetrievementCount == 0)
                                {
                                    result.NotifyRetrieved();
                                }
                                result.RetrievementCount++;
                            }, null);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                QLogger.Instance.ErrorFormat("Frontend.BackendCallbackClient.GetAsyncQueries - {0} - {1}", ex.Message, ex.StackTrace);
                throw;
            }

            asyncQueryTimer.Start();
        }

        /// <summary>
        /// Ignores ids no longer registered. The data update and the retrieval count run on the GUI
        /// context when one is available, otherwise directly on the timer thread. The result and
        /// its data are captured before posting, so a later unregistration does not stop an update
        /// already posted.
        /// </summary>
        private static void QueryDataChanged(Guid queryId, IRegisterQueryUpdatedData updatedData)
        {
            SendOrPostCallback action;
            RegistrationResult result;
            bool found;
            lock (queries) found = queries.TryGetValue(queryId, out result);
            if (found)
            {
                QueryListIVdcQueryableUpdatableData queryData = (QueryListIVdcQueryableUpdatableData)result.Data;

                action = delegate
                {
                    queryData.QueryDataChanged(updatedData);
                    if (result.RetrievementCount == 0)
                    {
                        result.NotifyRetrieved();
                    }
                    result.RetrievementCount++;
                };

                if (_eventsHandler != null && _eventsHandler.GuiSynchronizationContext != null)
                {
                    _eventsHandler.GuiSynchronizationContext.Post(action, null);
                }
                else
                {
                    action(null);
                }
            }
        }

        /// <summary>
        /// Handles a faulted async query result.
        /// A missing host resource stops polling and reports the backend as faulted; other faults are reported as action execution failures.
        /// </summary>
        private static void BackendException(VdcActionType actionType, VdcFault fault)
        {
            // The tick that called this still restarts the timer when it finishes. Because
            // BackendFaulted clears LoggedInUser when a handler exists, the next tick then stops
            // the timer at its login check. Other faults go to RunActionExecutionFailed and are
            // translated with the VDS translator.
            switch (fault.Error)
            {
                case VdcBllErrors.RESOURCE_MANAGER_VDS_NOT_FOUND:
                    {
                        asyncQueryTimer.Stop();
                        BackendFaulted();
                        break;
                    }
                default:
                    RunActionExecutionFailed(actionType, fault);
                    break;
            }
        }

        #endregion

    }

}
