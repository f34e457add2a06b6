/*
 * Lists the network interfaces of one host and runs the network actions on them. Setting Entity
 * starts a query by the host's vds_id, and the interfaces become Items. Edit, Bond, Detach and
 * EditManagementNetwork each resolve a dialog model, store it in Window, fill it from the selected
 * interfaces and attach OK/Cancel commands. The OK handlers validate the dialog and build
 * parameters from it, then run a backend action, and close the dialog through Cancel only when the
 * action succeeds. Command availability is recalculated after every entity, selection or relevant
 * property change.
 */
using Unity;
using System;
using System.Collections.Generic;
using System.Linq;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcFrontend;

namespace UI.Common
{
    public class HostInterfaceListModel : SearchableListModel
    {
        public UICommand EditCommand { get; private set; }
        public UICommand EditManagementNetworkCommand { get; private set; }
        public UICommand BondCommand { get; private set; }
        public UICommand DetachCommand { get; private set; }
        public UICommand SaveNetworkConfigCommand { get; private set; }

        /// <summary>
        /// Hides the base Entity with a VDS-typed view; the "as" cast yields null when the base
        /// entity is not a VDS.
        /// </summary>
        new public VDS Entity
        {
            get { return base.Entity as VDS; }
            set { base.Entity = value; }
        }

        /// <summary>
        /// Only one dialog is open at a time. Handlers cast Window to the type their opener stored,
        /// so a handler must run while its own dialog is the current Window.
        /// </summary>
        public Model Window { get; private set; }

        bool detachConfirmationNeeded;
        /// <summary>
        /// PropertyChanged is raised only when the value actually changes. It is set to true while
        /// the management-detach confirmation is shown and set back to false when that confirmation
        /// closes.
        /// </summary>
        public bool DetachConfirmationNeeded
        {
            get { return detachConfirmationNeeded; }
            private set
            {
                if (detachConfirmationNeeded != value)
                {
                    detachConfirmationNeeded = value;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("DetachConfirmationNeeded"));
                }
            }
        }

        /// <summary>
        /// Holds the edit dialog while the management-detach confirmation replaces it in Window, so
        /// CancelConfirmManagementDetach can restore it.
        /// </summary>
        private HostInterfaceModel _editInterfaceModelBeforeConfirm;

        public HostInterfaceListModel(Unity.IUnityContainer container)
            : base(container)
        {
            Title = "Network Interfaces";
            EditCommand = new UICommand(Edit);
            EditManagementNetworkCommand = new UICommand(EditManagementNetwork);
            BondCommand = new UICommand(Bond);
            DetachCommand = new UICommand(Detach);
            SaveNetworkConfigCommand = new UICommand(SaveNetworkConfig);
            // Entity is still null here, so every command starts disabled.
            UpdateActionAvailability();           
        }

        /// <summary>
        /// The queries use Entity.vds_id, so nothing is searched until a host is set.
        /// </summary>
        protected override void Search()
        {
            if (Entity != null)
            {
                base.Search();
            }
        }

        protected override void OnEntityChanged()
        {
            base.OnEntityChanged();
            // A new host reloads the interface list and then recalculates which commands are
            // allowed.
            SearchCommand.Execute();
            UpdateActionAvailability();
        }

        protected override void OnSelectedItemChanged()
        {
            base.OnSelectedItemChanged();
            UpdateActionAvailability();
        }

        protected override void SelectedItemsChanged()
        {
            base.SelectedItemsChanged();
            UpdateActionAvailability();
        }

        protected override void EntityPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.EntityPropertyChanged(sender, e);

            // These are the only host properties UpdateActionAvailability reads besides the host
            // itself.
            if (e.PropertyName == "status" || e.PropertyName == "net_config_dirty")
            {
                UpdateActionAvailability();
            }
        }

        protected override void SyncSearch()
        {
            base.SyncSearch();

            VdcQueryReturnValue result = Frontend.RunQuery(VdcQueryType.GetVdsInterfacesByVdsId,
                new GetVdsByVdsIdParameters(Entity.vds_id));
            // A null or failed result clears the list instead of leaving the previous host's
            // interfaces shown.
            if (result != null && result.Succeeded)
            {
                Items = ((List<IVdcQueryable>)result.ReturnValue).Cast<Interface>().ToList();
            }
            else
            {
                Items = new List<Interface>();
            }
        }

        protected override void AsyncSearch()
        {
            base.AsyncSearch();

            System.Collections.ObjectModel.ObservableCollection<IVdcQueryable> asyncResult;
            // The collection returned through the out parameter becomes Items, and AsyncSearchId
            // keeps the id of the registration.
            AsyncSearchId = Frontend.RegisterQuery(VdcQueryType.GetVdsInterfacesByVdsId, new GetVdsByVdsIdParameters(Entity.vds_id), out asyncResult);
            Items = asyncResult;
        }

        void Edit()
        {
            Interface nic = (Interface)SelectedItem;
            IEnumerable<Interface> items = Items.Cast<Interface>();

            var networks = DataProvider.GetNetworkList(Entity.vds_group_id);
            // An untagged NIC is offered its own network plus every cluster network not attached
            // to any interface on this host. A VLAN NIC is offered only its current network. For
            // example, with eth0 on "mgmt" and eth1 unattached, editing eth1 lists every cluster
            // network except "mgmt".
            if (!nic.vlan_id.HasValue)
            {
                networks = networks.Where(a => a.name == nic.network_name || !items.Any(b => b.network_name == a.name)).ToList();
            }
            else
            {
                networks = networks.Where(a => a.name == nic.network_name).ToList();
            }
            if (!String.IsNullOrEmpty(nic.network_name))
            {
                // A "None" entry with Guid.Empty is added at the top only when the NIC already has
                // a network. OnSave treats that id as a request to detach.
                networks.Insert(0, new network { id = Guid.Empty, name = "None" });
            }

            var window = Container.Resolve<HostInterfaceModel>();
            Window = window;

            #region Prepare source
            window.Entity = nic.name;
            window.Title = "Edit Network Interface";
            window.NoneBootProtocolAvailable = !nic.IsManagement;
            // A management NIC cannot use the None boot protocol, so None is shown as Dhcp for it.
            // Any other NIC keeps its own protocol.
            window.BootProtocol = !window.NoneBootProtocolAvailable && nic.BootProtocol == NetworkBootProtocol.None
                ? NetworkBootProtocol.Dhcp : nic.BootProtocol;
            window.Address.Value = nic.addr;
            window.Subnet.Value = nic.subnet;
            window.Gateway.Value = nic.gateway;
            window.Network.Options = networks;
            window.Name = nic.name;
            // An attached NIC preselects its network by name. An unattached NIC preselects the
            // first option, or null when there are none.
            var curNetwork = !String.IsNullOrEmpty(nic.network_name)
                ? networks.FirstOrDefault(n => n.name == nic.network_name)
                : networks.Count > 0 ? networks.First() : null;
            window.Network.Value = curNetwork;
            // The connectivity check is offered only when the NIC already carries a network.
            window.CheckConnectivity.IsAvailable = window.CheckConnectivity.IsChangeAllowed = !String.IsNullOrEmpty(nic.network_name);
            window.CheckConnectivity.Value = nic.IsManagement;
            #endregion

            WindowDecorator.SetIsOpen(window, true);

            #region Window commands
            List<UICommand> commands = new List<UICommand>();

            // The list can only be empty when the NIC has no network, because otherwise "None" was
            // added. In that case the dialog offers just a Close button.
            if (networks.Count() == 0)
            {
                MessageDecorator.SetMessage(window, "There are no networks available. Please add additional networks.");
                MessageDecorator.SetHasMessage(window, true);
                commands.Add(new UICommand(Cancel) { Title = "Close", IsDefault = true, IsCancel = true });
            }
            else
            {
                commands.Add(new UICommand(OnSave) { Title = "OK", IsDefault = true });
                commands.Add(new UICommand(Cancel) { Title = "Cancel", IsCancel = true });
            }

            WindowDecorator.SetCommands(window, commands);
            #endregion
        }

        void EditManagementNetwork()
        {
            Interface nic = (Interface)SelectedItem;
            IEnumerable<network> networks = DataProvider.GetNetworkList(Entity.vds_group_id);
            // This is null when the NIC's network name is not among the cluster networks.
            network curNetwork = networks.FirstOrDefault(a => a.name == nic.network_name);

            var window = Container.Resolve<HostManagementNetworkModel>();
            Window = window;

            #region Prepare source
            window.Entity = curNetwork;
            window.Title = "Edit Management Network";
            window.NoneBootProtocolAvailable = !nic.IsManagement;
            window.BootProtocol = !window.NoneBootProtocolAvailable && nic.BootProtocol == NetworkBootProtocol.None
                ? NetworkBootProtocol.Dhcp : nic.BootProtocol;
            window.Address.Value = nic.addr;
            window.Subnet.Value = nic.subnet;
            window.Gateway.Value = nic.gateway;
            string defaultInterfaceName;
            // DataProvider returns the candidate interfaces and, through the out parameter, the
            // name to preselect. Value stays null if no candidate has that name.
            IEnumerable<Interface> interfaces = DataProvider.GetInterfaceOptionsForEditNetwork(nic, curNetwork, Entity.vds_id, out defaultInterfaceName);
            window.Interface.Options = interfaces;
            window.Interface.Value = interfaces.FirstOrDefault(a => a.name == defaultInterfaceName);
            window.CheckConnectivity.IsAvailable = window.CheckConnectivity.IsChangeAllowed = true;
            window.CheckConnectivity.Value = nic.IsManagement;
            #endregion

            WindowDecorator.SetIsOpen(window, true);

            #region Window commands
            IEnumerable<UICommand> commands = new List<UICommand>
            {
                new UICommand(OnEditManagementNetwork) { Title = "OK", IsDefault = true },
                new UICommand(Cancel) { Title = "Cancel", IsCancel = true },
            };
            WindowDecorator.SetCommands(window, commands);
            #endregion
        }

        void OnEditManagementNetwork()
        {
            HostManagementNetworkModel window = (HostManagementNetworkModel)Window;

            // When validation fails the dialog stays open so the user can correct it.
            if (!window.Validate())
                return;

            Interface iface = (Interface)window.Interface.ValueAs<Interface>();
            network curNetwork = window.Entity;

            VdcActionType action = VdcActionType.UpdateNetworkToVdsInterface;
            UpdateNetworkToVdsParameters param = new UpdateNetworkToVdsParameters(Entity.vds_id,
                curNetwork, new List<Interface> { iface });
            // The network itself is unchanged, so its old and new names are the same. Only its
            // interface, boot protocol and addresses change.
            param.OldNetworkName = curNetwork.name;
            param.CheckConnectivity = (bool)window.CheckConnectivity.Value;
            param.BootProtocol = window.BootProtocol;
            // Address, subnet and gateway are sent only for a static address.
            if (window.IsStaticAddress)
            {
                param.Address = (string)window.Address.Value;
                param.Subnet = (string)window.Subnet.Value;
                param.Gateway = (string)window.Gateway.Value;
            }

            VdcReturnValueBase retVal = Frontend.RunAction(action, param);
            // On failure the dialog stays open.
            if (retVal != null && retVal.Succeeded)
            {
                Cancel();
            }
        }

        void Bond()
        {
            VDS host = Entity;
            IEnumerable<Interface> interfaces = Items == null ? new List<Interface>() : Items.Cast<Interface>();
            IEnumerable<Interface> selItems = SelectedItems == null ? new List<Interface>() : SelectedItems.Cast<Interface>();

            // Offers networks that are unused on this host or already attached to one of the
            // selected interfaces. This is a lazy query, so it is evaluated again each time it is
            // enumerated.
            IEnumerable<network> networks = DataProvider.GetNetworkList(host.vds_group_id)
                .Where(a => !interfaces.Any(b => b.network_name == a.name) || selItems.Any(b => b.network_name == a.name));

            // BondCommand allows at most one selected interface with a network. If there is one,
            // its network, boot protocol and addresses become the defaults.
            Interface interfaceWithNetwork = selItems.FirstOrDefault(a => !String.IsNullOrEmpty(a.network_name));

            var window = Container.Resolve<HostBondInterfaceModel>();
            Window = window;

            #region Prepare source
            window.Title = "Bond Network Interfaces";
            window.Network.Options = networks;
            window.Network.Value = interfaceWithNetwork != null ? networks.FirstOrDefault(a => a.name == interfaceWithNetwork.network_name) : networks.FirstOrDefault();
            Interface curBond = selItems.FirstOrDefault(a => a.is_bond != null && a.is_bond.Value);
            // A selected interface that is already a bond is reused and locked. Otherwise the
            // host's free bond names are offered, sorted by name, and the first is preselected.
            if (curBond != null)
            {
                window.Bond.Options = new List<Interface> { curBond };
                window.Bond.Value = curBond;
                window.Bond.IsChangeAllowed = false;
            }
            else
            {
                List<Interface> freeBonds = DataProvider.GetFreeBondList(host.vds_id);
                window.Bond.Options = freeBonds;
                ((List<Interface>)window.Bond.Options).Sort(a => a.name);
                window.Bond.Value = freeBonds.FirstOrDefault();
            }
            window.CheckConnectivity.IsChangeAllowed = window.CheckConnectivity.IsAvailable = interfaceWithNetwork != null;
            window.CheckConnectivity.Value = interfaceWithNetwork != null
                && interfaceWithNetwork.IsManagement;
            // None is allowed unless the interface carrying the network is the management one.
            // With no networked interface, Dhcp is the default.
            window.NoneBootProtocolAvailable = interfaceWithNetwork == null || !interfaceWithNetwork.IsManagement;
            if (interfaceWithNetwork != null)
            {
                window.BootProtocol = !window.NoneBootProtocolAvailable && interfaceWithNetwork.BootProtocol == NetworkBootProtocol.None
                    ? NetworkBootProtocol.Dhcp : interfaceWithNetwork.BootProtocol;
                window.Address.Value = interfaceWithNetwork.addr;
                window.Subnet.Value = interfaceWithNetwork.subnet;
                window.Gateway.Value = interfaceWithNetwork.gateway;
            }
            else
            {
                window.BootProtocol = NetworkBootProtocol.Dhcp;
            }
            #endregion

            WindowDecorator.SetIsOpen(window, true);

            #region Window commands
            List<UICommand> commands = new List<UICommand>();

            // With no network to offer, only Close is shown.
            if (networks.Count() == 0)
            {
                MessageDecorator.SetMessage(window, "There are no networks available. Please add additional networks.");
                MessageDecorator.SetHasMessage(window, true);
                commands.Add(new UICommand(Cancel) { Title = "Close", IsDefault = true, IsCancel = true });
            }
            else
            {
                commands.Add(new UICommand(OnBond) { Title = "OK", IsDefault = true });
                commands.Add(new UICommand(Cancel) { Title = "Cancel", IsCancel = true });
            }

            WindowDecorator.SetCommands(window, commands);
            #endregion
        }

        void OnBond()
        {           
            HostBondInterfaceModel window = (HostBondInterfaceModel)Window;

            if (!window.Validate())
                return;

            VDS host = Entity;
            IEnumerable<Interface> interfaces = SelectedItems.Cast<Interface>();
            network curNetwork = window.Network.ValueAs<network>();

            // If a selected interface already carries a network, that network is moved onto the
            // bond with UpdateNetworkToVdsInterface, which passes every selected interface. If
            // none does, AddBond creates the bond from the selected interface names.
            var interfaceWithNetwork = interfaces.FirstOrDefault(a => !String.IsNullOrEmpty(a.network_name));
            VdcReturnValueBase retVal;
            if (interfaceWithNetwork != null)
            {
                UpdateNetworkToVdsParameters param = new UpdateNetworkToVdsParameters(host.vds_id, curNetwork, interfaces.ToList());
                param.CheckConnectivity = (bool)window.CheckConnectivity.Value;
                param.OldNetworkName = interfaceWithNetwork.network_name;
                param.BondingOptions = (String)window.BondingOptions.ValueAs<string>();
                param.BootProtocol = window.BootProtocol;
                param.BondName = ((Interface)window.Bond.ValueAs<Interface>()).name;
                if (window.IsStaticAddress)
                {
                    param.Address = (string)window.Address.ValueAs<string>();
                    param.Subnet = (string)window.Subnet.ValueAs<string>();
                    param.Gateway = (string)window.Gateway.ValueAs<string>();
                }
                retVal = Frontend.RunAction(VdcActionType.UpdateNetworkToVdsInterface, param);
            }
            else
            {
                AddBondParameters param = new AddBondParameters(host.vds_id,
                    ((Interface)window.Bond.ValueAs<Interface>()).name, curNetwork, interfaces.Select(a => a.name).ToArray());
                param.BondingOptions = (String)window.BondingOptions.ValueAs<string>();
                param.BootProtocol = window.BootProtocol;
                if (window.IsStaticAddress)
                {
                    param.Address = (string)window.Address.ValueAs<string>();
                    param.Subnet = (string)window.Subnet.ValueAs<string>();
                    param.Gateway = (string)window.Gateway.ValueAs<string>();
                }
                retVal = Frontend.RunAction(VdcActionType.AddBond, param);
            }
            if (retVal != null && retVal.Succeeded)
            {
                Cancel();
            }
        }

        /// <summary>
        /// Asks for confirmation and lists the selected interface names. DetachCommand allows
        /// exactly one selection.
        /// </summary>
        void Detach()
        {
            var window = Container.Resolve<ConfirmationModel>();
            Window = window;

            window.Title = "Detach Network Interfaces";
            window.Message = "Are you sure you want to Detach the following Network Interface?";
            window.Items = SelectedItems.Cast<Interface>().Select(a => a.name);

            WindowDecorator.SetIsOpen(window, true);

            IEnumerable<UICommand> commands = new List<UICommand>
            {
                new UICommand(OnDetach) { Title = "OK", IsDefault = true },
                new UICommand(Cancel) { Title = "Cancel", IsCancel = true },
            };
            WindowDecorator.SetCommands(window, commands);
        }

        void OnDetach()
        {
            // The action's result is ignored, and the dialog closes whether or not the detach
            // succeeds.
            Interface nic = (Interface)SelectedItem;
            DetachNetwork(nic);
            Cancel();
        }

        private VdcReturnValueBase DetachNetwork(Interface nic)
        {
            var networks = DataProvider.GetNetworkList(Entity.vds_group_id);
            // When the NIC's network is not in the cluster list, a network object carrying only
            // the name is sent.
            network removeNetwork = networks.FirstOrDefault(n => n.name == nic.network_name) ??
                                    new network { name = nic.network_name };
            VdcReturnValueBase retVal = Frontend.RunAction(VdcActionType.DetachNetworkFromVdsInterface, new AttachNetworkToVdsParameters(Entity.vds_id, removeNetwork, nic));
            return retVal;
        }

        void OnSave()
        {
            HostInterfaceModel window = (HostInterfaceModel)Window;

            if (!window.Validate())
                return;

            // Window.Entity holds the NIC name set by Edit. The NIC is looked up again in the
            // current Items, and the dialog closes if it is no longer there.
            string nicName = (string)window.Entity;
            Interface nic = Items.Cast<Interface>().FirstOrDefault(a => a.name == nicName);

            if (nic == null)
            {
                Cancel();
                return;
            }

            network network = window.Network.ValueAs<network>();
            VdcReturnValueBase retVal = null;
            // Guid.Empty marks the "None" choice added in Edit.
            if (network.id == Guid.Empty) //dettach network
            {
                // A management NIC is not detached yet. The edit dialog is kept aside, a
                // confirmation becomes Window, and the method returns without running any action.
                if (nic.IsManagement) // for management network - warning
                {
                    _editInterfaceModelBeforeConfirm = window;
                    var winconf = Container.Resolve<ConfirmationModel>();
                    Window = winconf;
                    winconf.Title = "Edit Management Network Interface";
                    winconf.Message = String.Format("You are about to disconnect the Management Interface ({0}).\r\nAs a result, the Host might become unreachable.\r\n\r\nAre you sure you want to disconnect the Management Interface?", nic.name);

                    WindowDecorator.SetIsOpen(winconf, true);
                    IEnumerable<UICommand> commands = new List<UICommand>
                    {
                        new UICommand(OnConfirmManagementDetach) { Title = "OK", IsDefault = true },
                        new UICommand(CancelConfirmManagementDetach) { Title = "Cancel", IsCancel = true },
                    };
                    WindowDecorator.SetCommands(winconf, commands);
                    DetachConfirmationNeeded = true;
                    return;
                }
                else
                {
                    retVal = DetachNetwork(nic);
                }
            }
            else
            {
                AttachNetworkToVdsParameters param;
                VdcActionType action;
                // A NIC without a network gets an attach. A NIC that has one gets an update
                // carrying the old name and the connectivity flag.
                if (string.IsNullOrEmpty(nic.network_name))
                {
                    param = new AttachNetworkToVdsParameters(Entity.vds_id, network, nic);
                    action = VdcActionType.AttachNetworkToVdsInterface;
                }
                else
                {
                    param = new UpdateNetworkToVdsParameters(Entity.vds_id, network, new List<Interface> { nic });
                    param.OldNetworkName = nic.network_name;
                    param.CheckConnectivity = (bool)window.CheckConnectivity.Value;
                    action = VdcActionType.UpdateNetworkToVdsInterface;
                }
                param.BootProtocol = window.BootProtocol;
                if (window.IsStaticAddress)
                {
                    param.Address = (string)window.Address.Value;
                    param.Subnet = (string)window.Subnet.Value;
                    param.Gateway = (string)window.Gateway.Value;
                }
                retVal = Frontend.RunAction(action, param);
            }
            if (retVal != null && retVal.Succeeded)
            {
                Cancel();
            }
        }

        private void SaveNetworkConfig()
        {
            // Commits the host's pending network changes as a single-item batch.
            Frontend.RunMultipleActions(VdcActionType.CommitNetworkChanges,
                new List<VdcActionParametersBase> { new VdsActionParameters(Entity.vds_id) });
        }

        private void OnConfirmManagementDetach()
        {
            // This must run first: it closes the confirmation and puts the edit dialog back into
            // Window, so the cast below finds a HostInterfaceModel. The final Cancel then closes
            // the edit dialog.
            CancelConfirmManagementDetach();
            HostInterfaceModel window = (HostInterfaceModel)Window;
            string nicName = (string)window.Entity;
            Interface nic = Items.Cast<Interface>().FirstOrDefault(a => a.name == nicName);
            DetachNetwork(nic);
            Cancel();
        }

        private void CancelConfirmManagementDetach()
        {
            // Cancel closes the confirmation and sets Window to null; the saved edit dialog is
            // then restored into it.
            Cancel();
            Window = _editInterfaceModelBeforeConfirm;
            DetachConfirmationNeeded = false;
        }

        /// <summary>
        /// Does nothing when no dialog is open.
        /// </summary>
        void Cancel()
        {
            if (Window != null)
            {
                WindowDecorator.SetIsOpen(Window, false);
                Window = null;
            }
        }

        /// <summary>
        /// While the host is in ActionTimeout, every command except SaveNetworkConfig is disabled.
        /// Edit needs one selected interface that is not part of a bond. Bond needs at least two
        /// interfaces, at most one with a network, and none of them bonded or VLAN; for example,
        /// eth1 and eth2 unattached plus eth0 on "mgmt" is allowed, but eth0 and eth1 both attached
        /// is not. Detach needs one attached, non-management interface. SaveNetworkConfig needs
        /// net_config_dirty to be true.
        /// </summary>
        void UpdateActionAvailability()
        {
            Interface iface = SelectedItem as Interface;
            var selItems = SelectedItems != null ? SelectedItems.Cast<Interface>().ToList() : new List<Interface>();

            EditCommand.IsExecutionAllowed = Entity != null && Entity.status != VDSStatus.ActionTimeout
                                             && iface != null && selItems.Count == 1
                                             && String.IsNullOrEmpty(iface.bond_name);
            BondCommand.IsExecutionAllowed = Entity != null && Entity.status != VDSStatus.ActionTimeout &&
                                             selItems.Count >= 2 &&
                                             selItems.Where(a => !String.IsNullOrEmpty(a.network_name)).Count() <= 1 &&
                                             selItems.All(a => String.IsNullOrEmpty(a.bond_name)) &&
                                             selItems.All(a => a.vlan_id == null);
            DetachCommand.IsExecutionAllowed = Entity != null && Entity.status != VDSStatus.ActionTimeout 
                                               && selItems.Count == 1 && iface != null
                                               && !String.IsNullOrEmpty(iface.network_name)
                                               && !iface.IsManagement;
            SaveNetworkConfigCommand.IsExecutionAllowed = Entity != null && Entity.net_config_dirty != null
                                                          && Entity.net_config_dirty.Value;
            EditManagementNetworkCommand.IsExecutionAllowed = Entity != null && Entity.status != VDSStatus.ActionTimeout
                                                              && selItems.Count == 1 && iface != null && iface.IsManagement;
        }
    }
}
