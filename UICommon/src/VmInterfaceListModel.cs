/*
 * Lists a VM's network interfaces and lets the user add, edit and remove them through dialogs. The
 * list is loaded by a query keyed on the VM's vm_guid, either synchronously or through a
 * registered query. New, Edit and Remove each resolve a dialog model, store it in Window and give
 * it an OK command and a Cancel command. OK runs OnSave or OnRemove, and both of those end by
 * calling Cancel, which closes the dialog and clears Window. UpdateActionAvailability enables the
 * three commands based on the VM's status and the current selection; it runs again when the entity
 * changes, when the selection changes and when the VM's status changes.
 */
using Unity;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcFrontend;

namespace UI.Common {
    public class VmInterfaceListModel : SearchableListModel {
        public UICommand NewCommand { get; private set; }
        public UICommand EditCommand { get; private set; }
        public UICommand RemoveCommand { get; private set; }

        public new VM Entity {
            get { return base.Entity as VM; }
            set { base.Entity = value; }
        }

        /// <summary>
        /// Only one dialog is tracked at a time, and OnSave casts this to VmInterfaceModel, so it
        /// must run while the interface dialog is the one open.
        /// </summary>
        public Model Window { get; private set; }

        public VmInterfaceListModel(Unity.IUnityContainer container)
            : base(container)
        {
            Title = "Network Interfaces";
            NewCommand = new UICommand(New);
            EditCommand = new UICommand(Edit);
            RemoveCommand = new UICommand(Remove);
            // Entity is still null at this point, so the call returns early and leaves the
            // commands in their default state.
            UpdateActionAvailability();
        }

        protected override void OnEntityChanged()
        {
            base.OnEntityChanged();
            SearchCommand.Execute();
            UpdateActionAvailability();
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
            if (Entity != null)
            {
                base.SyncSearch();
                // A null or failed result leaves the list empty rather than keeping the previous
                // VM's items.
                var result = Frontend.RunQuery(VdcQueryType.GetVmInterfacesByVmId, new GetVmByVmIdParameters(Entity.vm_guid));
                if (result != null && result.Succeeded)
                {
                    Items = (List<Interface>)result.ReturnValue;
                }
                else
                {
                    Items = new List<Interface>();
                }
            }
        }

        protected override void AsyncSearch()
        {
            if (Entity != null)
            {
                base.AsyncSearch();
                ObservableCollection<IVdcQueryable> items;
                // AsyncSearchId keeps the registration id, and Items is bound to the collection
                // returned through the out parameter.
                AsyncSearchId = Frontend.RegisterQuery(VdcQueryType.GetVmInterfacesByVmId, new GetVmByVmIdParameters(Entity.vm_guid), out items);
                Items = items;
            }
        }

        private void New()
        {
            if (Entity != null)
            {
                // Only Operational networks for Entity.vds_group_id are offered.
                List<network> networks = DataProvider.GetNetworkList(Entity.vds_group_id).Where(a => a.Status == NetworkStatus.Operational).ToList();
                IEnumerable<Interface> nics = Items.Cast<Interface>();
                // A count of zero means this NIC will be the VM's first, which is passed to
                // GetDefaultNicType.
                int count = nics.Count();
                string name = DataProvider.GetNewNicName(nics);

                var model = Container.Resolve<VmInterfaceModel>();
                Window = model;
                model.Title = "New Network Interface";
                model.IsNew = true;
                model.Network.Options = networks;
                model.Network.Value = networks.Count > 0 ? networks.First() : null;
                model.NicType.Options = DataProvider.GetNicTypeList(Entity.vm_os);
                model.NicType.Value = DataProvider.GetDefaultNicType(Entity.vm_os, count == 0);
                model.Name.Value = name;
                // The MAC field is locked, so OnSave sends string.Empty as the new NIC's address.
                model.MAC.IsChangeAllowed = false;
                WindowDecorator.SetIsOpen(model, true);
                WindowDecorator.SetCommands(
                   model,
                   new UICommand(OnSave) { Title = "OK", IsDefault = true },
                   new UICommand(Cancel) { Title = "Cancel", IsCancel = true }
                );
            }
        }

        private void Edit()
        {
            if (Entity != null)
            {
                // The Edit command is enabled only when exactly one item is selected.
                var nic = (Interface)SelectedItem;
                var count = Items.Cast<Interface>().Count();
                List<network> networks = DataProvider.GetNetworkList(Entity.vds_group_id).Where(a => a.Status == NetworkStatus.Operational).ToList();
                var model = Container.Resolve<VmInterfaceModel>();
                Window = model;
                model.Title = "Edit Network Interface";
                model.Network.Options = networks;
                // The network is matched by name, so if the NIC's network is no longer Operational
                // the field starts out empty.
                model.Network.Value = networks.FirstOrDefault(a => a.name == nic.network_name);
                Dictionary<object, string> nicTypes = DataProvider.GetNicTypeList(Entity.vm_os);
                model.NicType.Options = nicTypes;
                int? nicTypeInt = nic.type;
                // Falls back to the OS default when the stored type is missing or not offered for
                // this OS. Here count == 1 means the edited NIC is the only one, which matches
                // New's count == 0 test.
                if (nicTypeInt == null || !nicTypes.ContainsKey((VmInterfaceType)nicTypeInt))
                {
                    nicTypeInt = (int)DataProvider.GetDefaultNicType(Entity.vm_os, count == 1);
                }
                model.NicType.Value = (VmInterfaceType)nicTypeInt;
                model.Name.Value = nic.name;
                model.MAC.IsChangeAllowed = false;
                model.MAC.Value = nic.mac_addr;
                WindowDecorator.SetIsOpen(model, true);
                WindowDecorator.SetCommands(
                   model,
                   new UICommand(OnSave) { Title = "OK", IsDefault = true },
                   new UICommand(Cancel) { Title = "Cancel", IsCancel = true }
                );
            }
        }

        private void OnSave()
        {
            if (Entity != null)
            {
                var model = (VmInterfaceModel)Window;
                // For an edit, a clone of the selected interface is changed instead of the listed
                // item.
                var nic = model.IsNew ? new Interface() : CloneInterface((Interface)SelectedItem);

                if (!model.Validate())
                {
                    // The method returns without calling Cancel, so the dialog stays open for the
                    // user to correct the input.
                    return;
                }

                nic.name = model.Name.ValueAs<string>();
                nic.network_name = model.Network.ValueAs<network>().name;
                nic.type = System.Convert.ToInt32((VmInterfaceType)model.NicType.Value);
                // If MAC changes are allowed, the value is lowercased (for example 00:1A:4A
                // becomes 00:1a:4a). Both dialogs in this class lock the field, so a new NIC gets
                // string.Empty and an edited NIC keeps its current address.
                nic.mac_addr = model.MAC.IsChangeAllowed ? (model.MAC.Value == null ? null : ((string)model.MAC.Value).ToLower()) : (model.IsNew ? string.Empty : nic.mac_addr);

                if (model.IsNew)
                {
                    // Both branches send one AddVmInterfaceParameters item and differ only in the
                    // action type.
                    Frontend.RunMultipleActions(VdcActionType.AddVmInterface, new List<VdcActionParametersBase> { new AddVmInterfaceParameters(Entity.vm_guid, nic) });
                }
                else
                {
                    Frontend.RunMultipleActions(VdcActionType.UpdateVmInterface, new List<VdcActionParametersBase> { new AddVmInterfaceParameters(Entity.vm_guid, nic) });
                }
            }

            // The dialog is closed even when no VM is set.
            Cancel();
        }

        private Interface CloneInterface(Interface source)
        {
            Interface target = (Interface)source.Clone();
            // InterfaceDynamic is cloned and assigned to the copy as a separate step.
            target.InterfaceDynamic = (interface_dynamic)source.InterfaceDynamic.Clone();
            return target;
        }

        private void Remove()
        {
            var model = Container.Resolve<ConfirmationModel>();
            Window = model;
            model.Title = "Remove Network Interface(s)";
            model.Message = "Network Interface(s)";
            // Only the names are shown; OnRemove reads SelectedItems again when the user confirms.
            model.Items = SelectedItems.Cast<Interface>().Select(a => a.name);

            WindowDecorator.SetIsOpen(model, true);
            WindowDecorator.SetCommands(
               model,
               new UICommand(OnRemove) { Title = "OK", IsDefault = true },
               new UICommand(Cancel) { Title = "Cancel", IsCancel = true }
            );
        }

        private void OnRemove()
        {
            if (Entity != null)
            {
                // Builds one removal parameter per selected interface and sends them all in a
                // single batch.
                Frontend.RunMultipleActions(VdcActionType.RemoveVmInterface, SelectedItems.Cast<Interface>().Select<Interface, VdcActionParametersBase>(a => new RemoveVmInterfaceParameters(Entity.vm_guid, a.id)).ToList());
            }

            Cancel();
        }

        private void Cancel()
        {
            // Calling this with no open dialog does nothing.
            if (Window != null)
            {
                WindowDecorator.SetIsOpen(Window, false);
                Window = null;
            }
        }

        protected override void SelectedItemsChanged()
        {
            base.SelectedItemsChanged();
            UpdateActionAvailability();
        }

        protected override void EntityPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.EntityPropertyChanged(sender, e);
            // Other property changes do not affect which commands are available.
            if (e.PropertyName == "status")
            {
                UpdateActionAvailability();
            }
        }

        private void UpdateActionAvailability()
        {
            if (Entity == null)
            {
                return;
            }
            // A null selection counts as empty, which disables Edit and Remove.
            var selectedItems = SelectedItems != null ? SelectedItems.Cast<Interface>().ToList() : new List<Interface>();
            var locked = Entity.status == VMStatus.ImageLocked || Entity.status == VMStatus.ImageIllegal;

            // For example, a Paused VM with one NIC selected has New disabled but Edit and Remove
            // enabled. An Unassigned or image-locked VM disables all three commands.
            NewCommand.IsExecutionAllowed = !locked && Entity.status != VMStatus.Paused && Entity.status != VMStatus.Unassigned;
            EditCommand.IsExecutionAllowed = !locked && selectedItems.Count == 1 && Entity.status != VMStatus.Unassigned;
            RemoveCommand.IsExecutionAllowed = !locked && selectedItems.Count > 0 && Entity.status != VMStatus.Unassigned;
        }
    }
}
