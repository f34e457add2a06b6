/*
 * Backend is the single service object that every caller reaches: each entry point either turns an
 * action or query type plus parameters into a command through CommandsFactory and runs it, or
 * refuses with a not-authorized result. The private constructor and static instance keep one
 * object, but most of its state (handlers, resource manager, error translator) is filled only by
 * Initialize, which must run before commands that use it. Initialize brings up configuration, the
 * database facade and a chain of managers in a fixed order. The public, user and auto entry points
 * differ only in what they check before forwarding to RunAction, RunQuery or RunMultipleActions.
 * With ConcurrencyMode.Multiple, calls can run on several threads at once.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using VdcCommon;
using VdcCommon.Errors;
using VdcCommon.Interfaces;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcDAL.Business_Entities;
using VdcDAL.DbBroker;
using VdcUtils;
using VdcDAL.DbBroker.Generic;
using LicenseManager;

namespace VdcBLL
{

    /// <summary>
    /// This class is the core of Back End component. it serves as the proxy to all backend functionality.
    /// In future can be split into smaller pieces for better maintainability.
    /// </summary>
    [ServiceBehavior(ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class Backend : IBackend, IPublicServices, IUserBackend, IAutoBackend, IUserHandler, ISession
    {
        /// <summary>
        /// Created during type initialization; the constructor only makes the event listener, so
        /// ResourceManager and VdsErrorsTranslator return null until Initialize has run.
        /// </summary>
        private static Backend mInstance = new Backend();

        /// <summary>
        /// Singleton example
        /// </summary>
        public static Backend Instance
        {
            get
            {
                var ctx = OperationContext.Current;
                return mInstance;
            }
        }

        /// <summary>
        /// These three handler fields are set together in InitHandlers; mPublicServices stays null
        /// until then.
        /// </summary>
        private IQueriesHandler mQueriesHandler;
        private ITagsHandler mTagsHandler;
        private IPublicServices mPublicServices = null;
        private ErrorTranslator _vdsErrorsTranslator;
        private VDSBrokerFrontend _resourceManger;
        public VDSBrokerFrontend ResourceManager
        {
            get { return _resourceManger; }
        }

        private IVdsEventListener _vdsEventListener;
        /// <summary>
        /// The listener is made here so it already exists when Initialize passes it to the resource
        /// manager.
        /// </summary>
        private Backend()
        {
            _vdsEventListener = new VdsEventListener();
        }

        /// <summary>
        /// Initialize handlers list. should be called once after all handlers were registered at constructor.
        /// </summary>
        private void InitHandlers()
        {
            mQueriesHandler = HandlersFactory.createQueriesHandler();
            mTagsHandler = HandlersFactory.createTagsHandler();
            // The search auto-completer gets the tags handler as soon as it is created, so it
            // shares the one instance this object holds.
            SearchBackend.BaseConditionFieldAutoCompleter.TagsHandler = mTagsHandler;
            mPublicServices = HandlersFactory.createPublicServices();
            VmHandler vmHanhandler = new VmHandler();
            VdsHandler vdsHandler = new VdsHandler(); 
        }

        /// <summary>
        /// init singleton instance according to config
        /// </summary>
        public void Initialize()
        {
            // Every startup step is followed by a debug line stamped with the current time, so the
            // log shows how long each stage took.
            QLogger.Instance.DebugFormat("Start time: {0}", DateTime.Now);
            // Set first because every later step that calls Config.GetValue depends on it.
            Config.ConfigUtils = new VdcDAL.DbBroker.Generic.DBConfigUtils();
            QLogger.Instance.DebugFormat("DBConfigUtils: {0}", DateTime.Now);

            // Reaching DbFacade.Instance is what sets up the database; a DBFacadException is
            // logged as fatal and rethrown as a VdcBLLException with the DB error, so none of the
            // later steps run.
            try
            {
                //Setting up the db instance 
                DbFacade dbFacade = DbFacade.Instance;
                QLogger.Instance.DebugFormat("DbFacade.Instance: {0}", DateTime.Now);
            }
            catch (DBFacadException e)
            {
                QLogger.Instance.Fatal("Backend::Backend::Failed initializing DBFacade", e);
                throw new VdcBLLException(VdcBllErrors.DB, e);
            }


            //vds resource Manager 
            _resourceManger = new VDSBrokerFrontend(_vdsEventListener);
            QLogger.Instance.DebugFormat("VDSBrokerFrontend: {0}", DateTime.Now);
            //init dictionary of specific cpu capabilities in order to match them to the need of the vm
            CpuFlagsManagerHandler.InitDictionaries();
            QLogger.Instance.DebugFormat("CpuFlagsManager: {0}", DateTime.Now);

            //init cache manager
            DbUserCacheManager db = DbUserCacheManager.Instance;
            // Each of these Instance reads reaches a singleton at this point in the startup order;
            // the locals are not read again.
            QLogger.Instance.DebugFormat("DbUserCacheManager: {0}", DateTime.Now);

            // Init audit log cleaner
            AuditLogCleanupManager dbAuditLogCleaner = AuditLogCleanupManager.Instance;
            QLogger.Instance.DebugFormat("AuditLogCleanupManager: {0}", DateTime.Now);

            //start time leased VM system
            TimeLeasedVmPoolManager timeLeasedPoolThread = TimeLeasedVmPoolManager.Instance;
            QLogger.Instance.DebugFormat("TimeLeasedVmPoolManager: {0}", DateTime.Now);

            // Setting up Tags crawling logic
            TagsDirector tagsDirector = TagsDirector.Instance;
            QLogger.Instance.DebugFormat("TagsDirector: {0}", DateTime.Now);

            //Setting up images sync process
            ImagesSyncronizer isn = ImagesSyncronizer.Instance;
            QLogger.Instance.DebugFormat("ImagesSyncronizer: {0}", DateTime.Now);

            //Init Handlers
            InitHandlers();
            QLogger.Instance.DebugFormat("InitHandlers: {0}", DateTime.Now);

            AsyncTaskManager.Instance.InitAsyncTaskManager();
            QLogger.Instance.DebugFormat("InitAsyncTaskManager: {0}", DateTime.Now);
            // Load the license
            LicenseManager.LicenseManager.Instance.LoadLicense(this);
            QLogger.Instance.DebugFormat("LicenseManager: {0}", DateTime.Now);

            //Enable or disable VdsLoadBalancer
            VdsLoadBalancer.EnableLoadBalancer(Config.GetValue<bool>(ConfigValues.EnableVdsLoadBalancing));
            QLogger.Instance.DebugFormat("VdsLoadBalancer: {0}", DateTime.Now);

            ManageableTypes.Init();
            QLogger.Instance.DebugFormat("ManageableTypes: {0}", DateTime.Now);
            // The translator reads the file named by the VdsErrorsFileName setting.
            _vdsErrorsTranslator = new VdcUtils.ErrorTranslator(Config.GetValue<string>(ConfigValues.VdsErrorsFileName));
            QLogger.Instance.DebugFormat("ErrorTranslator: {0}", DateTime.Now);
            MacPoolManager.Instance.initialize();
            QLogger.Instance.DebugFormat("MacPoolManager: {0}", DateTime.Now);

            StoragePoolStatusHandler.Init();


        }

        public VdcReturnValueBase RunAction(VdcActionType actionType, VdcActionParametersBase parameters)
        {
            // This type is refused on the general path before any command is made; Login is the
            // entry point that accepts it.
            if (actionType == VdcActionType.GetEntityFromExternalDatabase)
            {
                VdcReturnValueBase ret = new VdcReturnValueBase();
                ret.CanDoAction = false;
                ret.CanDoActionMessages.Add(VdcDAL.VdcBllMessages.ACTION_TYPE_FAILED_USER_IS_NOT_AUTHORIZED.ToString());
                return ret;
            }

            // The factory picks the command class from the action type, and ExecuteAction returns
            // its result.
            CommandBase command = CommandsFactory.CreateCommand(actionType, parameters);
            return command.ExecuteAction();
        }

        public VdcReturnValueBase EndAction(VdcActionType actionType, VdcActionParametersBase parameters)
        {
            // A fresh command is built from the same parameters, and EndAction is called on it
            // instead of ExecuteAction.
            CommandBase command = CommandsFactory.CreateCommand(actionType, parameters);
            return command.EndAction();

        }

        public VdcQueryReturnValue RunQuery(VdcQueryType actionType, VdcQueryParametersBase parameters)
        {
            QueriesCommandBase command = CommandsFactory.CreateQueryCommand(actionType, parameters);
            command.Execute();
            // The query result is read from the command after Execute returns.
            return command.QueryReturnValue;
        }

        public void RunAsyncQuery(VdcQueryType actionType, VdcQueryParametersBase parameters)
        {
            // Same as RunQuery, except the command's return value is dropped and the caller gets
            // nothing back.
            QueriesCommandBase command = CommandsFactory.CreateQueryCommand(actionType, parameters);
            command.Execute();
        }

        /// <summary>
        /// Run list of actions at once.
        /// </summary>
        public List<VdcReturnValueBase> RunMultipleActions(VdcActionType actionType, List<VdcActionParametersBase> parameters)
        {
            // The factory picks the runner from the action type; the runner returns the list of
            // results.
            MultipleActionsRunner runner = MultipleActionsRunnersFactory.CreateMultipleActionsRunner(actionType, parameters);
            return runner.Execute();
        }

        internal VdcUtils.ErrorTranslator VdsErrorsTranslator
        {
            get
            {
                return _vdsErrorsTranslator;
            }
        }

        public VdcReturnValueBase Login(LoginUserParameters parameters)
        {
            // Only these four login-related types are run; any other type gets the not-authorized
            // result without a command being created.
            switch (parameters.ActionType)
            {
                case VdcActionType.GetEntityFromExternalDatabase:
                case VdcActionType.LoginUser:
                case VdcActionType.LoginAdminUser:
                case VdcActionType.AutoLogin:
                    CommandBase cmdObj = CommandsFactory.CreateCommand(parameters.ActionType, parameters);
                    return cmdObj.ExecuteAction();
                default:
                    return NotAutorizedError();
            }
        }

        private VdcReturnValueBase NotAutorizedError()
        {
            // A new failed result with a single not-authorized message is built on each call, so
            // callers never share one instance.
            VdcReturnValueBase retValue = new VdcReturnValueBase();
            retValue.CanDoAction = false;
            retValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_USER_IS_NOT_AUTHORIZED.ToString());
            return retValue;
        }

        public VdcReturnValueBase Logoff(LogoutUserParameters parameters)
        {
            // Always runs LogoutUser, whatever action type the parameters carry.
            return Backend.Instance.RunAction(VdcActionType.LogoutUser, parameters);
        }
        #region IVdcHostUp implementation

        /// <summary>
        /// Handle the request of a VdcHost to start a host
        /// </summary>
        /// <param name="vdsId"></param>
        /// <returns></returns>
        public VDSStatus PowerUpVDS(int vdsId)
        {
            // Returns Up without looking at vdsId.
            return VDSStatus.Up;
        }

        /// <summary>
        /// Handle the request of a VdcHost to shut down a host
        /// </summary>
        /// <param name="vdsId"></param>
        /// <returns></returns>
        public VDSStatus ShutDownVDS(int vdsId)
        {
            // Returns Maintenance without looking at vdsId.
            return VDSStatus.Maintenance;
        }

        /// <summary>
        /// set data by session and key
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="key"></param>
        /// <param name="value"></param>
        public void SetSessionDataBySessionId(string sessionId, string key, object value)
        {
            // Stores the value under the key for the session named by sessionId.
            SessionContainer.Instance.SetData(sessionId, key, value);
        }

        /// <summary>
        /// Set a data in current session
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        public void SetSessionData(string key, object value)
        {
            // The same store, but SessionContainer picks the session itself, since no id is
            // passed.
            SessionContainer.Instance.SetData(key, value);
        }

        #endregion

        #region IVdcUserBackend Members

        public VdcQueryReturnValue RunPublicQuery(VdcQueryType actionType, VdcQueryParametersBase parameters)
        {
            // Only a small set of query types is allowed here; every other type gets a failed
            // result carrying USER_IS_NOT_AUTHORIZED.
            switch (actionType)
            {
                case VdcQueryType.GetDomainList:
                case VdcQueryType.GetPermittedAdElements:
                case VdcQueryType.GetTopLevelPermittedAdElements:
                    return RunQuery(actionType, parameters);
                case VdcQueryType.GetConfigurationValue:
                    // The cast throws InvalidCastException if the parameters are not
                    // GetConfigurationValueParameters.
                    GetConfigurationValueParameters param = (GetConfigurationValueParameters)parameters;
                    // Only the ApplicationUserVersion value may be read through this path; asking
                    // for any other configuration value gives the same failed result as an unknown
                    // query type.
                    if (param.ConfigValue == ConfigurationValues.ApplicationUserVersion)
                    {
                        return RunQuery(actionType, parameters);
                    }
                    else
                    {
                        return new VdcQueryReturnValue() { Succeeded = false, ExceptionString = VdcBllMessages.USER_IS_NOT_AUTHORIZED.ToString() };
                    }

                default:
                    return new VdcQueryReturnValue() { Succeeded = false, ExceptionString = VdcBllMessages.USER_IS_NOT_AUTHORIZED.ToString() };
            }
        }

        public VdcReturnValueBase RunUserAction(VdcActionType actionType, VdcActionParametersBase parameters)
        {
            // A null or empty HttpSessionId is refused; otherwise the action goes to RunAction,
            // which still refuses GetEntityFromExternalDatabase.
            if (string.IsNullOrEmpty(parameters.HttpSessionId))
            {
                return NotAutorizedError();
            }

            return Backend.Instance.RunAction(actionType, parameters);
        }

        public VdcQueryReturnValue RunUserQuery(VdcQueryType actionType, VdcQueryParametersBase parameters)
        {
            // Forwards to RunQuery with no session check.
            return Backend.Instance.RunQuery(actionType, parameters);
        }

        public List<VdcReturnValueBase> RunUserMultipleActions(VdcActionType actionType, List<VdcActionParametersBase> parameters)
        {
            // All or nothing: if any parameter lacks a session id, no action runs. For example,
            // with three parameters where the second has an empty id, the caller gets three
            // not-authorized results and none executed. An empty list skips the loop and goes
            // straight to RunMultipleActions.
            foreach (VdcActionParametersBase param in parameters)
            {
                if (string.IsNullOrEmpty(param.HttpSessionId))
                {
                    List<VdcReturnValueBase> ret = new List<VdcReturnValueBase>();
                    for (int i = 0; i < parameters.Count; i++)
                    {
                        ret.Add(NotAutorizedError());
                    }
                    return ret;
                }
            }

            return Backend.Instance.RunMultipleActions(actionType, parameters);
        }

        #endregion

        #region IAutoBackend Members

        public VdcReturnValueBase RunAutoAction(VdcActionType actionType, VdcActionParametersBase parameters)
        {
            // Forwards with no checks beyond those in RunAction itself.
            return Instance.RunAction(actionType, parameters);
        }

        public VdcQueryReturnValue RunAutoQuery(VdcQueryType actionType, VdcQueryParametersBase parameters)
        {
            // Forwards straight to RunQuery with no checks.
            return Instance.RunQuery(actionType, parameters);
        }

        #endregion
    }
}
