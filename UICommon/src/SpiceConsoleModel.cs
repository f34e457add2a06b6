/*
 * Opens a Spice console session for the VM in Entity and handles what the client reports back.
 * Connect ensures a client of at least the desired version is installed, resolves the display host
 * and issues a one-time ticket. It copies connection, security and hotkey settings onto the ISpice
 * object, then builds a SpiceMenu and hands it over as a string. Spice_MenuItemSelected maps a
 * picked item's command name to a backend action. Spice_Disconnected unhooks both handlers and
 * shows an error window for codes above 100. ConnectCommand is enabled only with no open session
 * and a running-like VM.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Unity;
using VdcDAL;
using VdcFrontend;
using VdcCommon.VdcAction;
using VdcUtils;
using System.Resources;
using System.Reflection;
using System.ComponentModel;

namespace UI.Common
{
    public class SpiceConsoleModel : ConsoleModel
    {

        /// <summary>
        /// Command names stored on menu items; Spice_MenuItemSelected switches on them, and Play,
        /// Suspend and Stop also serve as the visible item text.
        /// </summary>
        private const string CommandStop = "Stop";
        private const string CommandPlay = "Play";
        private const string CommandSuspend = "Suspend";
        private const string CommandChangeCD = "ChangeCD";
        /// <summary>
        /// Text of the Change CD entry that ejects; selecting it sends an empty ISO name.
        /// </summary>
        public const string EjectLabel = "[Eject]";


        #region ISpiceActions members

        /// <summary>
        /// Fixed ids for client-level menu entries, kept apart from the small sequential ids that
        /// Connect hands out to the other items.
        /// </summary>
        private const int ID_SYS_MENU_DISCONNECT = 0x1200;
        private const int ID_SYS_MENU_SEND_CTRL_ALT_DEL = 0x1300;
        private const int ID_SYS_MENU_TOGGLE_FULL_SCREEN = 0x1400;
        private const int ID_SYS_MENU_SEND_SHIFT_F11 = 0x1500;
        private const int ID_SYS_MENU_SEND_SHIFT_F12 = 0x1600;
        private const int ID_SYS_MENU_SEND_CTRL_ALT_END = 0x1700;
        private const int ID_SYS_MENU_USB_DEVICES = 0x1800;


        #endregion

        private Model window;

        public Model Window
        {
            get { return window; }
            set
            {
                if (window != value)
                {
                    window = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Window"));
                }
            }
        }

        private readonly Configurator configurator;
        private readonly ISpice spice;
        private SpiceMenu menu;

        public SpiceConsoleModel(IUnityContainer container)
            : base(container)
        {
            Title = "Spice";
            // The configurator prepares the resolved client once, at construction, before any
            // Connect call.
            this.configurator = Container.Resolve<Configurator>();
            this.spice = container.Resolve<ISpice>();

            configurator.Configure(spice);
        }

        public ISpice Spice
        {
            get { return spice; }
        }

        #region Model

        protected override void Connect()
        {
            // Without a VM entity there is nothing to connect to, so the call does nothing.
            if (Entity != null)
            {
                QLogger.Instance.Debug("Connecting to Spice console...");
                // Can not run Spice
                if (!spice.IsInstalled)
                {
                    QLogger.Instance.Info("Spice client is not installed.");
                    // Installing replaces the connection attempt: Connect returns here and has to
                    // be called again afterwards.
                    spice.Install();
                    return;
                }

                if (spice.CurrentVersion < spice.DesiredVersion)
                {
                    QLogger.Instance.InfoFormat("Spice client version is not as desired ({0})", spice.DesiredVersion);
                    spice.Install();
                    return;
                }

                string host = Entity.display_ip;
                // A missing display address, or the value "0", falls back to the host name of the
                // server the VM runs on. If that server cannot be found, Connect returns without
                // any message.
                if (string.IsNullOrEmpty(Entity.display_ip) || Entity.display_ip == "0")
                {
                    VDS vds = DataProvider.GetHostById(Entity.run_on_vds.GetValueOrDefault());
                    if (vds == null)
                    {
                        return;
                    }
                    host = vds.host_name;
                }

                // Generate one time password
                string password = Ticketing.GenerateOTP();
                // Registers the generated one-time password as the VM's ticket through the backend
                // before the same password is handed to the client below.
                Frontend.RunAction(VdcActionType.SetVmTicket, new SetVmTicketParameters(Entity.vm_guid, password, 120));
                string cipherSuite = null;
                string sslChanels = null;
                // Cipher suite and channel list stay null when SSL is off, and the empty checks
                // further down then leave the client's own values unchanged.
                if (DataProvider.IsSSLEnabled())
                {
                    cipherSuite = DataProvider.GetCipherSuite();
                    sslChanels = DataProvider.GetSpiceSecureChannelList();
                }
                string hostSubject = String.Empty;
                string trustStore = String.Empty;
                // Certificate subject and CA store are filled only when the cluster compatibility
                // version enables root certificate validation; otherwise empty strings are sent.
                if (DataProvider.EnableSpiceRootCertificateValidation(Entity.vds_group_compatibility_version))
                {
                    hostSubject = DataProvider.GetHostCertSubjectByHostID(Entity.run_on_vds.GetValueOrDefault());
                    trustStore = DataProvider.GetCACertificate();
                }
                spice.Host = host;
                spice.Port = Entity.display.GetValueOrDefault();
                spice.Password = password;
                spice.NumberOfMonitors = Entity.num_of_monitors;
                spice.GuestHostName = Entity.vm_host.Split(' ')[0];
                // The secure port is set only when the VM reports one.
                if (Entity.display_secure_port != null)
                {
                    spice.SecurePort = Entity.display_secure_port.Value;
                }
                if (!String.IsNullOrEmpty(sslChanels))
                {
                    spice.SslChanels = sslChanels;
                }
                if (!String.IsNullOrEmpty(cipherSuite))
                {
                    spice.CipherSuite = cipherSuite;
                }
                spice.HostSubject = hostSubject;
                spice.TrustStore = trustStore;
                string fullScreenKey = DataProvider.GetComplexValueFromSpiceRedKeysResource(DataProvider.GetSpiceToggleFullScreenKeys());
                string releaseCursor = DataProvider.GetComplexValueFromSpiceRedKeysResource(DataProvider.GetSpiceReleaseCursorKeys());

                // string.Format replaces only braced placeholders, so the literal %d stays in the
                // title. With name vm1 and release key shift+f12 the result is "vm1:%d - Press
                // shift+f12 to Release Cursor".
                spice.Title = string.Format("{0}:%d{1}",
                    Entity.vm_name,
                    String.IsNullOrEmpty(releaseCursor)
                        ? String.Empty
                        : String.Format(" - Press {0} to Release Cursor", releaseCursor)
                );

                // Joins whichever keys are defined: release shift+f12 and fullscreen shift+f11
                // give "release-cursor=shift+f12,toggle-fullscreen=shift+f11". A single key gives
                // its part alone, with no comma. With neither key, HotKey is not assigned.
                if (!String.IsNullOrEmpty(releaseCursor) || !String.IsNullOrEmpty(fullScreenKey))
                {
                    var delimiter = !String.IsNullOrEmpty(releaseCursor) && !String.IsNullOrEmpty(fullScreenKey)
                                      ? ","
                                      : "";
                    var releaseCursorString = String.IsNullOrEmpty(releaseCursor)
                                                   ? ""
                                                   : String.Format("release-cursor={0}", releaseCursor);
                    var fullScreenString = String.IsNullOrEmpty(fullScreenKey)
                                                   ? ""
                                                   : String.Format("toggle-fullscreen={0}", fullScreenKey);

                    spice.HotKey = String.Format("{0}{1}{2}", releaseCursorString, delimiter, fullScreenString);
                }

                spice.LocalizedStrings = new [] 
                    { 
                        "USB",
                        "USB Devices,No USB devices,Client's SPICE USB Redirector is not installed"
                    };

                // last_index gives sequential ids to the items without a fixed id.
                // Spice_MenuItemSelected looks items up by id, so the order of the increments
                // decides which item a reported id reaches.
                int last_index = 1;

                menu = new SpiceMenu();
                // Client-level items carry an empty command name. Spice_MenuItemSelected can find
                // them, but they match no case, so nothing happens for them there.
                menu.Items.Add(new SpiceMenuCommandItem(
                    ID_SYS_MENU_SEND_CTRL_ALT_DEL,
                    "S&end Ctrl+Alt+Del\tCtrl+Alt+End",
                    "")
                );
                menu.Items.Add(new SpiceMenuCommandItem(
                    ID_SYS_MENU_TOGGLE_FULL_SCREEN,
                    string.Format("&Toggle Full Screen\t{0}", fullScreenKey),
                    "")
                );
                // Special keys
                var specialKeys = new SpiceMenuContainerItem(last_index, "&Special Keys");
                    menu.Items.Add(specialKeys);
                    specialKeys.Items.Add(new SpiceMenuCommandItem(ID_SYS_MENU_SEND_SHIFT_F11, string.Format("&{0}", fullScreenKey), ""));
                    specialKeys.Items.Add(new SpiceMenuCommandItem(ID_SYS_MENU_SEND_SHIFT_F12, string.Format("&{0}", releaseCursor), ""));
                    specialKeys.Items.Add(new SpiceMenuCommandItem(ID_SYS_MENU_SEND_CTRL_ALT_END, "&Ctrl+Alt+End", ""));
                // Separator
                menu.Items.Add(new SpiceMenuSeparatorItem(last_index));last_index++;
                // Change CD
                var changeCd = new SpiceMenuContainerItem(last_index, "Change CD");last_index++;
                var isoNames = DataProvider.GetIrsImageList(
                    Entity.storage_pool_id, Entity.run_on_vds, false
                );
                // With no ISO images the submenu gets a single "No CDs" entry, so it is never
                // empty.
                isoNames = isoNames.Count() > 0 ? isoNames : new List<string> { "No CDs" };
                // Traced with two ISOs: Change CD takes id 2 and the ISOs take 3 and 4. Eject
                // takes 5 and the next separator 6, then Play takes 7, Suspend 8 and Stop 9.
                foreach (var isoName in isoNames)
                {
                    changeCd.Items.Add(new SpiceMenuCommandItem(last_index, isoName, CommandChangeCD));
                    last_index++;
                }
                changeCd.Items.Add(new SpiceMenuCommandItem(last_index, EjectLabel, CommandChangeCD));
                last_index++;
                menu.Items.Add(changeCd);
                // Separator
                menu.Items.Add(new SpiceMenuSeparatorItem(last_index));last_index++;
                // Play
                menu.Items.Add(new SpiceMenuCommandItem(last_index, CommandPlay, CommandPlay));
                last_index++;
                // Suspend
                menu.Items.Add(new SpiceMenuCommandItem(last_index, CommandSuspend, CommandSuspend));
                last_index++;
                // Stop
                menu.Items.Add(new SpiceMenuCommandItem(last_index, CommandStop, CommandStop));

                // ToString renders the menu tree as it stands at this point, so every item has to
                // be added before this line.
                spice.Menu = menu.ToString();
                spice.GuestID = Entity.vm_guid.ToString();

                // Handlers are attached here, and Spice_Disconnected removes both, so a later
                // Connect can attach them again after a session ends.
                spice.Disconnected += Spice_Disconnected;
                spice.MenuItemSelected += Spice_MenuItemSelected;
                try
                {
                    // IsConnected and action availability change only if Connect returns normally.
                    // An exception is logged and leaves that state as it was.
                    spice.Connect();
                    IsConnected = true;
                    UpdateActionAvailability();
                }
                catch (Exception e)
                {
                    QLogger.Instance.Error("Exception on Spice connect", e);
                }

            }
        }

        private void Spice_MenuItemSelected(object sender, SpiceMenuItemEventArgs e)
        {
            if (Entity != null)
            {
                // Searches the whole tree, submenus included, for the first command item with the
                // reported id. Separators and containers are skipped, and an unmatched id does
                // nothing.
                var selected =
                    menu.Descendants().OfType<SpiceMenuCommandItem>().FirstOrDefault(a => a.Id == e.MenuItemId);
                if (selected != null)
                {
                    switch (selected.CommandName)
                    {
                        case CommandChangeCD :
                                // Eject is sent as an empty ISO name; any other item sends its own
                                // text as the ISO to load.
                                Frontend.RunMultipleActions(VdcActionType.ChangeDisk,
                                                                new List<VdcActionParametersBase>
                                                                {
                                                                    new ChangeDiskCommandParameters(Entity.vm_guid,
                                                                        selected.Text == EjectLabel
                                                                            ? string.Empty
                                                                            : selected.Text)
                                                                });
                            break;
                        case CommandStop :
                                Frontend.RunMultipleActions(VdcActionType.ShutdownVm,
                                                                new List<VdcActionParametersBase>
                                                                {
                                                                    new ShutdownVmParameters(Entity.vm_guid, true)
                                                                });
                            break;
                        case CommandSuspend :
                                Frontend.RunMultipleActions(VdcActionType.HibernateVm,
                                                                new List<VdcActionParametersBase>
                                                                {
                                                                    new HibernateVmParameters(Entity.vm_guid)
                                                                });
                            break;
                        case CommandPlay :
                                // The VM is started using its own stored stateless setting.
                                Frontend.RunMultipleActions(VdcActionType.RunVm,
                                                                new List<VdcActionParametersBase>
                                                                {
                                                                    new RunVmParams(Entity.vm_guid) {RunAsStateless = Entity.is_stateless}
                                                                });
                            break;
                    }
                }
            }
        }

        private void Spice_Disconnected(object sender, ErrorCodeEventArgs e)
        {
            // Both handlers are removed first, so events from this session stop reaching the model
            // before the UI state is reset.
            spice.Disconnected -= Spice_Disconnected;
            spice.MenuItemSelected -= Spice_MenuItemSelected;
            IsConnected = false;
            UpdateActionAvailability();

            // Codes of 100 or less end the session without a message. Higher codes are looked up
            // as "E" plus the code in the RdpErrors resources; for example, code 1234 reads entry
            // E1234.
            if (e.ErrorCode > 100)
            {
                ResourceManager resMngr = new ResourceManager("UI.Common.Resources.RdpErrors.RdpErrors", Assembly.GetExecutingAssembly());
                var confirmWindow = Container.Resolve<ConfirmationModel>();
                // Assigning Window before opening it lets Cancel later find and close this same
                // window.
                Window = confirmWindow;
                confirmWindow.Title = "Console Disconnected";
                confirmWindow.Message =
                    string.Format("Error connecting to Virtual Machine using Spice:\n{0}", resMngr.GetString("E" + e.ErrorCode));
                resMngr.ReleaseAllResources();
                WindowDecorator.SetIsOpen(confirmWindow, true);
                WindowDecorator.SetCommands(confirmWindow,
                    new UICommand(Cancel) { Title = "Close", IsDefault = true, IsCancel = true });
            }
        }

        /// <summary>
        /// Closes and clears the current window; does nothing when none is open.
        /// </summary>
        protected void Cancel()
        {
            if (Window != null)
            {
                WindowDecorator.SetIsOpen(Window, false);
                Window = null;
            }
        }

        #endregion

        protected override void UpdateActionAvailability()
        {
            base.UpdateActionAvailability();

            // Connect is offered only with no open session and a VM whose display type is not
            // none. The VM must also be in one of five statuses: PoweringUp, Up, RebootInProgress,
            // WaitForLaunch or MigratingFrom.
            ConnectCommand.IsExecutionAllowed = !IsConnected
                                                    && Entity != null
                                                    && Entity.display_type != DisplayType.none
                                                    && (
                                                           Entity.status == VMStatus.PoweringUp
                                                           || Entity.status == VMStatus.Up
                                                           || Entity.status == VMStatus.RebootInProgress
                                                           || Entity.status == VMStatus.WaitForLaunch
                                                           || Entity.status == VMStatus.MigratingFrom
                                                       );
        }
    }
}
