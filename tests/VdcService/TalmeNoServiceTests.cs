/*
 * Starts the backend service inside a separate AppDomain whose config is a copy of default.config
 * with its ports rewritten, calling OnStart and OnStop by reflection as mono-service would. While
 * it runs, the test checks the audit log and reaches the backend and broker endpoints with WCF
 * clients. The static service field exists once per AppDomain, so Start and Stop reach the same
 * instance only because both are sent through DoCallBack into that domain. The order is Start,
 * client calls, Stop, then unload and delete the config in finally.
 */
using System;
using System.IO;
using System.Reflection;
using System.ServiceModel;
using VdcCommon;
using VdcCommon.Errors;
using VdcCommon.Interfaces;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcService;
using Xunit;

namespace Tests.VdcService
{
    public class TalmeNoServiceTests
    {
        /// <summary>
        /// A no-op callback that only exists because the duplex channel needs a callback instance;
        /// every event it receives is ignored.
        /// </summary>
        class Callback : IBackendCallBack
        {
            public void QueryDataChanged(Guid queryId, IRegisterQueryUpdatedData updatedData) { }
            public void QueryFailed(Guid queryId) { }
            public void BackendException(VdcActionType actionType, VdcFault fault) { }
        }

        /// <summary>
        /// Created lazily by Run inside whichever domain calls it, so the test domain's copy stays
        /// null.
        /// </summary>
        static TalmeNoService service;

        // Run in the service's own domain, as mono-service runs the service: OnStart, later OnStop.
        static void Start() { Run("OnStart", new object[] { new string[0] }); }
        static void Stop() { Run("OnStop", new object[0]); }
        static void Run(string step, object[] args)
        {
            if (service == null)
                service = new TalmeNoService();
            // Calls the non-public lifecycle method by name and rethrows the inner exception's
            // text as a plain Exception, so the cause shows up in the calling domain.
            try { typeof(TalmeNoService).GetMethod(step, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(service, args); }
            catch (TargetInvocationException e) { throw new Exception(e.InnerException.ToString()); }
        }

        static bool Audited(DateTime since, AuditLogType type)
        {
            // True if any audit entry of this type is later than the given time.
            return DbFacade.Instance.GetAuditLogLaterThenDate(since).Exists(l => l.log_type == type);
        }

        // The service starts from its shipped config (ports moved off those of a running service):
        // start and stop are audited, and a client reaches the backend and the broker.
        [Fact]
        public void OnStartOpensBothHostsAndAuditsStartAndStop()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            string config = Path.Combine(dir, "RhevManager.test.config");
            File.WriteAllText(config, File.ReadAllText(Path.Combine(dir, "default.config")).Replace("127.0.0.1:87", "127.0.0.1:187"));
            // Set two seconds before the start, so entries written during OnStart fall after it.
            DateTime before = DateTime.Now.AddSeconds(-2);
            AppDomain domain = AppDomain.CreateDomain("RhevManager", null, new AppDomainSetup { ApplicationBase = dir, ConfigurationFile = config });
            try
            {
                domain.DoCallBack(Start);
                Assert.True(Audited(before, AuditLogType.VDC_START));

                // netTcpBinding's wire format with security None; Mono's NetTcpBinding would leave a
                // finished transaction on this thread for the next test's database work.
                var binding = new System.ServiceModel.Channels.CustomBinding(
                    new System.ServiceModel.Channels.BinaryMessageEncodingBindingElement(),
                    new System.ServiceModel.Channels.TcpTransportBindingElement());
                IBackend backend = DuplexChannelFactory<IBackend>.CreateChannel(new InstanceContext(new Callback()), binding, new EndpointAddress("net.tcp://127.0.0.1:18733/Backend"));
                VdcReturnValueBase login = backend.Login(new LoginUserParameters("admin", "admin", "vdc.local", "", "", "") { ActionType = VdcActionType.LoginAdminUser });
                // no licence: the backend answers and refuses the login
                Assert.False(login.Succeeded);
                Assert.Contains("ERROR_LICENSE_NO_LICENSE", login.CanDoActionMessages);
                ((ICommunicationObject)backend).Abort();

                // The true argument lets Activator use a non-public constructor; the listener
                // object is the broker channel's callback instance.
                object listener = Activator.CreateInstance(Type.GetType("VdcBLL.VdsEventListener, VdcBLL", true), true);
                IResourceManager broker = DuplexChannelFactory<IResourceManager>.CreateChannel(listener, binding, new EndpointAddress("net.tcp://127.0.0.1:18734/ResourceManager"));
                broker.VmUpdated(new VmDynamic());
                ((ICommunicationObject)broker).Abort();

                domain.DoCallBack(Stop);
                Assert.True(Audited(before, AuditLogType.VDC_STOP));
            }
            finally
            {
                // Runs even when an assertion fails, so the domain is unloaded and the rewritten
                // config is removed.
                AppDomain.Unload(domain);
                File.Delete(config);
            }
        }
    }
}
