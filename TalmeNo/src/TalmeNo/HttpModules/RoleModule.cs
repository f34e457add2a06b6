/*
 * Makes sure each authenticated request to a session-enabled handler has a logged-in user in
 * session state, and that this user's session is still valid. Init hooks the handler-execute
 * event. The check sends the browser to the login page when no user is stored under
 * CommonWebConf.SessionVdcUser. It then calls an authorization hook that subclasses can override,
 * and finally checks the session/user pair with LoginManager. If LoginManager rejects the pair,
 * the user is logged out and sent back to the login page.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.Security;
using VdcCommon.Users;
using WebUtils;
using VdcCommon.VdcAction;
using VdcUtils;
using VdcCommon;
using TalmeNo.WebUtils;

namespace TalmeNo.HttpModules
{
    public class RoleModule : IHttpModule
    {
        public void Init(HttpApplication context)
        {
            context.PreRequestHandlerExecute += context_PreRequestHandlerExecute;
        }

        private void context_PreRequestHandlerExecute(object sender, EventArgs e)
        {
            HttpApplication application = (HttpApplication)sender;

            // Continue only if the executing resource is a session-state-enabled
            // resource i.e. it implements the IRequiresSessionState contract.
            IHttpHandler handler = application.Context.Handler;
            // Handlers without IRequiresSessionState get no Session object, so skipping them, and
            // anonymous requests, avoids reading session state that is not there.
            if (handler is IRequiresSessionState && HttpContext.Current.User.Identity.IsAuthenticated)
            {
                //get the authenticated user
                VdcUser user = null;
                // The short-circuit order matters: Session is tested for null before SessionID is
                // read, and user is assigned only when both earlier tests pass.
                if (HttpContext.Current.Session == null || string.IsNullOrEmpty(HttpContext.Current.Session.SessionID) || (user = HttpContext.Current.Session[CommonWebConf.SessionVdcUser] as VdcUser) == null)
                {
                    this.RedirectToLogin();
                    return;
                }

               

                this.RedirectToUnauthorizedPageIfNecessary(user);

                AuthenticateUserLease();
            }
        }

        /// <summary>
        /// The case-insensitive path test stops a redirect loop. For example, a request for
        /// "/Admin/Login.aspx" lowers to a path containing "login.aspx", so no redirect is issued.
        /// </summary>
        protected virtual void RedirectToLogin()
        {
            if (!HttpContext.Current.Request.Path.ToLower().Contains("login.aspx"))
            {
                HttpContext.Current.Response.Redirect(FormsAuthentication.LoginUrl);
            }
        }

        protected virtual void RedirectToUnauthorizedPageIfNecessary(VdcUser user)
        {
        }

        private void AuthenticateUserLease()
        {
            VdcDAL.IVdcUser user = (VdcDAL.IVdcUser)HttpContext.Current.Session[CommonWebConf.SessionVdcUser];
            if (user != null)
            {
                // Stores the browser name and version joined by a space, for example "Firefox
                // 3.6".
                user.Browser = HttpContext.Current.Request.Browser.Browser + " " + HttpContext.Current.Request.Browser.Version;
                string SessionId = HttpContext.Current.Session.SessionID;
                // ValidateUser registers this session if it is unknown and refreshes its
                // last-action time. It returns false when another user id owns the session or the
                // entry has been marked invalid.
                if (!LoginManager.Instance.ValidateUser(SessionId, user.UserId))
                {
                    // The backend logout runs first, while the session is still readable, because
                    // RunAFrontendAction reads a flag from the current session. The entry is then
                    // marked invalid and the forms cookie is cleared before the session is
                    // abandoned.
                    ActionsGeneral.RunAFrontendAction(VdcActionType.LogoutUser, new LogoutUserParameters(user.UserId));
                    LoginManager.Instance.RemoveCurrentUser();
                    FormsAuthentication.SignOut();
                    HttpContext.Current.Session.Abandon();
                    SessionContainer.Instance.SetData(CommonWebConf.SessionVdcUser, null);
                    HttpContext.Current.Response.Redirect(FormsAuthentication.LoginUrl);
                }
            }
        }
        public void Dispose() { }
    }
}
