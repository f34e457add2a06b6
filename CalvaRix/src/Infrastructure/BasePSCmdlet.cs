using System;
using System.Management.Automation;
using System.Threading;
using VdcCommon.Users;
using VdcFrontend;
using VdcUtils;
using VdcCommon.VdcQueries;
using VdcCommon.VdcAction;
using System.Management.Automation.Runspaces;

namespace CalvaRix.Infrastructure
{
    /// <summary>
    /// The user is cached per instance; if it is missing, it is looked up from the session
    /// container, then from the runspace's $CurrentUserSessionId.
    /// </summary>
    public class BasePSCmdlet : VarContainer
    {
        #region Members
        private object _locker;
        private VdcUser _vdcUser;
        #endregion Members

        public BasePSCmdlet()
        {
            _locker = new object();
        }

        internal void ThrowError(string Message, ErrorCategory ErrorCategory)
        {
            //prevent Logout <=> onEndProcessing calls | else( Processingexception and Throw )
            lock (_locker)
            {
                base.ThrowTerminatingError(new ErrorRecord(new Exception(Message), ErrorCategory.ToString(), ErrorCategory, null));
            }
        }

        internal bool LogInUserIfNotLoggedIn(string CurrentCommand)
        {
            if (CurrentCommand != LOGIN_CMD && CurrentCommand != LOGOUT_CMD)
            {
                // A user cached on the instance is not enough: the frontend session must also
                // still be logged in, or the login runs again.
                if ((CurrentVdcUser == null) || (!Frontend.IsUserLoggedIn))
                {
                    CurrentVdcUser = Frontend.Login();

                    if (CurrentVdcUser == null)
                    {
                        // Raised so BeginProcessing can tell a login failure apart from other
                        // startup errors.
                        throw new BackendLoginException();
                    }
                    SessionContainer.Instance.SetData("VdcUser", CurrentVdcUser);
                }
            }
            return (CurrentVdcUser != null);
        }

        internal VdcUser CurrentVdcUser
        {
            get
            {
                //for having calvaRix object per Runspace we use the thread's data-store (since a command is executed in a single thread) to save the user.
                if (_vdcUser == null)
                {
                    // The thread slot may not exist or may be empty, so obj can be null, for
                    // example when this is read outside BeginProcessing.
                    InvocationInfo obj = (InvocationInfo)Thread.GetData(Thread.GetNamedDataSlot(CALVARIX_ERROR));
                    _vdcUser = SessionContainer.Instance.GetData("VdcUser") as VdcUser;
                    
                    //1) If this is a log in command it means that there is not yet a user and we have to have a null value in _vdcUser to log this user in 
                    //2) if the user was not in the thread's data-store let's try and retrieve his information from the LocalRunSpace object ( see in login.cs )
                    string cmdName = (obj != null && obj.InvocationName != null) ? obj.InvocationName.ToUpper() : null;
                    if (_vdcUser == null && cmdName != LOGIN_CMD)
                    {
                            Object currentUserSessionId = null;
                            Runspace current = Runspace.DefaultRunspace;
                            // DefaultRunspace is dereferenced without a null check, so this must
                            // run on a thread that has a default runspace.
                            if (current.RunspaceStateInfo.State == RunspaceState.Opened)
                            {
                                using (PowerShell pipeline = PowerShell.Create(RunspaceMode.CurrentRunspace).AddScript("$CurrentUserSessionId", true))
                                {
                                    // If the variable yields several values, the last one is used.
                                    foreach (PSObject result in pipeline.Invoke())
                                    {
                                        currentUserSessionId = result;
                                    }
                                }
                            }

                            if (currentUserSessionId != null)
                            {
                                _vdcUser = SessionContainer.Instance.GetData(currentUserSessionId.ToString(), "VdcUser") as VdcUser;
                            }
                    }
                }
                return _vdcUser;
            }
            set
            {
                _vdcUser = value;

            }
        }
    }
}
