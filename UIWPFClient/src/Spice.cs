/*
 * Drives an ActiveX remote-console control that is loaded by reflection from bitness-specific
 * assemblies beside the executing assembly. The constructor loads the control and event-delegation
 * assemblies and caches their types. Callers then set the connection properties and call Connect,
 * which creates a control, hosts it in the shared ActiveXContainer, copies the properties onto it,
 * wires its events through a delegation object and starts the connection. On disconnect the
 * delegation is unwired, the control leaves the container and Disconnected is raised, while menu
 * picks are relayed as MenuItemSelected. CurrentVersion and IsInstalled each create and dispose a
 * throwaway control to probe the installation.
 */
using System;
using System.IO;
using System.Reflection;
using System.Web;
using System.Windows;
using Unity;
using UI.Common;
using VdcUtils;

namespace UI.WPFClient
{
    public class Spice : DependencyObject, ISpice
    {
        /// <summary>
        /// Host that Connect adds each new control to; spiceX_OnDisconnected removes it again.
        /// </summary>
        private readonly ActiveXContainer activeXContainer;
        public QLogger logger;

        private readonly Assembly spiceAssembly;
        private readonly Type spiceType;

        /// <summary>
        /// Helper assembly whose EventDelegation object forwards the control's disconnect and menu
        /// events to the handler fields below.
        /// </summary>
        private readonly Assembly delegationAssembly;
        private readonly Type delegationType;

        /// <summary>
        /// Created once in the constructor, so every Connect hands the delegation object the same
        /// delegate instances.
        /// </summary>
        private readonly Action<object, int> onDisconnectedHandler;
        private readonly Action<object, int> onMenuItemSelectedHandler;

        /// <summary>
        /// Delegation object for the current connection; set in Connect and set back to null when
        /// the control disconnects.
        /// </summary>
        private object delegation;

        #region Properties
        public event EventHandler<ErrorCodeEventArgs> Disconnected;
        public event EventHandler<SpiceMenuItemEventArgs> MenuItemSelected;

        public Version CurrentVersion
        {
            get
            {
                string version = "0.0.0.0";

                object spice = CreateSpiceXControl();
                if (spice != null)
                {
                    // The control's Version string must be in dotted numeric form, otherwise new
                    // Version below throws.
                    version = (string)spiceType.GetProperty("Version").GetValue(spice, null);
                    spiceType.GetMethod("Dispose").Invoke(spice, null);
                }

                logger.Info("Spice client version is " + version + ".");
                return new Version(version);
            }
        }

        public bool IsInstalled
        {
            get
            {
                // Installed means a control could be created and initialized by
                // CreateSpiceXControl; the probe control is disposed straight away.
                bool isInstalled = false;

                object spice = CreateSpiceXControl();
                if (spice != null)
                {
                    isInstalled = true;
                    spiceType.GetMethod("Dispose").Invoke(spice, null);
                }

                return isInstalled;
            }
        }

        public Version DesiredVersion { get; set; }
        public int Port { get; set; }
        public string Host { get; set; }
        public bool FullScreen { get; set; }
        public string Password { get; set; }
        public int NumberOfMonitors { get; set; }
        public int UsbListenPort { get; set; }
        public bool AdminConsole { get; set; }
        public string GuestHostName { get; set; }
        public int SecurePort { get; set; }
        public string SslChanels { get; set; }
        public string CipherSuite { get; set; }
        public string HostSubject { get; set; }
        public string TrustStore { get; set; }
        public string Title { get; set; }
        public string HotKey { get; set; }
        public string[] LocalizedStrings { get; set; }
        public string Menu { get; set; }
        public string GuestID { get; set; }
        public bool NoTaskMgrExecution { get; set; }
        public bool SendCtrlAltDelete { get; set; }
        public bool UsbAutoShare { get; set; }
        public string UsbFilter { get; set; }
        #endregion // Properties

        #region Setup & Teardown

        /// <summary>
        /// Loads both assemblies from Spice\amd64 or Spice\x86 under the executing assembly's
        /// directory. For example, a 64-bit process loads &lt;dir&gt;\Spice\amd64\Spice.dll.
        /// LoadFrom throws if a file is absent, so a missing install fails construction itself.
        /// </summary>
        public Spice(IUnityContainer container)
        {
            logger = QLogger.Instance;

            activeXContainer = container.Resolve<ActiveXContainer>();

            FileInfo fi = new FileInfo(Assembly.GetExecutingAssembly().Location);
            string spicePath = Path.Combine(fi.Directory.FullName, Path.Combine("Spice", Is64BitProcess ? "amd64" : "x86"));

            spiceAssembly = Assembly.LoadFrom(Path.Combine(spicePath, "Spice.dll"));
            spiceType = spiceAssembly.GetType("AxSpiceXLib.AxOSpiceX");

            delegationAssembly = Assembly.LoadFrom(Path.Combine(spicePath, "SpiceDelegation.dll"));
            delegationType = delegationAssembly.GetType("SpiceDelegation.EventDelegation");

            onDisconnectedHandler = spiceX_OnDisconnected;
            onMenuItemSelectedHandler = spiceX_OnMenuItemSelected;
        }

        #endregion // Setup & Teardown

        #region Connect, Install

        private bool Is64BitProcess
        {
            get
            {
                // IntPtr.Size is 8 bytes in a 64-bit process, giving 64, and 4 in a 32-bit one,
                // giving 32.
                return IntPtr.Size * 8 == 64;
            }
        }

        /// <summary>
        /// Each call builds a fresh control and delegation object. The control's own Connect is
        /// invoked last, after the properties are copied and both event handlers are wired.
        /// </summary>
        public void Connect()
        {
            object spice = spiceAssembly.CreateInstance("AxSpiceXLib.AxOSpiceX");

            activeXContainer.Add(spice);

            spiceType.GetProperty("HostIP").SetValue(spice, Host, null);
            logger.Debug("HostIP:" + Host);

            // The (ushort) cast wraps in the default unchecked context, so Port 70000 becomes
            // 4464. Convert.ToUInt16 on UsbListenPort below instead throws OverflowException
            // outside 0..65535.
            spiceType.GetProperty("Port").SetValue(spice, (ushort)Port, null);
            logger.Debug("Port:" + Port);

            // Booleans go to the control as numbers: Convert.ToUInt32 turns true into 1 and false
            // into 0.
            spiceType.GetProperty("FullScreen").SetValue(spice, Convert.ToUInt32(FullScreen), null);
            logger.Debug("FullScreen:" + FullScreen);

            // Optional string settings are only set on the control when they are non-empty. The
            // password value itself is never written to the log.
            if (!string.IsNullOrEmpty(Password))
            {
                spiceType.GetProperty("Password").SetValue(spice, Password, null);
                logger.Debug("Password:******");
            }

            spiceType.GetProperty("NumberOfMonitors").SetValue(spice, (uint)NumberOfMonitors, null);
            logger.Debug("NumberOfMonitors:" + NumberOfMonitors);

            spiceType.GetProperty("UsbListenPort").SetValue(spice, Convert.ToUInt16(UsbListenPort), null);
            logger.Debug("UsbListenPort:" + UsbListenPort);

            // AdminConsole is passed as an int, 1 or 0, unlike FullScreen's uint.
            spiceType.GetProperty("AdminConsole").SetValue(spice, AdminConsole ? 1 : 0, null);
            logger.Debug("AdminConsole:" + AdminConsole);

            spiceType.GetProperty("GuestHostName").SetValue(spice, GuestHostName, null);
            logger.Debug("GuestHostName:" + GuestHostName);

            spiceType.GetProperty("SecurePort").SetValue(spice, (ushort)SecurePort, null);
            logger.Debug("SecurePort:" + SecurePort);

            if (!string.IsNullOrEmpty(SslChanels))
            {
                spiceType.GetProperty("SSLChannels").SetValue(spice, SslChanels, null);
                logger.Debug("SSLChannels:" + SslChanels);
            }

            if (!string.IsNullOrEmpty(CipherSuite))
            {
                spiceType.GetProperty("CipherSuite").SetValue(spice, CipherSuite, null);
                logger.Debug("CipherSuite:" + CipherSuite);
            }

            if (!string.IsNullOrEmpty(HostSubject))
            {
                spiceType.GetProperty("HostSubject").SetValue(spice, HostSubject, null);
                logger.Debug("HostSubject:" + HostSubject);
            }

            if (!string.IsNullOrEmpty(TrustStore))
            {
                spiceType.GetProperty("TrustStore").SetValue(spice, TrustStore, null);
                logger.Debug("TrustStore:" + TrustStore);
            }

            spiceType.GetProperty("Title").SetValue(spice, Title, null);
            spiceType.GetProperty("HotKey").SetValue(spice, HotKey, null);
            // LocalizedStrings must be non-null and hold at least two entries; only the first two
            // are passed.
            spiceType.GetMethod("SetLanguageStrings").Invoke(spice, new object[]
            {
                LocalizedStrings[0],
                LocalizedStrings[1]
            });
            spiceType.GetProperty("DynamicMenu").SetValue(spice, Menu, null);

            // A new delegation object is bound to this control and given the cached handlers; it
            // replaces any earlier delegation reference.
            delegation = delegationAssembly.CreateInstance("SpiceDelegation.EventDelegation");
            delegationType.GetProperty("Spice").SetValue(delegation, spice, null);
            delegationType.GetMethod("SetOnDisconnectedHandler").Invoke(delegation, new object[] { onDisconnectedHandler });
            delegationType.GetMethod("SetOnMenuItemSelectedHandler").Invoke(delegation, new object[] { onMenuItemSelectedHandler });

            spiceType.GetMethod("Connect").Invoke(spice, null);
        }

        /// <summary>
        /// The package name gains " 64" in a 64-bit process. UrlPathEncode turns its spaces into
        /// %20, and the result, appended to App.RelativePath, is opened with Process.Start.
        /// </summary>
        public void Install()
        {
            string url = string.Format("CALVEREN Spice Client{0}.msi", Is64BitProcess ? " 64" : string.Empty);
            System.Diagnostics.Process.Start(App.RelativePath + HttpUtility.UrlPathEncode(url));
        }

        #endregion // Connect, Install

        #region Events

        /// <summary>
        /// Relays the control's menu item id to MenuItemSelected subscribers, if there are any.
        /// </summary>
        private void spiceX_OnMenuItemSelected(object sender, int itemId)
        {
            if (MenuItemSelected != null) MenuItemSelected(this, new SpiceMenuItemEventArgs(itemId));
        }

        /// <summary>
        /// Undoes Connect's wiring: it unhooks both handlers, detaches the control from the
        /// delegation object and drops the delegation. It then removes the sending control from the
        /// container and raises Disconnected with the error code.
        /// </summary>
        private void spiceX_OnDisconnected(object sender, int errCode)
        {
            delegationType.GetMethod("RemoveOnDisconnectedHandler").Invoke(delegation, null);
            delegationType.GetMethod("RemoveOnMenuItemSelectedHandler").Invoke(delegation, null);
            delegationType.GetProperty("Spice").SetValue(delegation, null, null);
            delegation = null;

            activeXContainer.Remove(sender);

            if (Disconnected != null) Disconnected(this, new ErrorCodeEventArgs(errCode));
        }

        #endregion // Events

        #region Misc

        /// <summary>
        /// Creates a control and forces its window creation. On any exception the partly built
        /// control is disposed and null is returned, which both property probes treat as not
        /// installed.
        /// </summary>
        private object CreateSpiceXControl()
        {
            object spice = null;

            try
            {
                spice = spiceAssembly.CreateInstance("AxSpiceXLib.AxOSpiceX");
                spiceType.GetMethod("CreateControl").Invoke(spice, null);
            }
            catch (Exception e)
            {
                logger.Error("CreateSpiceXControl Exception:", e);

                if (spice != null)
                {
                    spiceType.GetMethod("Dispose").Invoke(spice, null);
                }

                spice = null;
            }

            return spice;
        }

        #endregion // Misc
    }
}
