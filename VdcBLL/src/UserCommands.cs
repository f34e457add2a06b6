using System;
using System.Security.Principal;
using System.ServiceModel;
using VdcBackendUtils;
using VdcCommon;
using VdcCommon.Interfaces;
using VdcCommon.Users;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcDAL.AdBroker;
using VdcDAL.DbBroker;
using VdcCommon.Errors;
using VdcUtils;

namespace VdcBLL
{
    /// <summary>
    /// Login command, a user gets verified and retrives the user entity from AD.
    /// </summary>
    internal class LoginUserCommand : LoginBaseCommand
    {
        internal LoginUserCommand(LoginUserParameters parameters)
            : base(parameters)
        {
        }

        /// <summary>
        /// Password login against the directory. It never counts as a local login, so a failure
        /// always goes through HandleAuthenticationError.
        /// </summary>
        protected override bool AuthenticateUser(out AdUser adUser, out bool isLocalBackend, out bool isAdmin)
        {
            isLocalBackend = false;
            isAdmin = false;
            AdReturnValueBase ret = ADFactory.Instance.RunAdAction(AdActionType.AuthenticateUser, new AdUserPasswordBaseParameters(LoginUserParametersData.SessionId, Domain, LoginUserParametersData.UserName, UserPassword));
            adUser = (AdUser)ret.ReturnValue;
            return ret.Succeeded;
        }
    }

    internal class LoginAdminUserCommand : LoginUserCommand
    {
        internal LoginAdminUserCommand(LoginUserParameters parameters)
            : base(parameters)
        {
        }
    }

    /// <summary>
    /// This command perform login for users that were authenticated externally
    /// It assumes that the back end runs in the same machine as the client
    /// (otherwise client id information cannot be retrieved).
    /// User verification is done by checking user name to be the same as the machine name
    /// </summary>
    internal class AutoLoginCommand : LoginBaseCommand
    {
        internal AutoLoginCommand(VdcCommon.VdcAction.LoginUserParameters parameters)
            : base(parameters)
        {
        }
        /// <summary>
        /// Local host login.
        /// </summary>
        private bool HandleLocalBackend(out bool userOk,out AdUser adUser, out bool isAdmin,out string domain)
        {
            isAdmin = false;
            adUser = null;
            domain = string.Empty;
            userOk = false;
            bool ok = false;
            WindowsIdentity winIdentity = ServiceSecurityContext.Current.WindowsIdentity;
            if (winIdentity != null) 
            {
                bool isDomainUser;
                string hostName = Environment.MachineName.ToUpper();
                UserName = winIdentity.Name;
                if (UserName.Contains("\\"))
                {
                    string[] parts=UserName.Split('\\');
                    // Without a backslash, domain stays empty. It then never equals the host name,
                    // and whether it is accepted depends on IsValidDomain("").
                    domain = parts[0].ToUpper();
                    UserName = parts[1];
                }
                isDomainUser = (hostName != domain && LocalUserBroker.IsValidDomain(domain));
                QLogger.Instance.DebugFormat("host={0},domain={1},isDomainUser={2}", hostName, domain,isDomainUser);
                if (hostName == domain || isDomainUser) 
                {
                    // A name without a domain is a local account of this host; a domain user is stored with its domain.
                    DbUser dbUser = isDomainUser ? null : DbFacade.Instance.getUserByUserName(UserName);
                    string userNameWithDomain = string.Empty;
                    if (dbUser == null)
                    {
                        //in case that username is missing domain, try with default domain
                        userNameWithDomain = UserName + "@" + Domain;
                        QLogger.Instance.DebugFormat("User {0} not found in DB, trying {1}", UserName, userNameWithDomain);
                        dbUser = DbFacade.Instance.getUserByUserName(userNameWithDomain);
                    }
                    // The user found must be of the caller's own domain (this host's, for a local account).
                    if (dbUser != null && string.Compare(dbUser.domain, isDomainUser ? LocalUserBroker.FriendlyDomainToLdapDomain(domain) : hostName, true) != 0)
                    {
                        dbUser = null;
                    }
                        

                    if (dbUser != null) 
                    {
                        userOk = true;
                        // Every user that passes this path is flagged as admin.
                        isAdmin = true;
                        // No password is checked here; the Windows identity alone is accepted once
                        // the user exists in the DB.
                        adUser = new AdUser(dbUser.name, string.Empty, dbUser.user_id, dbUser.domain);
                        ok = true;
                    }
                    else
                    {
                        QLogger.Instance.DebugFormat("User {0} not found in DB", userNameWithDomain);
                        ReturnValue.CanDoActionMessages.Add(VdcBllMessages.USER_DOES_NOT_EXIST.ToString());
                    }


                }
            }

            return ok;
        }

        protected override bool AuthenticateUser(out AdUser adUser, out bool isLocalBackend, out bool isAdmin)
        {
            //Try to login assuming run in a local back end
            bool ok;
            string domain;
            // A false result here also stops CanDoAction from reporting an authentication error,
            // because it treats the login as non-local and falls back to a password check.
            isLocalBackend = HandleLocalBackend(out ok,out adUser, out isAdmin,out domain);
            if (!isLocalBackend)
            {
                //try to login using user name and password
                domain = domain != string.Empty ? domain : Domain;
                AdReturnValueBase ret = ADFactory.Instance.RunAdAction(AdActionType.AuthenticateUser, new AdUserPasswordBaseParameters(LoginUserParametersData.SessionId, domain, LoginUserParametersData.UserName, UserPassword));
                adUser = (AdUser)ret.ReturnValue;
                ok = ret.Succeeded;
            }
            return ok;
        }

        protected override void ExecuteCommand()
        {
            // Unlike the base command, this neither records an HTTP session nor sets LoginResult.
            VdcUser db_user = new VdcUser(_adUser);
            ActionReturnValue = db_user;
            Succeeded = true; 
        }
    }

    /// <summary>
    /// Base class for login user commands.
    /// for any type of user login, we check:
    /// --DB id user already exists in vdctag - this isn't done
    /// --if doesn't exist, query AD for user groups. this is done to find out what user permissions she has
    /// for handling pools. if user doesn't belong to group of pool permissions, we can't handle his pools
    ///  Whatever permissions this user has in vdctag are done regardless.
    /// --if found, set him in user session, and return with success. We never fail user login unless he
    ///   is invalid (doesn't exist in AD) or account is disabled or expired/
    /// </summary>
    internal abstract class LoginBaseCommand : CommandBase
    {
        protected AdUser _adUser;

        protected abstract bool AuthenticateUser(out AdUser adUser, out bool isLocalBackend, out bool isAdmin);

        protected override VdcReturnValueBase CreateReturnValue()
        {
            return new VdcLoginReturnValueBase();
        }

        private void HandleAuthenticationError()
        {
            // Looks the user up again only to tell an expired password apart from any other
            // failure.
            AdUser user = ADFactory.Instance.RunAdAction(AdActionType.GetAdUserByUserName, new AdSearchByUserNameParameters(LoginUserParametersData.SessionId, Domain, LoginUserParametersData.UserName)).ReturnValue as AdUser;
            if (user != null && user.PasswordExpired)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.AD_USER_PASSWORD_EXPIRED.ToString());
                ((VdcLoginReturnValueBase)ReturnValue).LoginResult = LoginResult.PasswordExpired;
            }
            else
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.USER_FAILED_TO_AUTHENTICATE.ToString());
                ((VdcLoginReturnValueBase)ReturnValue).LoginResult = LoginResult.CantAuthenticate;
            }
            // Logs the first message, which is the one added just above only when no earlier
            // message was queued.
            QLogger.Instance.ErrorFormat(ReturnValue.CanDoActionMessages[0] + " : {0}", LoginUserParametersData.UserName);
        }

        protected void HandleUserSession(AdUser adUser)
        {
            // A session row is stored only when there is an HTTP session id.
            if (!string.IsNullOrEmpty(LoginUserParametersData.HttpSessionId))
            {
                user_sessions newUserSession = new user_sessions(String.Empty, String.Empty, DateTime.Now, String.Empty, LoginUserParametersData.HttpSessionId, adUser.UserId);
                DbFacade.Instance.AddUserSession(newUserSession);
            }
        }

        #region Constructors
        /// <summary>
        /// Login user parameters are initialized.
        /// </summary>
        /// <param name="parameters"></param>
        internal LoginBaseCommand(LoginUserParameters parameters)
            : base(parameters)
        {
        }
        #endregion

        #region Data Members

        /// <summary>
        /// User Password
        /// </summary>
        public string UserPassword
        {
            get { return LoginUserParametersData.UserPassword; }
        }

        /// <summary>
        /// Domain
        /// </summary>
        public string Domain
        {
            get { return LoginUserParametersData.Domain; }
        }


        protected LoginUserParameters LoginUserParametersData
        {
            get { return Parameters as LoginUserParameters; }
        }

        #endregion

        #region Command Body Implementation
        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                return Succeeded ? AuditLogType.USER_LOGGED_IN : AuditLogType.USER_FAILED_TO_LOGGED_IN;
            }
        }

        protected override void ExecuteCommand()
        {
            HandleUserSession(_adUser);            
            ActionReturnValue = CurrentUser;
            ((VdcLoginReturnValueBase)ReturnValue).LoginResult = LoginResult.Autheticated;
            Succeeded = true;
        }

        protected override bool CanDoAction()
        {
            bool returnValue = false;
            // Any user already held in the session blocks a second login.
            VdcUser currentLoggedInUser = (VdcUser)VdcUtils.SessionContainer.Instance.GetData("VdcUser");
            //check for multi-user login
            if (currentLoggedInUser == null)
            {
                //Checking license
                if (LicenseManager.LicenseManager.Instance == null || LicenseManager.LicenseManager.Instance.LicenseSettings == null)
                {
                    QLogger.Instance.Error("User Login: License manager illegal");
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ERROR_LICENSE_ILLEGAL.ToString());
                    ((VdcLoginReturnValueBase)ReturnValue).LoginResult = LoginResult.CantAuthenticate;
                    return false;
                }
                if (LicenseManager.LicenseManager.Instance.LicenseSettings.IsInNoLicenseState)
                {
                    QLogger.Instance.Error("Licence Manager is in 'No-License' state");
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ERROR_LICENSE_NO_LICENSE.ToString());
                    ((VdcLoginReturnValueBase)ReturnValue).LoginResult = LoginResult.CantAuthenticate;
                    return false;
                }
                
                // Check for supported configured domain
                bool validDomain = false;
                // Domain is a comma-separated config list, matched case-insensitively after
                // trimming. For example, " Corp,lab" accepts "corp" and "LAB".
                string[] supportedDomains = VdcUtils.Config.GetValue<string>(VdcUtils.ConfigValues.DomainName).Split(',');
                foreach (string sdomain in supportedDomains)
                {
                    if (sdomain.ToLower().Trim() == Domain.ToLower())
                    {
                        validDomain = true;
                        break;
                    }
                }
                if (!validDomain)
                {
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.USER_INVALID_DOMAIN.ToString());
                    return false;
                }
                
                bool isLocalBackend;
                bool isAdmin;       //not in use
                returnValue = AuthenticateUser(out _adUser, out isLocalBackend,out isAdmin);
                // A local login that failed does not report an authentication error; its messages
                // were already added by HandleLocalBackend.
                if ((!returnValue || _adUser == null) && !isLocalBackend)
                {
                    HandleAuthenticationError();
                    returnValue = false;
                }

                if (returnValue)
                {
                    VdcReturnValueBase updateRet = null;
                    // The user is stored in the session before the permission checks, and is
                    // cleared again below when CanDoAction then returns false.
                    CurrentUser = new VdcUser(_adUser);
                    //set VdcUser session
                    if (Parameters.SessionId != string.Empty)
                    {
                        //if Http session was not available then it indicates that there is no valid
                        //client on the other side
                        VdcUtils.SessionContainer.Instance.SetData(Parameters.SessionId, "VdcUser", CurrentUser);
                    }
                    else
                    {
                        VdcUtils.SessionContainer.Instance.SetData("VdcUser", CurrentUser);
                    }
                    // On first login the user gets the fixed role through the self-permission
                    // action, and that action must succeed before the authorization check counts.
                    if (DbFacade.Instance.GetUserByUserId((Guid)UserId) == null)
                    {

                        Guid _adminUserRoleId = new Guid("00000000-0000-0000-0001-000000000001");
                        permissions permission = new permissions() { ad_element_id = _adUser.UserId, role_id = _adminUserRoleId };
                        VdcUser user = new VdcUser(_adUser.UserId, _adUser.UserName, _adUser.DomainControler);
                        PermissionsOperationsParametes cmd = new PermissionsOperationsParametes(permission, user) { SessionId = Parameters.SessionId };
                        updateRet = Backend.Instance.RunAction(VdcActionType.AddSelfPermission, cmd);
                        returnValue =(updateRet!=null && updateRet.Succeeded && IsUserAutorizedToRunAction()); 
                    }
                    else
                        //check
                        returnValue = IsUserAutorizedToRunAction();
                    if (!returnValue)
                    {
                        if (Parameters.SessionId != string.Empty)
                        {
                            VdcUtils.SessionContainer.Instance.SetData(Parameters.SessionId, "VdcUser", null);
                        }
                        else
                        {
                            VdcUtils.SessionContainer.Instance.SetData("VdcUser", null);
                        }
                    }
                }

            }
            else
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.USER_IS_ALREADY_LOGGED_IN.ToString());
            }
            return returnValue;
        }
        #endregion
    }
    /// <summary>
    /// Logs the user out: removes the user session and clears the session user.
    /// </summary>
    internal class LogoutUserCommand : CommandBase
    {
        #region Constructors
        internal LogoutUserCommand(LogoutUserParameters parameters)
            : base(parameters)
        {

        }

        #endregion


        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                return Succeeded ? AuditLogType.USER_LOGGED_OUT : AuditLogType.USER_FAILED_TO_LOGGED_OUT;
            }
        }

        /// <summary>
        /// The DB session row is removed first, and then the session user is cleared in the same
        /// keyed or unkeyed slot that login used.
        /// </summary>
        protected override void ExecuteCommand()
        {
            //remove and close the user session
            string user_session_id = Parameters.SessionId;
            Guid user_id = ((LogoutUserParameters)Parameters).UserId;
            DbFacade.Instance.RemoveUserSession(user_session_id, user_id);

            //remove VdcUser from session
            if (Parameters.SessionId != string.Empty)
            {
                VdcUtils.SessionContainer.Instance.SetData(Parameters.SessionId, "VdcUser", null);
            }
            else
            {
                VdcUtils.SessionContainer.Instance.SetData("VdcUser", null);
            }
            Succeeded = true;
        }


    }

    internal class ChangeUserPasswordCommand : CommandBase 
    {
        /// <summary>
        /// The user name comes from the parameters rather than the session, so a password can be
        /// changed without logging in.
        /// </summary>
        public override String UserName
        {
            get
            {
                return ChangeUserPasswordParameters.UserName;
            }
        }

        #region Constructors
        internal ChangeUserPasswordCommand(ChangeUserPasswordParameters parameters)
            : base(parameters)
        {
        }

        private ChangeUserPasswordParameters ChangeUserPasswordParameters
        {
            get { return Parameters as ChangeUserPasswordParameters; }
        }
        #endregion

        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                return Succeeded ? AuditLogType.USER_CHANGE_PASSWORD :  AuditLogType.USER_CHANGE_PASSWORD_FAILED;
            }
        }

        protected override void ExecuteCommand()
        {
            // Success is exactly the directory result; no DB state is touched.
            Succeeded = ADFactory.Instance.RunAdAction(AdActionType.ChangeUserPassword,
                 new AdChangeUserPasswordParameters(ChangeUserPasswordParameters.SessionId,
                 ChangeUserPasswordParameters.Domain,
                 UserName,
                 ChangeUserPasswordParameters.UserPassword,
                 ChangeUserPasswordParameters.NewPassword)).Succeeded;
        }
    }
}
