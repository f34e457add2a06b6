/*
 * Lists the logical networks of the storage_pool held in Entity and drives the dialogs that
 * create, edit or remove them. Setting Entity executes SearchCommand, and Search passes to the
 * base search only when a data center is set; the sync and async variants both ask GetAllNetworks
 * for that pool's id and put the result in Items. New and Edit open a NetworkModel dialog and
 * share OnSave, while Remove opens a confirmation whose OK runs OnRemove. The open dialog is kept
 * in Window, and Cancel closes it and clears that field. Each selection change recomputes which
 * commands are enabled.
 */
using System.Collections.Generic;
using Unity;
using VdcCommon;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcDAL;
using System.Linq;

namespace UI.Common
{
    /// <summary>
    /// Logical networks of the data center held in Entity, with new, edit and remove dialogs.
    /// </summary>
    public class DataCenterNetworkListModel : SearchableListModel
    {
        public UICommand NewCommand { get; private set; }
        public UICommand EditCommand { get; private set; }
        public UICommand RemoveCommand { get; private set; }

        /// <summary>
        /// Hides the base Entity with a typed view, so a base value that is not a storage_pool
        /// reads as null and Search then treats it like no data center.
        /// </summary>
        public new storage_pool Entity
        {
            get { return base.Entity as storage_pool; }
            set { base.Entity = value; }
        }
        /// <summary>
        /// Holds the single dialog currently open; each dialog command replaces it, and OnSave and
        /// OnRemove cast it back to the type their dialog created.
        /// </summary>
        public Model Window { get; private set; }

        public DataCenterNetworkListModel(IUnityContainer container)
            : base(container)
        {
            Title = "Logical Networks";
            NewCommand = new UICommand(New);
            EditCommand = new UICommand(Edit);
            RemoveCommand = new UICommand(Remove);
            // Sets Edit and Remove from the starting selection, so with SelectedItems null both
            // begin disabled.
            UpdateActionAvailability();
        }

        protected override void OnEntityChanged()
        {
            base.OnEntityChanged();
            // The list is reloaded on every data-center change, and Search skips the run when no
            // data center is set.
            SearchCommand.Execute();
        }

        protected override void Search()
        {
            if (Entity != null)
            {
                base.Search();
            }
        }

        protected override void SyncSearch()
        {
            base.SyncSearch();

            // Entity is dereferenced here without a check; the only guard against a missing data
            // center is the one in Search.
            VdcQueryReturnValue ret =
                VdcFrontend.Frontend.RunQuery(
                    VdcQueryType.GetAllNetworks,
                    new GetAllNetworkQueryParamenters(Entity.id));

            // The return value is cast to a list of IVdcQueryable and each element to network, so
            // an element of any other type would throw inside Cast.
            if (ret != null && ret.Succeeded)
            {
                // A failed query gives an empty list instead of null, so bindings still have a
                // collection.
                Items = ((IList<IVdcQueryable>)ret.ReturnValue).Cast<network>().ToList();
            }
            else
            {
                Items = new List<network>();
            }
        }

        protected override void AsyncSearch()
        {
            base.AsyncSearch();

            // Left unassigned here, because the out argument of RegisterQuery gives it its value.
            System.Collections.ObjectModel.ObservableCollection<IVdcQueryable> observableCollection;

            // The registered query fills observableCollection later, and Items is bound to it
            // straight away.
            AsyncSearchId = VdcFrontend.Frontend.RegisterQuery(
                   VdcQueryType.GetAllNetworks,
                   new GetAllNetworkQueryParamenters(Entity.id), out observableCollection);

            Items = observableCollection;
        }

        void Remove()
        {
            ConfirmationModel window = Container.Resolve<ConfirmationModel>();
            Window = window;

            window.Title = "Remove Logical Network(s)";
            window.Message = "Logical Network(s)";
            // The confirmation lists the names of all selected networks.
            window.Items = SelectedItems.Cast<network>().Select(a => a.name);
            WindowDecorator.SetIsOpen(window, true);

            IEnumerable<UICommand> commands = new List<UICommand>
                                                     {
                                                         new UICommand(OnRemove) { Title = "OK", IsDefault = true },
                                                         new UICommand(Cancel) { Title = "Cancel", IsCancel = true },
                                                     };
            WindowDecorator.SetCommands(window, commands);
        }

        void OnRemove()
        {
            // One remove action is sent per selected network. The dialog closes without checking
            // the results.
            VdcFrontend.Frontend.RunMultipleActions(
                VdcActionType.RemoveNetwork,
                SelectedItems.Cast<network>().Select(a => new AddNetworkStoragePoolParameters(Entity.id, a)).ToList<VdcActionParametersBase>());
            Cancel();
        }

        void Edit()
        {
            // Edit is enabled only with exactly one selection and a non-null SelectedItem, so this
            // cast reads that one network; another type there would throw.
            var network = (VdcDAL.network)SelectedItem;
            NetworkModel window = Container.Resolve<NetworkModel>();
            Window = window;

            window.Title = "Edit Logical Network";
            // Each field's Value is filled from the network, so the dialog opens showing its
            // current settings.
            window.Name.Value = network.name;
            window.Address.Value = network.addr;
            window.Subnet.Value = network.subnet;
            window.Gateway.Value = network.gateway;
            window.Description.Value = network.description;
            window.IsStpEnabled = network.stp;
            // HasVLanTag follows whether vlan_id has a value: null gives false, while 100 gives
            // true with VLanTag showing 100.
            window.HasVLanTag = network.vlan_id.HasValue;
            // With no VLAN the field shows 0, and HasVLanTag false keeps that 0 from being saved.
            window.VLanTag.Value = network.vlan_id ?? 0;
            WindowDecorator.SetIsOpen(window, true);

            IEnumerable<UICommand> commands = new List<UICommand>
                                                     {
                                                         new UICommand(OnSave) { Title = "OK", IsDefault = true },
                                                         new UICommand(Cancel) { Title = "Cancel", IsCancel = true },
                                                     };
            WindowDecorator.SetCommands(window, commands);
        }

        void New()
        {
            NetworkModel window = Container.Resolve<NetworkModel>();
            Window = window;

            window.Title = "New Logical Network";
            // IsNew is what OnSave reads to choose a fresh network and AddNetwork over a clone and
            // UpdateNetwork.
            window.IsNew = true;
            WindowDecorator.SetIsOpen(window, true);

            IEnumerable<UICommand> commands = new List<UICommand>
                                                     {
                                                         new UICommand(OnSave) { Title = "OK", IsDefault = true },
                                                         new UICommand(Cancel) { Title = "Cancel", IsCancel = true },
                                                     };
            WindowDecorator.SetCommands(window, commands);
        }

        void OnSave()
        {
            NetworkModel window = (NetworkModel)Window;
            // For an edit the Clone of the selected network is filled in instead of the selected
            // object; SelectedItem is read again at save time, so it must still be the network
            // Edit opened.
            network newNetwork =
                window.IsNew ? new network() : (network)((network)SelectedItem).Clone();

            // A failed validation keeps the dialog open with nothing sent.
            if (!window.Validate())
            {
                return;
            }

            // The dialog's values overwrite those of the new or cloned network, and
            // storage_pool_id is always set to the current data center.
            newNetwork.storage_pool_id = Entity.id;
            newNetwork.name = window.Name.ValueAs<string>();
            newNetwork.addr = window.Address.ValueAs<string>();
            newNetwork.subnet = window.Subnet.ValueAs<string>();
            newNetwork.gateway = window.Gateway.ValueAs<string>();
            newNetwork.stp = window.IsStpEnabled;
            newNetwork.description = window.Description.ValueAs<string>();
            // The VLAN id is stored only when the tag box is checked, and null otherwise.
            newNetwork.vlan_id = window.HasVLanTag ? window.VLanTag.ValueAsNullableInt32() : null;

            VdcReturnValueBase ret;
            // Both branches send the same parameter type with the pool id and the network; only
            // the action type differs.
            if (window.IsNew)
            {
                ret = VdcFrontend.Frontend.RunAction(VdcActionType.AddNetwork, new AddNetworkStoragePoolParameters(Entity.id, newNetwork));
            }
            else
            {
                ret = VdcFrontend.Frontend.RunAction(VdcActionType.UpdateNetwork, new AddNetworkStoragePoolParameters(Entity.id, newNetwork));
            }

            // On failure the dialog stays open so the user can correct the input.
            if (ret != null && ret.Succeeded)
            {
                Cancel();
            }
        }

        /// <summary>
        /// Shared by every dialog's Cancel button and by the success paths of OnSave and OnRemove;
        /// a second call does nothing because Window is then null.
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
        /// Both kinds of selection change recompute availability, so Edit and Remove follow the
        /// current selection.
        /// </summary>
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

        void UpdateActionAvailability()
        {
            // Edit needs exactly one selected network, while Remove accepts one or more.
            EditCommand.IsExecutionAllowed = SelectedItems != null && SelectedItems.Count == 1 && SelectedItem != null;
            RemoveCommand.IsExecutionAllowed = SelectedItems != null && SelectedItems.Count > 0;
        }

       
    }
}
