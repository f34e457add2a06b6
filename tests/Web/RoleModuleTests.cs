using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using TalmeNo.WebUtils;
using VdcCommon.Users;
using Xunit;

namespace Tests.Web
{
    /// <summary>
    /// RoleModule as the example site registers it (its web.config), on requests through the ASP.NET
    /// pipeline. The backend refuses user sign-in without a licence file, so these tests begin behind
    /// the sign-in: signin.axd stands for the login page after a successful QUser.Login (the user in
    /// the session, the forms cookie, LoginManager's lease), with the session marked DontAccessBackend
    /// (the code's own mode for a backend that is down), so the module's log-out runs without one.
    /// </summary>
    [Collection("ASP.NET site")]
    public class RoleModuleTests : IClassFixture<RoleModuleTests.Site>
    {
        public class Site : IDisposable
        {
            public readonly SiteHost Host = new SiteHost(new Dictionary<string, Type>
            {
                { "signin.axd", typeof(SignIn) },
                { "desktops.axd", typeof(Desktops) },
                { "revoke.axd", typeof(Revoke) },
            }, null);

            public void Dispose() { Host.Dispose(); }
        }

        public class SignIn : IHttpHandler, IRequiresSessionState
        {
            public bool IsReusable { get { return false; } }

            public void ProcessRequest(HttpContext context)
            {
                VdcUser user = new VdcUser(new Guid(context.Request["id"]), context.Request["name"], "vdc.local");
                context.Session[CommonWebConf.SessionDontAccessBackend] = true;
                context.Session[CommonWebConf.SessionVdcUser] = user;
                LoginManager.Instance.AddCurrentUser();
                FormsAuthentication.SetAuthCookie(user.UserName, false);
                context.Response.Write("signed in");
            }
        }

        /// <summary>A page of the portal: it needs the session.</summary>
        public class Desktops : IHttpHandler, IRequiresSessionState
        {
            public bool IsReusable { get { return false; } }

            public void ProcessRequest(HttpContext context)
            {
                context.Response.Write("desktops of " + QUser.UserName);
            }
        }

        /// <summary>What the administration side does to a user's sessions.</summary>
        public class Revoke : IHttpHandler
        {
            public bool IsReusable { get { return false; } }

            public void ProcessRequest(HttpContext context)
            {
                LoginManager.Instance.InvalidateUserById(new Guid(context.Request["id"]));
            }
        }

        readonly SiteHost host;

        public RoleModuleTests(Site site)
        {
            host = site.Host;
            host.ClearCookies();
        }

        [Fact]
        public void SignedInUserIsLetThrough()
        {
            host.Get("signin.axd", "id=" + Guid.NewGuid() + "&name=alice");
            SiteHost.Response r = host.Get("desktops.axd");
            Assert.Equal(200, r.Status);
            Assert.Equal("desktops of alice", r.Body);
        }

        [Fact]
        public void SignedInCookieWithoutUserInSessionIsSentToLogin()
        {
            Assert.Equal("desktops of ", host.Get("desktops.axd").Body);
            host.Get("signin.axd", "id=" + Guid.NewGuid() + "&name=bob");
            host.DropCookie("ASP.NET_SessionId");
            SiteHost.Response r = host.Get("desktops.axd");
            Assert.Equal(302, r.Status);
            Assert.EndsWith("/Login.aspx", r.Location);
            Assert.DoesNotContain("desktops of", r.Body);
        }

        [Fact]
        public void UserWhoseLeaseWasRevokedIsSignedOutAndSentToLogin()
        {
            Guid id = Guid.NewGuid();
            host.Get("signin.axd", "id=" + id + "&name=carol");
            host.Get("revoke.axd", "id=" + id);
            SiteHost.Response r = host.Get("desktops.axd");
            Assert.Equal(302, r.Status);
            Assert.EndsWith("/Login.aspx", r.Location);
            // Signed out: the next request is anonymous, and the session no longer holds the user.
            Assert.Equal("desktops of ", host.Get("desktops.axd").Body);
        }
    }
}
