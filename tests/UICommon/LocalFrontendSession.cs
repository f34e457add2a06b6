using System;
using System.Collections.Generic;
using System.Threading;
using UI.Common;
using Unity;
using VdcCommon.Errors;
using VdcCommon.Users;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcDAL.DbBroker.Generic;
using VdcFrontend;
using VdcUtils;
using Xunit;

namespace Tests.UICommon
{
    /// <summary>
    /// The admin GUI's models over the frontend in local mode (option RemoteBackend false: the frontend
    /// loads VdcBLL in-process by name and initializes it), in an application domain of its own: the
    /// frontend picks its mode once per domain, when it is first used, and the other tests of this
    /// process use it in WCF mode (RemoteBackend true in tests/App.config). The domain reads its options
    /// from the database (as Backend.Initialize makes every part do; the database's RemoteBackend is
    /// false), so this process's own configuration source is never touched.
    /// The licence stays in force, so no user sign-in passes: the jobs begin behind it, with the super user
    /// of the database (option AdUserId) put into the process's session where the frontend's login puts
    /// the user it gets back (SessionContainer "VdcUser"; in local mode the frontend counts as signed in).
    /// </summary>
    public sealed class LocalFrontendSession : IDisposable
    {
        private readonly AppDomain _domain;
        private readonly Runner _runner;

        public LocalFrontendSession()
        {
            _domain = AppDomain.CreateDomain("ui-local-frontend", null, AppDomain.CurrentDomain.SetupInformation);
            _runner = (Runner)_domain.CreateInstanceAndUnwrap(typeof(Runner).Assembly.FullName, typeof(Runner).FullName);
            Check(_runner.Start());
        }

        /// <summary>Runs a job inside the local-mode domain; a failure there fails the test here.</summary>
        public void Run(Action job)
        {
            Check(_runner.Run(job));
        }

        private static void Check(string failure)
        {
            Assert.True(failure == null, failure);
        }

        /// <summary>
        /// Takes the user out and unloads the domain, so the backend's monitoring and timers started
        /// there stop with it.
        /// </summary>
        public void Dispose()
        {
            _runner.Stop();
            AppDomain.Unload(_domain);
        }

        /// <summary>The container as the client's Shell sets it up, the consoles' stand-ins for its WPF parts.</summary>
        public static IUnityContainer NewContainer()
        {
            var container = new UnityContainer();
            container.RegisterInstance<Configurator>(new Configurator());
            container.RegisterType<ISpice, SpiceStandIn>();
            container.RegisterType<IVnc, VncStandIn>();
            container.RegisterType<IRdp, RdpStandIn>();
            return container;
        }

        public static string Name(string prefix)
        {
            return prefix + "-" + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        /// <summary>What the frontend reported to its events handler (the GUI shows these).</summary>
        public static List<string> Reported
        {
            get { return Handler.Messages; }
        }

        private static readonly EventsHandler Handler = new EventsHandler();

        public class Runner : MarshalByRefObject
        {
            private Guid _userId;
            private bool _userAdded;
            private VdcOption _secureOption;
            private string _secureValue;
            private VdcOption _macOption;
            private string _macValue;

            public string Start()
            {
                try
                {
                    // the host agent stand-in (UpDataCentre's host) speaks plain HTTP; the backend
                    // reads the option when the frontend first starts it in this domain
                    _secureOption = DbFacade.Instance.GetVdcOptionByName(ConfigValues.UseSecureConnectionWithServers.ToString(), "general");
                    _secureValue = _secureOption.option_value;
                    _secureOption.option_value = "false";
                    DbFacade.Instance.UpdateVdcOption(_secureOption);
                    // the administrator's MAC pool for the new VMs' NICs (empty as installed)
                    _macOption = DbFacade.Instance.GetVdcOptionByName(ConfigValues.MacPoolRanges.ToString(), "general");
                    _macValue = _macOption.option_value;
                    _macOption.option_value = "00:1a:4a:16:88:00-00:1a:4a:16:8b:ff";
                    DbFacade.Instance.UpdateVdcOption(_macOption);
                    Config.ConfigUtils = new DBConfigUtils();
                    if (Config.GetValue<bool>(ConfigValues.RemoteBackend))
                    {
                        return "option RemoteBackend is true in the database: the frontend would not run in local mode";
                    }
                    _userId = new Guid(Config.GetValue<string>(ConfigValues.AdUserId));
                    if (DbFacade.Instance.GetUserByUserId(_userId) == null)
                    {
                        DbFacade.Instance.AddDbUser(new DbUser { user_id = _userId, username = "admin", name = "admin", domain = "vdc.local", groups = "", role = "" });
                        _userAdded = true;
                    }
                    Frontend.InitEventsHandler(Handler);
                    SessionContainer.Instance.SetData("VdcUser", new VdcUser(_userId, "admin", "vdc.local"));
                    return null;
                }
                catch (Exception ex)
                {
                    return ex.ToString();
                }
            }

            public string Run(Action job)
            {
                try
                {
                    Handler.Messages.Clear();
                    job();
                    return null;
                }
                catch (Exception ex)
                {
                    return ex.ToString() + Environment.NewLine + "frontend reported: " + string.Join("; ", Handler.Messages);
                }
            }

            public void Stop()
            {
                UpDataCentre.Release();
                if (_secureOption != null)
                {
                    _secureOption.option_value = _secureValue;
                    DbFacade.Instance.UpdateVdcOption(_secureOption);
                    _macOption.option_value = _macValue;
                    DbFacade.Instance.UpdateVdcOption(_macOption);
                }
                SessionContainer.Instance.SetData("VdcUser", null);
                if (_userAdded)
                {
                    DbFacade.Instance.RemoveDbUser(_userId);
                }
            }

            public override object InitializeLifetimeService()
            {
                return null;
            }
        }

        private class EventsHandler : IFrontendEventsHandler
        {
            public readonly List<string> Messages = new List<string>();

            public void ConnectionClosed(Exception ex) { Messages.Add("connection closed: " + ex.Message); }

            public void RunActionFailed(List<VdcReturnValueBase> returnValues)
            {
                foreach (VdcReturnValueBase value in returnValues)
                {
                    Messages.Add("action refused: " + string.Join(",", value.CanDoActionMessages));
                }
            }

            public void RunActionExecutionFailed(VdcActionType action, VdcFault fault) { Messages.Add(action + " failed: " + fault.Message); }

            public void RunQueryFailed(VdcQueryReturnValue returnValue) { Messages.Add("query failed: " + returnValue.ExceptionString); }

            public void PublicConnectionClosed(Exception ex) { Messages.Add("public connection closed: " + ex.Message); }

            public SynchronizationContext GuiSynchronizationContext { get { return null; } }
        }
    }

    [CollectionDefinition("UICommonLocalFrontend")]
    public class LocalFrontendCollection : ICollectionFixture<LocalFrontendSession>
    {
    }
}
