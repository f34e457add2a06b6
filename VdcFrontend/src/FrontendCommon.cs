/*
 * Routes client calls (login, logoff, actions, queries, query registrations and public queries) to
 * a backend chosen by configuration. That backend is either a local backend, or the "Remoting"
 * interface, created once in the static constructor, or a WCF duplex channel held by WCFFactory.
 * Every call re-reads the RemoteBackend and RemoteInterface settings to decide between local and
 * WCF. Which backend inside that mode is used follows _currentBackendType, which the AutoLogIn
 * setter and the CurrentBackendType getter update. Actions, queries and logoff catch their
 * exceptions, log them through QLogger, report them to the optional handler given to
 * InitEventsHandler, and return null, blank or partial results instead of throwing. CanDoAction
 * messages and fault messages pass through two ErrorTranslator instances built from configured
 * files before the handler sees them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ServiceModel;
using VdcCommon;
using VdcCommon.Errors;
using VdcCommon.Interfaces;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcUtils;
using VdcCommon.Users;
using System.Runtime.Remoting.Messaging;
using System.Web;

namespace VdcFrontend
{
    public static class Frontend
    {
        public const string BackendProxy = "BackendProxyKey";
        public const string BackendProxyFactory = "BackendProxyFactory";
        /// <summary>
        /// Set only in the static constructor, and only when the backend is local or
        /// RemoteInterface is "Remoting"; in WCF mode it stays null and Instance goes to WCFFactory
        /// instead.
        /// </summary>
        private static IBackend _backend = null;
        /// <summary>
        /// Assigned under the same condition as _backend; PublicServices returns it only in that
        /// mode.
        /// </summary>
        private static readonly IPublicServices _publicServices = null;
        /// <summary>
        /// Callback shared by every query registration, set by either Login overload from
        /// WCFFactory; while it is null the Register methods return Guid.Empty with null data and
        /// UnregisterQuery does nothing.
        /// </summary>
        private static BackendCallback _backendCallback = null;
        /// <summary>
        /// Translates CanDoAction messages of actions and the exception string of failed queries;
        /// built from the AppErrorsFileName setting and replaceable through InitErrorTranslator.
        /// </summary>
        private static ErrorTranslator _canDoActionErrorsTranslator;
        /// <summary>
        /// Translates only execution-fault messages, in RunActionExecutionFailed; built from the
        /// VdsErrorsFileName setting.
        /// </summary>
        private static ErrorTranslator _vdsErrorsTranslator;
        private static IFrontendEventsHandler _eventsHandler = null;
        /// <summary>
        /// Filled on first read of InternalUserBackend and reused afterwards.
        /// </summary>
        private static IUserBackend _userBackend = null;
        /// <summary>
        /// Starts as NotInitialized; the AutoLogIn setter moves it between Backend and AutoBackend,
        /// and the CurrentBackendType getter can turn it into UserBackend or Backend.
        /// </summary>
        private static BackendType _currentBackendType;
        private static bool _autoLogin = false;

        /// <summary>
        /// Runs once before Frontend is first used. An exception thrown here becomes a
        /// TypeInitializationException on every later use of the class. The local objects are built
        /// under the negation of the test that Instance, UserBackend, AutoBackend and
        /// PublicServices use to choose WCF, so none of those readers touch _backend or
        /// _publicServices in WCF mode.
        /// </summary>
        static Frontend()
        {
            _currentBackendType = BackendType.NotInitialized;
            if (!Config.GetValue<bool>(ConfigValues.RemoteBackend) || (Config.GetValue<string>(ConfigValues.RemoteInterface) == "Remoting"))
            {
                // Both objects come from BackendFactory; the director registration that follows
                // casts _backend to ISession, which throws InvalidCastException if the created
                // backend does not implement it.
                _backend = BackendFactory.createBackend();
                _publicServices = BackendFactory.createClientPublicServices();
                // Register Director so session will be deleted if disconnection from backend
                SessionContainer.Instance.Director = (ISession)_backend;
           }

            // Both translators are built in every mode, WCF included; a throwing ErrorTranslator
            // constructor fails the whole type initializer.
            _canDoActionErrorsTranslator = new ErrorTranslator(Config.GetValue<string>(ConfigValues.AppErrorsFileName));
            _vdsErrorsTranslator = new ErrorTranslator(Config.GetValue<string>(ConfigValues.VdsErrorsFileName));
        }

        /// <summary>
        /// Builds the login parameters for both Login overloads. Outside an ASP.NET request the
        /// browser and session id stay empty; inside one they are read from HttpContext. The IP
        /// address is always empty, and IsAdmin is always true whatever the action type.
        /// </summary>
        private static LoginUserParameters GetLoginParameters(VdcActionType actionType, string userName, string password, string domain)
        {
            string browser = string.Empty;
            // Platform name and version are joined with no separator; for example Win32NT with
            // version 6.2.9200.0 gives "Win32NT6.2.9200.0".
            string osVersion = Environment.OSVersion.Platform.ToString() + Environment.OSVersion.Version.ToString();
            string ipAddress = string.Empty;
            string sessionId = string.Empty;
            if (InWebRequest)
            {
                // Reached only after InWebRequest returned true, so HttpContext.Current is
                // non-null inside ReadWebRequest.
                ReadWebRequest(ref sessionId, ref browser);
            }

            LoginUserParameters parm = new LoginUserParameters(userName, password, domain, osVersion, browser, ipAddress);
            parm.IsAdmin = true;
            parm.SessionId = sessionId;
            parm.ActionType = actionType;
            return parm;
        }

        // System.Web's HttpContext is reached only through the methods below, and only where the host has it
        // (PowerShell 7 has neither HttpContext nor CallContext), as VdcUtils' SessionContainer does.
        private static bool InWebRequest
        {
            // Type.GetType with throwOnError false returns null instead of throwing when
            // System.Web cannot be loaded, and && then skips HasHttpContext, the first code that
            // touches HttpContext.
            get { return Type.GetType("System.Web.HttpContext, System.Web, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", false) != null && HasHttpContext(); }
        }

        /// <summary>
        /// NoInlining keeps the HttpContext reference out of InWebRequest's body, so the JIT
        /// resolves System.Web only when this method is first called.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static bool HasHttpContext()
        {
            return HttpContext.Current != null;
        }

        /// <summary>
        /// Fills both ref arguments from the current request. The browser text is name and version
        /// joined by one space; a browser "Chrome" with version "120.0" gives "Chrome 120.0".
        /// HttpContext.Current is dereferenced unchecked, so the caller must have tested
        /// InWebRequest first.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void ReadWebRequest(ref string sessionId, ref string browser)
        {
                // A handler without session state has no Session: the session id stays empty.
                if (HttpContext.Current.Session != null)
                {
                    sessionId = HttpContext.Current.Session.SessionID;
                }
                browser = HttpContext.Current.Request.Browser.Browser + " " + HttpContext.Current.Request.Browser.Version;
        }

        /// <summary>
        /// Under ASP.NET an uninitialized backend type becomes the user backend;
        /// without WCF remoting the local backend is used
        /// </summary>
        private static BackendType CurrentBackendType
        {
            // Resolves the type on each read and stores it. In a web request a
            // still-NotInitialized type becomes UserBackend. In every other case where
            // RemoteBackend is false, the type is forced to Backend, overriding an AutoBackend set
            // through AutoLogIn. In remote mode outside a web request the stored value comes back
            // unchanged, so it can still be NotInitialized.
            get
            {
                if(InWebRequest && _currentBackendType == BackendType.NotInitialized)
                {
                    _currentBackendType = BackendType.UserBackend;
                }
                else if(!Config.GetValue<bool>(ConfigValues.RemoteBackend))
                {
                    _currentBackendType = BackendType.Backend;
                }

                return _currentBackendType;
            }
        }
        internal static IBackend Instance
        {
            // WCF is used only when RemoteBackend is true and RemoteInterface is anything other
            // than "Remoting". It then returns the direct-login channel, or throws
            // BackendNotExistException when none exists. Otherwise InitRequest first copies the
            // ASP.NET session id and user into the logical call context, and then the shared local
            // backend is returned.
            get
            {
                if (Config.GetValue<bool>(ConfigValues.RemoteBackend) && Config.GetValue<string>(ConfigValues.RemoteInterface) != "Remoting")
                {
                    return WCFFactory.GetBackend();
                }
                else
                {
                    InitRequest();
                    IBackend result = _backend;
                    return result;
                }
            }
        }

        /// <summary>
        /// returns IUserBackend interface, the default implemetation of the interface is based and ASP Session Id
        /// the method will get session id and acquire the user data whenever needed, if a new user will log in, 
        /// the Frontend will only hold another ASP.NET Session Id and all the function calls will now be done on 
        /// behalf of the new user
        /// </summary>
        public static IUserBackend UserBackend
        {
            // The stored VdcUser is looked up on every read. In WCF mode a WCF user channel is
            // returned when no user is stored or RemoteUserBackend is set. With a stored user and
            // RemoteUserBackend false, and in every non-WCF mode, the locally created
            // InternalUserBackend is returned.
            get
            {
                VdcUser user = SessionContainer.Instance.GetData("VdcUser") as VdcUser;
                if (Config.GetValue<bool>(ConfigValues.RemoteBackend) && Config.GetValue<string>(ConfigValues.RemoteInterface) != "Remoting")
                {
                    if (user == null || Config.GetValue<bool>(ConfigValues.RemoteUserBackend))
                    {
                        return WCFFactory.GetUserBackend();
                    }
                }
                IUserBackend result = InternalUserBackend;
                return result;
            }
        }

        /// <summary>
        /// returns an implementation of IUserBackend using the default execution context of VDC_BLL namespace (VdcUser)
        /// </summary>
        private static IUserBackend InternalUserBackend
        {
            get
            {
                // The as cast yields null when GetDynamicBackend returns something that is not an
                // IUserBackend; creation is then tried again on the next read.
                if (_userBackend == null)
                {
                    _userBackend = BackendFactory.GetDynamicBackend() as IUserBackend;
                }
                return _userBackend;
            }
        }

        /// <summary>
        /// returns IAutoBackend interface, the default implemetation of the interface is based and ASP Session Id
        /// the method will get session id and acquire the user data whenever needed, if a new user will log in, 
        /// the Frontend will only hold another ASP.NET Session Id and all the function calls will now be done on 
        /// behalf of the new user
        /// </summary>
        public static IAutoBackend AutoBackend
        {
            // Null in every non-WCF mode, so the AutoBackend paths of Login, Logoff, RunAction and
            // RunQuery need WCF mode. In WCF mode the shared auto channel is reused or created,
            // and the callback handed back is discarded.
            get
            {
                IAutoBackend autoBackend = null;
                if (Config.GetValue<bool>(ConfigValues.RemoteBackend) && Config.GetValue<string>(ConfigValues.RemoteInterface) != "Remoting")
                {
                    BackendCallback callBack;
                    autoBackend = WCFFactory.GetAutoBackend(out callBack);
                }
                return autoBackend;
            }
        }

        public static IPublicServices PublicServices
        {
            get
            {
                // Local mode returns the object created in the static constructor; WCF mode
                // returns a channel created anew on this read, which aborts the previously
                // returned one.
                if (!Config.GetValue<bool>(ConfigValues.RemoteBackend) || Config.GetValue<string>(ConfigValues.RemoteInterface) == "Remoting")
                    return _publicServices;
                return WCFFactory.PublicServices;
            }
        }

        public static IFrontendEventsHandler EventsHandler 
        {
            get
            {
                // Null until InitEventsHandler runs; every notification site checks for null, so
                // without a handler failures are only logged.
                return _eventsHandler;
            }
        }

        /// <summary>
        /// Flag that represents login via SsoToken or via direct Username and Password
        /// </summary>
        public static bool AutoLogIn
        {
            get
            {
                return _autoLogin;
            }
            internal set
            {
                // Moves only between Backend and AutoBackend: true turns Backend or NotInitialized
                // into AutoBackend, false turns AutoBackend or NotInitialized into Backend, and
                // UserBackend is left as it is in both cases.
                _autoLogin = value;
                if (_autoLogin)
                {
                    if (_currentBackendType == BackendType.Backend || _currentBackendType == BackendType.NotInitialized)
                    {
                        _currentBackendType = BackendType.AutoBackend;
                    }
                }
                else
                {
                    if (_currentBackendType == BackendType.AutoBackend || _currentBackendType == BackendType.NotInitialized)
                    {
                        _currentBackendType = BackendType.Backend;
                    }
                }
            }
        }

        /// <summary>
        /// In WCF mode a user counts as logged in when the channel for the current login style
        /// exists. Without WCF (local backend or the "Remoting" configuration) this always returns true.
        /// </summary>
        public static bool IsUserLoggedIn
        {
            get
            {
                if (Config.GetValue<bool>(ConfigValues.RemoteBackend) && Config.GetValue<string>(ConfigValues.RemoteInterface) != "Remoting")
                {
                    // Only the channel matching the login style is checked; for example with
                    // AutoLogIn true a null WCFFactory.Backend does not matter, and the result is
                    // false only when WCFFactory.AutoBackend is null.
                    return  !(AutoLogIn && WCFFactory.AutoBackend==null) && !(!AutoLogIn && WCFFactory.Backend==null);
                }
                else
                    return true;
            }
        }
 	   
        /// <summary>
        /// Logs off through the channel matching the login style, and drops that channel reference
        /// in WCFFactory once the call returns, whether the logoff succeeded or not. The stored
        /// VdcUser is cleared only on success. Does nothing when IsUserLoggedIn is false.
        /// Exceptions are logged and reported as a closed connection rather than thrown.
        /// </summary>
        public static void Logoff(LogoutUserParameters parameters)
        {
            try
            {
                if (IsUserLoggedIn)
                {
                    VdcReturnValueBase result = null;
                    if (AutoLogIn)
                    {
                        result = AutoBackend.Logoff(parameters);
                        WCFFactory.AutoBackend = null;
                    }
                    else
                    {
                        result = Instance.Logoff(parameters);
                        WCFFactory.Backend = null;
                    }
                    // HandleActionResult clears channels only for AutoLogin and LoginUser, so for
                    // LogoutUser it only reports CanDoAction or execution failures.
                    HandleActionResult(VdcActionType.LogoutUser, result);
                    if (result != null && result.Succeeded)
                    {
                        SessionContainer.Instance.SetData("VdcUser", null);
                    }
               }
            }
            catch (BackendException ex)
            {
                QLogger.Instance.ErrorFormat("Problem with Connection to Backend. Error: {0}", ex);
                if (EventsHandler != null)
                    EventsHandler.ConnectionClosed(ex);
            }
            catch (InvalidOperationException ex)
            {
                QLogger.Instance.ErrorFormat("Problem with Backend remote configuration. Error: {0}", ex);
                if (EventsHandler != null)
                    EventsHandler.ConnectionClosed(ex);
            }
            catch (Exception ex) //excluding exception that are handled by .net handlers
            {
                QLogger.Instance.ErrorFormat("Unhandled exception. Exception {0}", ex);
                if (EventsHandler != null)
                    EventsHandler.ConnectionClosed(ex);
            }
        }

        /// <summary>
        /// Automatic login with an empty user name and password and the configured domain. Setting
        /// AutoLogIn first switches the backend type to AutoBackend before any channel is
        /// requested. No exception is caught here, so failures reach the caller. The action's
        /// return value is cast to VdcUser and stored whatever HandleActionResult decided.
        /// </summary>
        public static VdcUser Login()
        {
            AutoLogIn = true;
            string userName = string.Empty;
            string domain = Config.GetValue<string>(ConfigValues.DomainName);
            //the autoBackend is requested in order to get callback for the login as well
            if (_backendCallback == null)
            {
                // GetAutoBackend creates the shared auto channel if it is missing and returns its
                // callback, so registrations made after this login use the auto channel's
                // callback.
                WCFFactory.GetAutoBackend(out _backendCallback);
            }
            VdcReturnValueBase actionReturnValue = AutoBackend.Login(GetLoginParameters(VdcActionType.AutoLogin, userName, string.Empty, domain));
            HandleActionResult(VdcActionType.AutoLogin, actionReturnValue);

            VdcUser result = (VdcUser)actionReturnValue.ActionReturnValue;
            SessionContainer.Instance.SetData("VdcUser", result);
            return result;
        }

        /// <summary>
        /// Direct login. In WCF mode a fresh backend channel is created first, closing any previous
        /// one, and its callback replaces _backendCallback for later query registrations. Channel
        /// creation sits outside the try, so its exceptions propagate. Exceptions inside the try
        /// are logged and turn into a null return.
        /// </summary>
        public static VdcUser Login(string userName, string password, string domain)
        {
            VdcUser vdcUser = null;
            AutoLogIn = false;

            if (Config.GetValue<bool>(ConfigValues.RemoteBackend) && Config.GetValue<string>(ConfigValues.RemoteInterface) != "Remoting")
                WCFFactory.CreateBackend(out _backendCallback);

            try
            {
                VdcReturnValueBase actionReturnValue = Instance.Login(GetLoginParameters(VdcActionType.LoginAdminUser, userName, password, domain));
                // LoginUser is the value that makes HandleActionResult drop WCFFactory.Backend
                // when this login fails.
                HandleActionResult(VdcActionType.LoginUser, actionReturnValue);
                vdcUser = (VdcUser)actionReturnValue.ActionReturnValue;
                SessionContainer.Instance.SetData("VdcUser", vdcUser);
            }
            catch (Exception ex)
            {
                QLogger.Instance.ErrorFormat("Error during login: {0}", ex);
            }
            return vdcUser;
        }

        /// <summary>
        /// Registers a search with the current callback and returns its id, with the live result
        /// collection in data; the maxCount limit travels inside the SearchParameters.
        /// </summary>
        public static Guid RegisterSearch(string pattern, SearchType searchType, int maxCount, out ObservableCollection<IVdcQueryable> data)
        {
            if (_backendCallback != null)
            {
                SearchParameters parameters = new SearchParameters(pattern, searchType);
                parameters.MaxCount = maxCount;
                return _backendCallback.RegisterQuery(VdcQueryType.Search, parameters, out data);
            }
            data = null;
            return Guid.Empty;
        }

        /// <summary>
        /// A search is an ordinary registered query, so removing it is plain UnregisterQuery.
        /// </summary>
        public static void UnregisterSearch(Guid searchId)
        {
            UnregisterQuery(searchId);
        }

        /// <summary>
        /// Single-object variant: data goes by ref to the callback; without a callback it is
        /// overwritten with null and Guid.Empty is returned.
        /// </summary>
        public static Guid RegisterQuery(VdcQueryType queryType, VdcQueryParametersBase queryParams, ref IVdcQueryable data)
        {
            if (_backendCallback != null)
            {
                return _backendCallback.RegisterQuery(queryType, queryParams, ref data);
            }
            data = null;
            return Guid.Empty;
        }

        public static Guid RegisterQuery(VdcQueryType queryType, VdcQueryParametersBase queryParams, out ObservableCollection<IVdcQueryable> data)
        {
            if (_backendCallback != null)
            {
                return _backendCallback.RegisterQuery(queryType, queryParams, out data);
            }
            data = null;
            return Guid.Empty;
        }

        /// <summary>
        /// Without a callback nothing happens, so passing back the Guid.Empty of a registration
        /// made before login has no effect.
        /// </summary>
        public static void UnregisterQuery(Guid queryID)
        {
            if (_backendCallback != null)
            {
                _backendCallback.UnregisterQuery(queryID);
            }
        }

        /// <summary>
        /// Called on each local read of Instance; outside an ASP.NET request it leaves the logical
        /// call context as it was.
        /// </summary>
        private static void InitRequest()
        {
            if (InWebRequest)
            {
                InitWebRequest();
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void InitWebRequest()
        {
            // Without session state neither value is set. When no VdcUser is stored, an earlier
            // VdcUser entry in the logical call context is left in place rather than removed.
            // CallContext.LogicalSetData values flow to code this request calls later, including
            // on other threads.
            if (HttpContext.Current.Session != null)
            {
                CallContext.LogicalSetData("SessionId", HttpContext.Current.Session.SessionID);
                VdcUser user = SessionContainer.Instance.GetData("VdcUser") as VdcUser;
                if (user != null)
                {
                    CallContext.LogicalSetData("VdcUser", user);
                }
            }
        }

        /// <summary>
        /// Replaces any earlier handler; passing null turns all notifications off.
        /// </summary>
        public static void InitEventsHandler(IFrontendEventsHandler eventsHandler)
        {
            _eventsHandler = eventsHandler;
        }

        /// <summary>
        /// Allows setting of a custom error message translator for execute action. (optional)
        /// Default translator will be used if one is not set.
        /// </summary>
        /// <param name="errorTranslator">The custom translator to use.</param>
        public static void InitErrorTranslator(ErrorTranslator errorTranslator)
        {
            // Replaces only the CanDoAction translator; execution faults keep the translator built
            // from VdsErrorsFileName.
            _canDoActionErrorsTranslator = errorTranslator;
        }

        /// <summary>
        /// Runs the specified action type
        /// This function notifies the caller asyncroniousely on CanDoAction errors.
        /// </summary>
        /// <param name="actionType">The action type.</param>
        /// <param name="parameter"></param>
        /// <returns>The CanDoAction error of the action, or null if there was none.</returns>
        public static VdcReturnValueBase RunActionAsyncroniousely(VdcActionType actionType, VdcActionParametersBase parameter)
        {
            // Because RunMultipleActions returns only failures, this yields the action's
            // CanDoAction error, or null when it passed or an exception was caught; when the user
            // is not logged in it yields a blank VdcReturnValueBase.
            List<VdcActionParametersBase> parameters = new List<VdcActionParametersBase>() { parameter };
            List<VdcReturnValueBase> results = RunMultipleActions(actionType, parameters);
            if (results.Count > 0)
            {
                return results[0];
            }
            return null;
        }

        /// <summary>
        /// Runs the specified action type
        /// This function notifies the caller asyncroniousely on CanDoAction errors.
        /// </summary>
        /// <param name="actionType">The action type.</param>
        /// <param name="parameters"></param>
        /// <returns>A list of VdcReturnValueBase that contains the CanDoAction errors for the failed ones</returns>
        public static List<VdcReturnValueBase> RunMultipleActions(VdcActionType actionType, List<VdcActionParametersBase> parameters)
        {
            // Collects only results whose CanDoAction is false. When an exception is caught, the
            // list holds whatever was gathered before it, which is nothing if the backend call
            // itself threw.
            List<VdcReturnValueBase> errors = new List<VdcReturnValueBase>();

            // The UserBackend type passes this guard whatever IsUserLoggedIn says. A blocked call
            // adds one blank result, so callers get a non-empty list.
            if (!IsUserLoggedIn && CurrentBackendType != BackendType.UserBackend)
            {
                errors.Add(new VdcReturnValueBase());
                QLogger.Instance.WarnFormat("Attempting to execute RunMultipleAction for action: {0} while user not logged in", actionType.ToString());
            }
            else
            {
                try
                {
                    // Only the Backend type goes to the local Instance; every other type,
                    // AutoBackend and NotInitialized included, goes to UserBackend.
                    List<VdcReturnValueBase> results = (CurrentBackendType == BackendType.Backend) ?
                   Instance.RunMultipleActions(actionType, parameters) :
                   UserBackend.RunUserMultipleActions(actionType, parameters);

                    //report errors via EventHandler
                    foreach (VdcReturnValueBase result in results)
                    {
                        if (!result.CanDoAction)
                        {
                            errors.Add(result);
                        }
                    }

                    // Translation and notification both need a handler; without one the returned
                    // errors keep their untranslated messages.
                    if (errors.Count != 0 && EventsHandler != null)
                    {
                        TranslateErrors(errors);
                        EventsHandler.RunActionFailed(errors);
                    }
                }
                catch (BackendException ex)
                {
                    QLogger.Instance.ErrorFormat("Problem with Connection to Backend. Error: {0}", ex);
                    if (EventsHandler != null)
                        EventsHandler.ConnectionClosed(ex);
                }
                catch (InvalidOperationException ex)
                {
                    QLogger.Instance.ErrorFormat("Problem with Backend remote configuration. Error: {0}", ex);
                    if (EventsHandler != null)
                        EventsHandler.ConnectionClosed(ex);
                }
                catch (Exception ex) //excluding exception that are handled by .net handlers
                {
                    QLogger.Instance.ErrorFormat("Unhandled exception. Exception {0}", ex);
                    if (EventsHandler != null)
                        EventsHandler.ConnectionClosed(ex);
                }
            }
            return errors;
        }

        /// <summary>
        /// Runs the specified action type
        /// This function notifies the caller asyncroniousely on CanDoAction errors.
        /// </summary>
        /// <param name="actionType">The action type.</param>
        /// <param name="parameter"></param>
        /// <returns>The result of the action.</returns>
        public static VdcReturnValueBase RunAction(VdcActionType actionType, VdcActionParametersBase parameter)
        {
            // Dispatches one action to the backend chosen by CurrentBackendType, read once for the
            // switch, and then lets HandleActionResult report failures. Returns null when an
            // exception was caught, and a blank result when the user is not logged in.
            VdcReturnValueBase result = null;

            if (!IsUserLoggedIn && CurrentBackendType != BackendType.UserBackend)
            {
                result = new VdcReturnValueBase();
                QLogger.Instance.WarnFormat("Attempting to execute RunAction for action: {0} while user not logged in", actionType.ToString());
            }
            else
            {
                try
                {
                    switch (CurrentBackendType)
                    {
                        case BackendType.Backend:
                            result = Instance.RunAction(actionType, parameter);
                            break;
                        case BackendType.UserBackend:
                            result = UserBackend.RunUserAction(actionType, parameter);
                            break;
                        case BackendType.AutoBackend:
                            result = AutoBackend.RunAutoAction(actionType, parameter);
                            break;
                        default:
                            // NotInitialized ends here. The BackendException handler below catches
                            // the throw, so the caller gets null and the handler receives
                            // ConnectionClosed.
                            throw new BackendFaultException();
                    }

                    HandleActionResult(actionType, result);
                }
                catch (BackendException ex)
                {
                    QLogger.Instance.ErrorFormat("Problem with Connection to Backend. Error: {0}", ex);
                    if (EventsHandler != null)
                        EventsHandler.ConnectionClosed(ex);
                }
                catch (InvalidOperationException ex)
                {
                    QLogger.Instance.ErrorFormat("Problem with Backend remote configuration. Error: {0}", ex);
                    if (EventsHandler != null)
                        EventsHandler.ConnectionClosed(ex);
                }
                catch (Exception ex) //excluding exception that are handled by .net handlers
                {
                    QLogger.Instance.ErrorFormat("Unhandled exception. Exception {0}", ex);
                    if (EventsHandler != null)
                        EventsHandler.ConnectionClosed(ex);
                }
            }
            return result;
        }

        /// <summary>
        /// A CanDoAction failure has its messages translated, even without a handler, and is sent
        /// to RunActionFailed. An action that passed CanDoAction but ran synchronously and did not
        /// succeed sends its fault to RunActionExecutionFailed. Asynchronous results are not judged
        /// on Succeeded here.
        /// </summary>
        private static void HandleActionResult(VdcActionType actionType, VdcReturnValueBase returnValue)
        {
            bool passed = true;
            if (!returnValue.CanDoAction)
            {
                passed = false;
                List<VdcReturnValueBase> errors = new List<VdcReturnValueBase>() { returnValue };
                TranslateErrors(errors);
                if (EventsHandler != null)
                    EventsHandler.RunActionFailed(errors);
            }
            else if (returnValue.IsSyncronious && !returnValue.Succeeded)
            {
                passed = false;
                RunActionExecutionFailed(actionType, returnValue.Fault);
            }

            if (!passed)
            {
                // Only the two login actions drop their WCF channel, which makes IsUserLoggedIn
                // false for that login style; other failing actions leave the channels alone.
                switch (actionType)
                {
                    case VdcActionType.AutoLogin:
                        WCFFactory.AutoBackend = null;
                        break;
                    case VdcActionType.LoginUser:
                        WCFFactory.Backend = null;
                        break;
                }
            }
        }

        /// <summary>
        /// Rewrites each result's CanDoActionMessages in place, so the same objects the callers
        /// receive carry the translated texts.
        /// </summary>
        private static void TranslateErrors(List<VdcReturnValueBase> errors)
        {
            foreach (VdcReturnValueBase error in errors)
            {
                error.CanDoActionMessages = _canDoActionErrorsTranslator.TranslateErrorText(error.CanDoActionMessages);
            }
        }

        /// <summary>
        /// Same login guard and dispatch as RunAction, plus a debug log of elapsed time. A failed
        /// query is reported to RunQueryFailed, but only with a handler. Returns null when an
        /// exception was caught, and a blank VdcQueryReturnValue when the user is not logged in.
        /// </summary>
        public static VdcQueryReturnValue RunQuery(VdcQueryType queryType, VdcQueryParametersBase parameters)
        {
            VdcQueryReturnValue returnData = null;

            if (!IsUserLoggedIn && CurrentBackendType != BackendType.UserBackend)
            {
                returnData = new VdcQueryReturnValue();
                QLogger.Instance.WarnFormat("Attempting to execute RunQuery for query: {0} while user not logged in", queryType.ToString());
            }
            else
            {
                DateTime start = DateTime.Now;
                try
                {
                    switch (CurrentBackendType)
                    {
                        case BackendType.Backend:
                            returnData = Instance.RunQuery(queryType, parameters);
                            break;
                        case BackendType.UserBackend:
                            returnData = UserBackend.RunUserQuery(queryType, parameters);
                            break;
                        case BackendType.AutoBackend:
                            returnData = AutoBackend.RunAutoQuery(queryType, parameters);
                            break;
                        default:
                            throw new BackendFaultException();
                    }

                    // The elapsed milliseconds are truncated by the int cast; for example 12.7 ms
                    // is logged as 12.
                    QLogger.Instance.DebugFormat("Query {0}. Took Time : {1}",queryType, (int)DateTime.Now.Subtract(start).TotalMilliseconds);
                    if (!returnData.Succeeded && EventsHandler != null)
                    {
                        // Only an ExceptionString that exactly matches a VdcBllMessages member
                        // name, case included, is translated; any other text reaches the handler
                        // unchanged.
                        if (Enum.IsDefined(typeof(VdcBllMessages), returnData.ExceptionString))
                        {
                            returnData.ExceptionString = _canDoActionErrorsTranslator.TranslateErrorTextSingle(returnData.ExceptionString);                         
                        }
                        EventsHandler.RunQueryFailed(returnData);
                    }
                }
                catch (BackendException ex)
                {
                    QLogger.Instance.ErrorFormat("Problem with Connection to Backend. Error: {0}", ex);
                    if (EventsHandler != null)
                        EventsHandler.ConnectionClosed(ex);
                }
                catch (InvalidOperationException ex)
                {
                    QLogger.Instance.ErrorFormat("Problem with Backend remote configuration. Error: {0}", ex);
                    if (EventsHandler != null)
                        EventsHandler.ConnectionClosed(ex);
                }
                catch (Exception ex) //excluding exception that are handled by .net handlers
                {
               
                    QLogger.Instance.ErrorFormat("Unhandled exception. Exception {0}", ex);
                    if (EventsHandler != null)
                        EventsHandler.ConnectionClosed(ex);
                }
            }
            return returnData;
        }

        /// <summary>
        /// Always goes to the local Instance whatever the backend type, and returns nothing; a
        /// blocked call is only logged, with no handler notification.
        /// </summary>
        internal static void RunAsyncQuery(VdcQueryType queryType, VdcQueryParametersBase parameters)
        {
            if (!IsUserLoggedIn && CurrentBackendType != BackendType.UserBackend)
            {
                QLogger.Instance.WarnFormat("Attempting to execute RunAsyncQuery for query: {0} while user not logged in", queryType);
                return;
            }

            try
            {
                Instance.RunAsyncQuery(queryType, parameters);
            }
            catch (BackendException ex)
            {
                QLogger.Instance.ErrorFormat("Problem with Connection to Backend. Error: {0}", ex);
                if (EventsHandler != null)
                    EventsHandler.ConnectionClosed(ex);
            }
            catch (InvalidOperationException ex)
            {
                QLogger.Instance.ErrorFormat("Problem with Backend remote configuration. Error: {0}", ex);
                if (EventsHandler != null)
                    EventsHandler.ConnectionClosed(ex);
            }
            catch (Exception ex) //excluding exception that are handled by .net handlers
            {
                QLogger.Instance.ErrorFormat("Unhandled exception. Exception {0}", ex);
                if (EventsHandler != null)
                    EventsHandler.ConnectionClosed(ex);
            }
        }

        #region Backend Faults

        /// <summary>
        /// Called by WCFFactory's Faulted handlers after they have cleared the faulted channel;
        /// turns the fault into ConnectionClosed with a BackendCommunicationException.
        /// </summary>
        public static void BackendFaulted()
        {
            if (EventsHandler != null)
            {
                EventsHandler.ConnectionClosed(new BackendCommunicationException());
            }
        }

        public static void RunActionExecutionFailed(VdcActionType actionType, VdcFault fault)
        {
            if (EventsHandler != null)
            {
                // Translated in place on the caller's fault object, and only when a handler
                // exists; without one the message stays untranslated.
                fault.Message = _vdsErrorsTranslator.TranslateErrorTextSingle(fault.Message);
                EventsHandler.RunActionExecutionFailed(actionType, fault);
            }
        }

        #endregion Backend Faults

        #region Global funcions
        /// <summary>
        /// Public queries skip the login guard and backend type and go straight through
        /// PublicServices, which in WCF mode opens a fresh channel on each call. The
        /// ExceptionString is not translated here, and exceptions go to PublicConnectionClosed
        /// instead of ConnectionClosed.
        /// </summary>
        public static VdcQueryReturnValue RunPublicQuery(VdcQueryType queryType, VdcQueryParametersBase parameters)
        {
            VdcQueryReturnValue returnData = null;

            try
            {
                returnData = PublicServices.RunPublicQuery(queryType, parameters);
                if (!returnData.Succeeded && EventsHandler != null)
                {
                    EventsHandler.RunQueryFailed(returnData);
                }
            }
            catch (BackendException ex)
            {
                QLogger.Instance.ErrorFormat("Problem with Connection to Backend. Error: {0}", ex);
                if (EventsHandler != null)
                    EventsHandler.PublicConnectionClosed(ex);
            }
            catch (InvalidOperationException ex)
            {
                QLogger.Instance.ErrorFormat("Problem with Backend remote configuration. Error: {0}", ex);
                if (EventsHandler != null)
                    EventsHandler.PublicConnectionClosed(ex);
            }
            catch (Exception ex) //excluding exception that are handled by .net handlers
            {

                QLogger.Instance.ErrorFormat("Unhandled exception. Exception {0}", ex);
                if (EventsHandler != null)
                    EventsHandler.PublicConnectionClosed(ex);
            }
            return returnData;
        }

        public static void PublicServicesFaulted()
        {
            // Public counterpart of BackendFaulted: reports a PublicServicesCommunicationException
            // through PublicConnectionClosed when a handler exists.
            if (EventsHandler != null)
            {
                EventsHandler.PublicConnectionClosed(new PublicServicesCommunicationException());
            }
        }

        #endregion Global funcions

    }

    /// <summary>
    /// The base type for all backend exceptions
    /// </summary>
    public abstract class BackendException : ApplicationException
    {
        /// <summary>
        /// Protected, so only subclasses are created; each subclass shown overrides Message with a
        /// fixed text instead of passing one to the base.
        /// </summary>
        protected BackendException() : base() { }
    }

    /// <summary>
    /// The exception indicating the backend could not be created
    /// </summary>
    public class BackendCreationException : BackendException
    {
        public override string Message
        {
            get
            {
                return "Failed to create TELVATIX Backend";
            }
        }
        /// <summary>
        /// Thrown by WCFFactory's CreateBackend and CreateUserBackend when the new channel is not
        /// an ICommunicationObject.
        /// </summary>
        public BackendCreationException() : base() { }
    }

    /// <summary>
    /// The exception indicates back end service not found
    /// </summary>
    public class BackendNotExistException:BackendException
    {
        public override string Message
        {
            get
            {
                return "TELVATIX Service not found";
            }
        }
        /// <summary>
        /// Thrown by WCFFactory.GetBackend when no direct-login channel exists, for example after
        /// logoff, a failed login or a fault.
        /// </summary>
        public BackendNotExistException() : base() { }
    }

    /// <summary>
    /// The exception indicating back end service not responding
    /// </summary>
    public class BackendCommunicationException : BackendException
    {
        public override string Message
        {
            get
            {
                return "Failed to connect to the TELVATIX Service";
            }
        }
        /// <summary>
        /// Sent by BackendFaulted, and thrown by WCFFactory when an existing or new channel is not
        /// an ICommunicationObject.
        /// </summary>
        public BackendCommunicationException() : base() { }
    }

    /// <summary>
    /// the exception indicating back end is faulted.
    /// The difference between this exception and the comminication exceptio is that this one is used when we cannot get communication object
    /// </summary>
    [Serializable]
    public class BackendFaultException : BackendException
    {
        public override string Message
        {
            get
            {
                return "TELVATIX Fault. Possible reasons: Session ended or Service is down";
            }
        }
        /// <summary>
        /// Thrown by RunAction and RunQuery when the backend type matches no case; caught there by
        /// their BackendException handlers.
        /// </summary>
        public BackendFaultException() : base() { }
    }

    /// <summary>
    /// The exception indicating Public Interfaces Service not found
    /// </summary>
    public class PublicServicesCommunicationException : BackendException
    {
        public override string Message
        {
            get
            {
                return "Failed to Connect to TELVATIX Public Services";
            }
        }
        /// <summary>
        /// Thrown by WCFFactory.CreatePublicServices, and sent by PublicServicesFaulted.
        /// </summary>
        public PublicServicesCommunicationException() : base() { }
    }

    /// <summary>
    /// The exception indicating user login failed
    /// </summary>
    public class BackendLoginException : BackendException
    {
        public override string Message
        {
            get
            {
                return "Failed to authenticate user login.";
            }
        }
        public BackendLoginException() : base() { }
    }

}
