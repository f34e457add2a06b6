using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using TalmeNo.WebUtils;
using Xunit;

namespace Tests.Web
{
    /// <summary>
    /// Sign-in as the portal's login page does it (QUser.Login through VdcFrontend to the backend
    /// service on 127.0.0.1, then LoginManager's lease and the forms cookie), in the example site run
    /// by the ASP.NET host with its own web.config (VdcFrontend's settings and WCF endpoints).
    /// </summary>
    [Collection("ASP.NET site")]
    public class SignInTests : IClassFixture<SignInTests.Site>
    {
        public class Site : IDisposable
        {
            public readonly SiteHost Host = new SiteHost(new Dictionary<string, Type>
            {
                { "login.axd", typeof(Login) },
                { "desktops.axd", typeof(RoleModuleTests.Desktops) },
            }, null);

            public void Dispose() { Host.Dispose(); }
        }

        public class Login : IHttpHandler, IRequiresSessionState
        {
            public bool IsReusable { get { return false; } }

            public void ProcessRequest(HttpContext context)
            {
                string message;
                bool changePassword;
                bool signedIn = new QUser().Login(context.Request["user"], context.Request["password"], context.Request["domain"], out message, out changePassword);
                if (signedIn)
                {
                    LoginManager.Instance.AddCurrentUser();
                    FormsAuthentication.SetAuthCookie(QUser.UserName, false);
                }
                context.Response.Write(signedIn + "|" + message);
            }
        }

        readonly SiteHost host;

        public SignInTests(Site site)
        {
            host = site.Host;
            host.ClearCookies();
        }

        /// <summary>
        /// Without a licence file the backend refuses every user sign-in (the licence stays in force),
        /// before it looks at the password: the refusal comes back through VdcFrontend to the page,
        /// and the session holds no user afterwards (RoleModule lets the next request pass as
        /// anonymous). Needs the backend service (VdcService) running on 127.0.0.1.
        /// </summary>
        [Fact]
        public void SignInIsRefusedWithTheBackendsLicenceMessage()
        {
            Assert.Equal("False|error license no license", host.Get("login.axd", "user=vdctest&password=vdctest-pw&domain=vdc.local").Body);
            Assert.Equal("desktops of ", host.Get("desktops.axd").Body);
        }
    }
}
