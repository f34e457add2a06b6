/*
 * Each test builds a client AppDomain through ServiceDomain.ClientDomain from pairs of setting
 * names and values plus optional endpoint XML. It runs a static callback in that domain which uses
 * the static Frontend, then reads the outcome back with GetData. The domain is unloaded and its
 * configuration file deleted in a finally block, so every test starts with its own Frontend state
 * and its own Recorder messages. Results cross domains only as strings, booleans or null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VdcCommon.Errors;
using VdcCommon.Interfaces;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcFrontend;
using Xunit;

namespace Tests.VdcFrontend
{
    // The frontend reaches the backend the two ways its settings choose: over WCF through the endpoint
    // configuration names it reads (RemoteInterface, AutoRemoteInterface, TcpBinding_IPublicServices),
    // against the service started in-process; and in local mode, VdcBLL loaded by name in process.
    public class FrontendBackendTests
    {
        /// <summary>
        /// Backend_tcp is the name of two endpoints with different contracts, so the one
        /// RemoteInterface setting can serve both the IBackend and the IUserBackend contracts.
        /// </summary>
        const string Endpoints =
            "<endpoint name='Backend_tcp' address='net.tcp://127.0.0.1:8733/Backend' binding='netTcpBinding' bindingConfiguration='tcp' contract='VdcCommon.Interfaces.IBackend' />" +
            "<endpoint name='Backend_tcp' address='net.tcp://127.0.0.1:8735/UserBackend' binding='netTcpBinding' bindingConfiguration='tcp' contract='VdcCommon.Interfaces.IUserBackend' />" +
            "<endpoint name='AutoBackend_tcp' address='net.tcp://127.0.0.1:8736/AutoBackend' binding='netTcpBinding' bindingConfiguration='tcp' contract='VdcCommon.Interfaces.IAutoBackend' />" +
            "<endpoint name='TcpBinding_IPublicServices' address='net.tcp://127.0.0.1:8737/PublicServices' binding='netTcpBinding' bindingConfiguration='tcp' contract='VdcCommon.Interfaces.IPublicServices' />";

        class Recorder : IFrontendEventsHandler
        {
            /// <summary>
            /// Static so the callback can read what the handler recorded after the calls. Each
            /// client domain has its own copy, so messages do not leak between tests.
            /// </summary>
            public static List<string> Messages = new List<string>();
            public void ConnectionClosed(Exception ex) { Messages.Add("closed: " + ex.Message); }
            public void PublicConnectionClosed(Exception ex) { Messages.Add("closed: " + ex.Message); }
            /// <summary>
            /// Adds one message for each CanDoAction message of each failed return value.
            /// </summary>
            public void RunActionFailed(List<VdcReturnValueBase> returnValues) { Messages.AddRange(returnValues.SelectMany(r => r.CanDoActionMessages)); }
            public void RunActionExecutionFailed(VdcActionType action, VdcFault fault) { Messages.Add(fault.Message); }
            public void RunQueryFailed(VdcQueryReturnValue returnValue) { Messages.Add(returnValue.ExceptionString); }
            public System.Threading.SynchronizationContext GuiSynchronizationContext { get { return null; } }
        }

        // Runs in the client domain: a password login, then a query that needs no login.
        static void LoginAndAskTheDomains()
        {
            Frontend.InitEventsHandler(new Recorder());
            // Login gives null when refused, which is recorded as "none".
            AppDomain.CurrentDomain.SetData("user", Frontend.Login("admin", "admin", "vdc.local") == null ? "none" : "signed in");
            VdcQueryReturnValue domains = Frontend.RunPublicQuery(VdcQueryType.GetDomainList, new VdcQueryParametersBase());
            // Null when the query failed or returned nothing; otherwise the domain names joined
            // with commas.
            AppDomain.CurrentDomain.SetData("domains", domains != null && domains.Succeeded ? string.Join(",", (List<string>)domains.ReturnValue) : null);
            AppDomain.CurrentDomain.SetData("messages", string.Join("|", Recorder.Messages));
            // True only if VdcBLL was loaded into this client domain, which the local-mode test
            // expects.
            AppDomain.CurrentDomain.SetData("bll", AppDomain.CurrentDomain.GetAssemblies().Any(a => a.GetName().Name == "VdcBLL"));
        }

        /// <summary>
        /// Returns user, messages, domains and the VdcBLL flag in that order, matching the indexes
        /// the tests read from seen. The configuration path is taken before the domain is unloaded,
        /// because it is read from that domain's setup.
        /// </summary>
        static object[] Run(AppDomain client)
        {
            string config = client.SetupInformation.ConfigurationFile;
            try
            {
                client.DoCallBack(LoginAndAskTheDomains);
                return new[] { "user", "messages", "domains", "bll" }.Select(client.GetData).ToArray();
            }
            finally
            {
                AppDomain.Unload(client);
                System.IO.File.Delete(config);
            }
        }

        [Fact]
        public void OverWcf_TheServiceRefusesTheLoginByLicence_AndAnswersAPublicQuery()
        {
            // The backend service that .ci/run starts (README's endpoints on 127.0.0.1:87xx).
            AppDomain client = ServiceDomain.ClientDomain("FrontendWcf",
                new[] { "RemoteBackend", "true", "RemoteInterface", "Backend_tcp", "AutoRemoteInterface", "AutoBackend_tcp" }, Endpoints);
            object[] seen = Run(client);

            Assert.Equal("none", seen[0]);
            // Messages are joined with '|', so Contains finds the licence refusal among them.
            Assert.Contains("error license no license", (string)seen[1]);
            // The public query still answers even though the login was refused.
            Assert.NotNull(seen[2]);
        }

        // Runs in the client domain: an SSO login (the auto backend channel) before any events handler is set.
        static void SsoLoginWithNoEventsHandler()
        {
            // No InitEventsHandler call precedes this login.
            AppDomain.CurrentDomain.SetData("user", Frontend.Login() == null ? "none" : "signed in");
        }

        [Fact]
        public void OverWcf_TheServiceRefusesAnSsoLoginByLicence_WithNoEventsHandlerTheLoginReturnsNoUser()
        {
            // Same WCF settings as the password-login test.
            AppDomain client = ServiceDomain.ClientDomain("FrontendSso",
                new[] { "RemoteBackend", "true", "RemoteInterface", "Backend_tcp", "AutoRemoteInterface", "AutoBackend_tcp" }, Endpoints);
            string config = client.SetupInformation.ConfigurationFile;
            try
            {
                client.DoCallBack(SsoLoginWithNoEventsHandler);
                Assert.Equal("none", client.GetData("user"));
            }
            finally
            {
                AppDomain.Unload(client);
                System.IO.File.Delete(config);
            }
        }

        // Runs in the client domain: a password login, then a query (the Remoting configuration).
        static void LoginAndQuery()
        {
            Frontend.InitEventsHandler(new Recorder());
            Frontend.Login("admin", "admin", "vdc.local");
            VdcQueryReturnValue tags = Frontend.RunQuery(VdcQueryType.GetAllTags, new VdcQueryParametersBase());
            // "none" when RunQuery gave no result, and "refused" for any result.
            AppDomain.CurrentDomain.SetData("result", tags == null ? "none" : "refused");
            AppDomain.CurrentDomain.SetData("messages", string.Join("|", Recorder.Messages));
        }

        [Fact]
        public void OverRemoting_AQueryIsSentToTheRemotingBackend_NotRefusedAsNotLoggedIn()
        {
            // RemoteUri names a free port where no remoting backend listens: the query is handed to the
            // remoting proxy and its failure is reported as a closed connection, not refused as not logged in.
            var free = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            free.Start();
            // Port 0 makes the listener take a free port. Stopping it leaves that port with
            // nothing listening.
            int port = ((System.Net.IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            AppDomain client = ServiceDomain.ClientDomain("FrontendRemoting",
                new[] { "RemoteBackend", "true", "RemoteInterface", "Remoting", "RemoteUri", "tcp://127.0.0.1:" + port + "/Backend" }, null);
            string config = client.SetupInformation.ConfigurationFile;
            try
            {
                client.DoCallBack(LoginAndQuery);
                Assert.Equal("none", client.GetData("result"));
                // The Recorder prefixes connection-closed reports with "closed: ".
                Assert.StartsWith("closed: ", (string)client.GetData("messages"));
            }
            finally
            {
                AppDomain.Unload(client);
                System.IO.File.Delete(config);
            }
        }

        [Fact]
        public void LocalMode_LoadsVdcBllByName_AndItAnswersAPublicQuery()
        {
            // With RemoteBackend set to false and no endpoints, the frontend works in local mode.
            AppDomain client = ServiceDomain.ClientDomain("FrontendLocal", new[] { "RemoteBackend", "false" }, null);
            object[] seen = Run(client);

            Assert.Equal("none", seen[0]);
            Assert.Contains("error license no license", (string)seen[1]);
            Assert.NotNull(seen[2]);
            // seen[3] is the VdcBLL flag set in LoginAndAskTheDomains.
            Assert.True((bool)seen[3]);
        }
    }
}
