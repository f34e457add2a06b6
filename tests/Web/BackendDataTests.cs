using System;
using System.Collections.Generic;
using System.Net;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using TalmeNo.WebUtils;
using TalmeNo.WebUtils.Consoles.RDP;
using TalmeNo.WebUtils.Consoles.Spice;
using Tests.BllHosts;
using Tests.BllVms;
using Tests.VdcFrontend;
using VdcCommon.Users;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcDAL;
using Xunit;

namespace Tests.Web
{
    /// <summary>
    /// The example page and the console managers with data from the backend: the backend service
    /// started in a domain of its own as mono-service starts it (tests/VdcFrontend/ServiceDomain.cs,
    /// ports 127.0.0.1:298xx), the example site run by the ASP.NET host with its own web.config
    /// (VdcFrontend over WCF) pointed at it, and in the service's domain the stand of tests/BllVms (data
    /// centre, cluster, the host agent stand-in Up, NFS domains) with a VM run on it.
    /// The licence stays in force, so no sign-in passes: the tests begin behind it, behind.axd doing
    /// in the site what the login page does after QUser.Login (the user in the session, LoginManager's
    /// lease, the forms cookie) and the test putting the same database user (the super user of option
    /// AdUserId) into the service's session of that browser, as the login command does.
    /// console.axd stands for the portal's console page.
    /// </summary>
    [Collection("ASP.NET site")]
    public class BackendDataTests : IClassFixture<BackendDataTests.Site>
    {
        public const string Ports = "298";

        public class Site : IDisposable
        {
            public readonly ServiceDomain Service;
            public readonly SiteHost Host;
            public readonly string[] Vm;

            public Site()
            {
                Service = new ServiceDomain(Ports);
                try
                {
                    Service.Run(Stand.Build);
                    Vm = ((string)Service.GetData("vm")).Split('|');
                    Host = new SiteHost(new Dictionary<string, Type>
                    {
                        { "behind.axd", typeof(SignInBehind) },
                        { "console.axd", typeof(ConsolePage) },
                    }, null, c => ServiceDomain.Ports(c, Ports));
                }
                catch
                {
                    Dispose();
                    throw;
                }
            }

            public void Dispose()
            {
                try
                {
                    Service.Run(Stand.Remove);
                }
                finally
                {
                    if (Host != null)
                    {
                        Host.Dispose();
                    }
                    Service.Dispose();
                }
            }
        }

        /// <summary>Runs in the service's domain, beside the backend the service started there.</summary>
        public static class Stand
        {
            static VmStand stand;
            static Guid vm;

            public static void Build()
            {
                try
                {
                    stand = new VmStand();
                    string name = BackendSession.Name("webvm");
                    vm = stand.AddVm(name);
                    VdcReturnValueBase run = stand.Run(VdcActionType.RunVm, new RunVmParams(vm));
                    Assert.True(run.Succeeded, HostTests.Why(run));
                    Assert.Equal(VMStatus.Up, VmStand.WaitFor(vm, VMStatus.Up));
                    AppDomain.CurrentDomain.SetData("vm", vm + "|" + name + "|" + stand.Agent.Port + "|" + stand.Session.UserId);
                }
                catch (Exception e)
                {
                    // the assertions' exceptions do not cross the domain boundary: their text does
                    throw new InvalidOperationException(e.ToString());
                }
            }

            public static void Remove()
            {
                if (stand == null)
                {
                    return;
                }
                stand.Run(VdcActionType.StopVm, new StopVmParameters(vm, StopVmTypeEnum.NORMAL));
                if (VmStand.WaitFor(vm, VMStatus.Down) != VMStatus.Down)
                {
                    // a backend started elsewhere marks the running VMs Unknown (as at an engine restart)
                    global::VdcBLL.Backend.Instance.ResourceManager.RunVdsCommand(global::VdcCommon.VDSCommands.VDSCommandType.SetVmStatus, new global::VdcCommon.VDSCommands.SetVmStatusVDSCommandParameters(vm, VMStatus.Down));
                }
                stand.Run(VdcActionType.RemoveVm, new RemoveVmParameters(vm, false));
                for (int i = 0; i < 120 && global::VdcDAL.DbBroker.DbFacade.Instance.GetvmsBy_vm_guid(vm) != null; i++)
                {
                    System.Threading.Thread.Sleep(500);
                }
                stand.Dispose();
            }
        }

        /// <summary>The user put into the service's session of a browser (the login command's SetData).</summary>
        [Serializable]
        class UserInService
        {
            public string SessionId;

            public Guid UserId;

            public void Put()
            {
                global::VdcUtils.SessionContainer.Instance.SetData(SessionId, "VdcUser", new VdcUser(UserId, "admin", "vdc.local"));
            }
        }

        void SignIn()
        {
            string sessionId = host.Get("behind.axd", "id=" + vm[3]).Body;
            service.Run(new UserInService { SessionId = sessionId, UserId = new Guid(vm[3]) }.Put);
        }

        public class SignInBehind : IHttpHandler, IRequiresSessionState
        {
            public bool IsReusable { get { return false; } }

            public void ProcessRequest(HttpContext context)
            {
                VdcUser user = new VdcUser(new Guid(context.Request["id"]), "admin", "vdc.local");
                context.Session[CommonWebConf.SessionVdcUser] = user;
                LoginManager.Instance.AddCurrentUser();
                FormsAuthentication.SetAuthCookie(user.UserName, false);
                context.Response.Write(context.Session.SessionID);
            }
        }

        /// <summary>A console page of the portal: the VM from the backend, then its console manager.</summary>
        public class ConsolePage : IHttpHandler, IRequiresSessionState
        {
            public bool IsReusable { get { return false; } }

            public void ProcessRequest(HttpContext context)
            {
                VM vm = (VM)global::WebUtils.ActionsGeneral.RunFrontendQuery(VdcQueryType.GetVmByVmId, new GetVmByVmIdParameters(new Guid(context.Request["vm"]))).ReturnValue;
                if (context.Request["protocol"] == "spice")
                {
                    Dictionary<string, string> options = SpiceConsoleManager.BuildOptionsHash("http://127.0.0.1/", "state", "disconnect", "SPICE", "1", "true", "false", "true");
                    context.Response.Write(SpiceConsoleManager.Connect(vm, "vm1", options, QUser.isAdmin, false));
                }
                else
                {
                    Dictionary<string, string> options = RdpConsoleManager.BuildOptionsHash("http://127.0.0.1/", "state", "disconnect", "RHEV RDP", "true", "false");
                    context.Response.Write(RdpConsoleManager.Connect(vm, "vm1", QUser.UserName, "user-pw", "vdc.local", options, QUser.isAdmin, true));
                }
            }
        }

        readonly ServiceDomain service;
        readonly SiteHost host;
        readonly string[] vm;

        public BackendDataTests(Site site)
        {
            service = site.Service;
            host = site.Host;
            vm = site.Vm;
            host.ClearCookies();
        }

        [Fact]
        public void ExamplePageListsTheRunningVmFromTheBackend()
        {
            string page = host.Get("Default.aspx", "search=name%3D" + vm[1]).Body;
            Assert.Matches(">" + vm[1] + "</td><td[^>]*>Up</td><td[^>]*>host-[0-9a-f]{8}</td>", page);
        }

        [Fact]
        public void SpiceConsoleGetsTheVmsDisplayAndATicketTheHostHolds()
        {
            Assert.Equal(VMStatus.Up, VmStand.WaitFor(new Guid(vm[0]), VMStatus.Up));
            SignIn();
            string script = host.Get("console.axd", "protocol=spice&vm=" + vm[0]).Body;
            VM running = global::VdcDAL.DbBroker.DbFacade.Instance.GetvmsBy_vm_guid(new Guid(vm[0]));
            Assert.Contains("$create(Brironor.SpiceOpener, {id:'opener_vm1', guid:'" + vm[0] + "'", script);
            Assert.Contains("hostIP:'127.0.0.1', port:'" + running.display + "'", script);
            // the one-time password is the ticket the backend set on the VM in the host (SetVmTicket)
            string password = script.Substring(script.IndexOf("Password:'") + 10, 12);
            string list = new WebClient().UploadString("http://127.0.0.1:" + vm[2] + "/", "<?xml version=\"1.0\"?><methodCall><methodName>list</methodName><params></params></methodCall>");
            Assert.Matches("<name>ticket</name>\\s*<value>(<string>)?" + password + "<", list);
        }

        [Fact]
        public void SpiceConsoleWithoutAUserInTheBackendsSessionGivesNothing()
        {
            Assert.Equal(string.Empty, host.Get("console.axd", "protocol=spice&vm=" + vm[0]).Body);
        }

        [Fact]
        public void RdpConsoleGetsTheVmsAddressAndTheSignedInUser()
        {
            SignIn();
            string script = host.Get("console.axd", "protocol=rdp&vm=" + vm[0]).Body;
            VM running = global::VdcDAL.DbBroker.DbFacade.Instance.GetvmsBy_vm_guid(new Guid(vm[0]));
            Assert.Contains("$create(Brironor.RdpOpener, {id:'opener_vm1', clientStateFieldID:'state', title:'" + vm[1] + "'", script);
            Assert.Contains("hostName:'" + running.vm_host.Split(' ')[0] + "'", script);
            Assert.Contains("domain:'vdc.local', userName:'admin@vdc.local', password:'user-pw'", script);
        }
    }
}
