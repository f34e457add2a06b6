/*
 * Logs a user in through the backend and reads the logged-in user back from session state. Login
 * and AdminLogin differ only in which backend action Login_private runs. Login reports failure
 * through a translated error message and a password-expired flag. Whenever a VdcUser comes back,
 * it is stored under CommonWebConf.SessionVdcUser through SessionContainer. The static properties
 * read that same session entry.
 */
#region System Namespaces

using System;

#endregion

#region Common Libary Namespaces

using VdcCommon.Users;
using VdcCommon;
using VdcCommon.VdcAction;
using VdcUtils;
using VdcDAL;

#endregion

using System.Web;
using WebUtils;


namespace TalmeNo.WebUtils
{
    /// <summary>
    /// QUser handles all user managment.
    /// login/logout/Users
    /// </summary>
    public class QUser
    {
        public bool Login(string userName, string password, string domain, out string errorMessage, out bool changePassword)
        {
            return Login_private(false, userName, password, domain, out errorMessage, out changePassword);
        }
        public bool AdminLogin(string userName, string password, string domain, out string errorMessage, out bool changePassword)
        {
            return Login_private(true, userName, password, domain, out errorMessage, out changePassword);
        }
        private bool Login_private(bool isAdminLogin, string userName, string password, string domain, out string errorMessage, out bool changePassword)
        {
            VdcUser user = null;
            errorMessage = string.Empty;
            changePassword = false;

            try
            {
                // The three trailing parameters are passed as empty strings.
                LoginUserParameters parameters = new LoginUserParameters(userName, password, domain, string.Empty, string.Empty, string.Empty);

                VdcLoginReturnValueBase vdcVm;
                if(isAdminLogin)
                {
                    vdcVm = ActionsGeneral.RunAFrontendAction(VdcActionType.LoginAdminUser, parameters) as VdcLoginReturnValueBase;
                }
                else
                {
                    vdcVm = ActionsGeneral.RunAFrontendAction(VdcActionType.LoginUser, parameters) as VdcLoginReturnValueBase;
                }

                // vdcVm is null when the backend reply is not a VdcLoginReturnValueBase, or when
                // RunAFrontendAction returns null because the session's DontAccessBackend flag is
                // set. Both cases get the generic service error.
                if (vdcVm == null)
                {
                    errorMessage = GlobalResourcesHandler.GetGlobalCommon("TALMENO_SERVICE_REPORTED_ERROR");
                    return false;
                }
                if (!vdcVm.CanDoAction)
                {
                    // The backend messages are translated and joined with "\n". Even when
                    // CanDoAction is false, the return value is still decided below by whether a
                    // VdcUser came back.
                    errorMessage =
                        string.Join("\n", FrontendErrorTranslatorForWeb.Instance.ResolveMessages((GlobalResourcesHandler.TranslateVdcBllMessages(vdcVm.CanDoActionMessages))).ToArray());
                    if(vdcVm.LoginResult == LoginResult.PasswordExpired)
                    {
                    changePassword = true;
                    }
                }

                // An "as" cast gives null for a missing or non-VdcUser return value, which makes
                // the login fail.
                user = vdcVm.ActionReturnValue as VdcUser;
                if (user != null)
                {
                    SessionContainer.Instance.SetData(CommonWebConf.SessionVdcUser, user);
                }
            }
            catch (Exception e)
            {
                //log
                QLogger.Instance.Error(string.Format("QUser:Login: error while trying to login {0}@{1}.",userName,domain), e);                                               
                // Any exception is logged and turned into the generic service error with a false
                // result.
                errorMessage = GlobalResourcesHandler.GetGlobalCommon("TALMENO_SERVICE_REPORTED_ERROR");
                user = null;
            }

            return user != null;
        }

        /// <summary>
        /// Null when no VdcUser is stored in the current session.
        /// </summary>
        public static VdcUser User
        {
            get
            {
                VdcUser u = HttpContext.Current.Session[CommonWebConf.SessionVdcUser] as VdcUser;
                return u;
            }
        }

        public static bool isAdmin
        {
            get
            {
                bool ret = false;
                IVdcUser u = HttpContext.Current.Session[CommonWebConf.SessionVdcUser] as IVdcUser;
                return ret;
            }
        }

     

        /// <summary>
        /// This property and the two after it return string.Empty, never null, when the session
        /// holds no IVdcUser.
        /// </summary>
        public static string DomainControler 
        {
            get
            {
                string ret = string.Empty;
                IVdcUser u = HttpContext.Current.Session[CommonWebConf.SessionVdcUser] as IVdcUser;
                if (u != null)
                {
                    ret = u.DomainControler;
                }
                return ret;
            }
        }

        public static string UserName
        {
            get
            {
                string ret = string.Empty;
                IVdcUser u = HttpContext.Current.Session[CommonWebConf.SessionVdcUser] as IVdcUser;
                if (u != null)
                {
                    ret = u.UserName;
                }
                return ret;
            }
        }
        public static string Password
        {
            get
            {
                string ret = string.Empty;
                IVdcUser u = HttpContext.Current.Session[CommonWebConf.SessionVdcUser] as IVdcUser;
                if (u != null)
                {
                    ret = u.Password;
                }
                return ret;
            }
        }     
    }
}
