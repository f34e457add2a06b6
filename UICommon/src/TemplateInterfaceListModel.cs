/*
 * Lists and edits the network interfaces of one VM template. Replacing the entity reloads the
 * interfaces by template id: the sync path takes the query result or an empty list, and the async
 * path binds Items to a registered query collection. New and Edit open a VmInterfaceModel dialog
 * held in Window, whose OK runs OnSave. Remove opens a confirmation dialog whose OK runs OnRemove.
 * Both OK handlers send template actions and then close the dialog through Cancel, and selection
 * changes recompute whether Edit and Remove are allowed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VdcDAL;
using System.Collections.ObjectModel;
using VdcFrontend;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using Unity;

namespace UI.Common
{
    public class TemplateInterfaceListModel : SearchableListModel
    {
        public UICommand NewCommand { get; private set; }
        public UICommand EditCommand { get; private set; }
        public UICommand RemoveCommand { get; private set; }
      
        /// <summary>
        /// Null when the entity is not a VmTemplate; Search checks for that, while the other
        /// methods use it without a check.
        /// </summary>
        private VmTemplate EntityStronglyTyped
        {
            get { return Entity as VmTemplate; }
        }

        /// <summary>
        /// Holds the one dialog currently open; OnSave casts it to VmInterfaceModel and Cancel
        /// closes and clears it.
        /// </summary>
        public Model Window { get; private set; }

        public TemplateInterfaceListModel(IUnityContainer container)
            : base(container)
        {
            Title = "Network Interfaces";

            NewCommand = new UICommand( New);
            EditCommand = new UICommand(Edit);
            RemoveCommand = new UICommand(Remove);

            // Sets Edit and Remove availability from the initial selection.
            UpdateActionAvailability();
        }

        protected override void OnEntityChanged()
        {
            base.OnEntityChanged();
            // Reloads interfaces for the new template before recomputing command availability.
            SearchCommand.Execute();
            UpdateActionAvailability();
        }

        protected override void Search()
        {
            // Without a VmTemplate no query runs, so Items keeps its previous contents.
            if (EntityStronglyTyped != null)
            {
                base.Search();
            }
        }

        protected override void SyncSearch()
        {
            base.SyncSearch();

            VdcQueryReturnValue ret = Frontend.RunQuery(
                        VdcQueryType.GetTemplateInterfacesByTemplateId,
                        new GetVmTemplateParameters(EntityStronglyTyped.vmt_guid));

            // A null or failed result yields an empty list, so this path never leaves Items null.
            if (ret != null && ret.Succeeded)
            {
                Items = (List<Interface>)ret.ReturnValue;

            }
            else
            {
                Items = new List<Interface>();
            }
        }

        protected override void AsyncSearch()
        {
            base.AsyncSearch();

            ObservableCollection<IVdcQueryable> collection;
            // The registration id goes to AsyncSearchId, and Items is bound to the collection
            // returned through the out parameter.
            AsyncSearchId = Frontend.RegisterQuery(
                    VdcQueryType.GetTemplateInterfacesByTemplateId,
                    new GetVmTemplateParameters(EntityStronglyTyped.vmt_guid),
                    out collection);
            Items = collection;
        }

        private void New()
        {
            // Only Operational networks for the template's vds_group_id are offered; the first is
            // preselected, or null when there are none.
            var networks = DataProvider.GetNetworkList(EntityStronglyTyped.vds_group_id).Where(a => a.Status == NetworkStatus.Operational).ToList();
            var items = Items.Cast<Interface>();
            // The existing-NIC count decides the default type: with no NICs yet, count is 0 and
            // GetDefaultNicType(os, true) is used for the first interface.
            int count = items.Count();
            // DataProvider derives the proposed name from the existing interfaces.
            var nicName = DataProvider.GetNewNicName(items);

            var model = Container.Resolve<VmInterfaceModel>();
            Window = model;
            model.Title = "New Network Interface";
            model.IsNew = true;
            model.Network.Options = networks;
            model.Network.Value = networks.Count > 0 ? networks.First() : null;
            model.NicType.Options = DataProvider.GetNicTypeList(EntityStronglyTyped.os);
            model.NicType.Value = DataProvider.GetDefaultNicType(EntityStronglyTyped.os, count == 0);
            model.Name.Value = nicName;
            // The MAC field is hidden for template interfaces, here and in Edit.
            model.MAC.IsAvailable = false;
            WindowDecorator.SetIsOpen(model, true);

            var commands = new List<UICommand>
                               {
                                   new UICommand(OnSave) { Title = "OK", IsDefault = true },
                                   new UICommand(Cancel) { Title = "Cancel", IsCancel = true }
                               };
            WindowDecorator.SetCommands(model, commands);
        }

        private void Edit()
        {
            // Assumes exactly one selected Interface, which UpdateActionAvailability enforces
            // before Edit can run.
            var nic = (VdcDAL.Interface)SelectedItem;
            int count = Items.Cast<VdcDAL.Interface>().Count();
            var networks = DataProvider.GetNetworkList(EntityStronglyTyped.vds_group_id).Where(a => a.Status == NetworkStatus.Operational).ToList();

            var model = Container.Resolve<VmInterfaceModel>();
            Window = model;
            model.Title = "Edit Network Interface";
            model.Network.Options = networks;
            // Preselects the network with the NIC's network name; the value is null when that
            // network is not among the Operational ones.
            model.Network.Value = networks.FirstOrDefault(a => a.name == nic.network_name);
            var nicTypes = DataProvider.GetNicTypeList(EntityStronglyTyped.os);
            model.NicType.Options = nicTypes;
            int? type = nic.type;
            // A missing type, or one not offered for the template's os, falls back to the default;
            // count == 1 means this NIC is the only one, matching New's count == 0 case, e.g. a
            // sole NIC without a type gets GetDefaultNicType(os, true).
            if (type == null || !nicTypes.ContainsKey((VmInterfaceType)type)) type = (int)DataProvider.GetDefaultNicType(EntityStronglyTyped.os, count == 1);
            model.NicType.Value = (VmInterfaceType)type;
            model.Name.Value = nic.name;
            model.MAC.IsAvailable = false;
            WindowDecorator.SetIsOpen(model, true);

            var commands = new List<UICommand>
                               {
                                   new UICommand(OnSave) { Title = "OK", IsDefault = true },
                                   new UICommand(Cancel) { Title = "Cancel", IsCancel = true }
                               };
            WindowDecorator.SetCommands(model, commands);           
        }

        private void OnSave()
        {
            var window = (VmInterfaceModel)Window;
            // New builds a fresh Interface, while Edit changes the selected object in place before
            // sending the update.
            var nic = window.IsNew ? new VdcDAL.Interface() : (VdcDAL.Interface)SelectedItem;

            // Validation runs before any field is written, so an invalid form leaves the NIC
            // untouched and the dialog open.
            if (!window.Validate()) return;

            nic.name = window.Name.ValueAs<string>();
            nic.network_name = window.Network.ValueAs<network>().name;
            // The chosen VmInterfaceType is stored as its int value.
            nic.type = Convert.ToInt32(window.NicType.Value);

            if (window.IsNew)
            {
                Frontend.RunMultipleActions(VdcActionType.AddVmTemplateInterface, new List<VdcActionParametersBase>
                                                                                      {
                                                                                          new AddVmTemplateInterfaceParameters
                                                                                              (EntityStronglyTyped.vmt_guid, EntityStronglyTyped.name, nic)
                                                                                      });
            }
            else
            {
                // Updates reuse AddVmTemplateInterfaceParameters with the template id and name.
                Frontend.RunMultipleActions(VdcActionType.UpdateVmTemplateInterface, new List<VdcActionParametersBase>
                                                                                         {
                                                                                             new AddVmTemplateInterfaceParameters
                                                                                                 (EntityStronglyTyped.vmt_guid, EntityStronglyTyped.name, nic)
                                                                                         });
            }

            // The dialog closes once the action is sent; the action's result is not checked here.
            Cancel();
        }

        private void Remove()
        {
            var model = Container.Resolve<ConfirmationModel>();
            Window = model;
            model.Title = "Remove Network Interface(s)";
            model.Message = "Network Interface(s)";
            // The confirmation lists the names of all selected interfaces.
            model.Items = SelectedItems.Cast<VdcDAL.Interface>().Select(a => a.name);
            WindowDecorator.SetIsOpen(model, true);

            var commands = new List<UICommand>
                               {
                                   new UICommand(OnRemove) { Title = "OK", IsDefault = true },
                                   new UICommand(Cancel) { Title = "Cancel", IsCancel = true }
                               };
            WindowDecorator.SetCommands(model, commands);
        }

        private void OnRemove()
        {
            // Builds one parameter per selected interface and sends them as a single batch, using
            // the selection as it stands when OK is pressed.
            Frontend.RunMultipleActions(VdcActionType.RemoveVmTemplateInterface,
                                        SelectedItems.Cast<VdcDAL.Interface>().Select(a => (VdcActionParametersBase)new AddVmTemplateInterfaceParameters
                                                                                                                       (EntityStronglyTyped.vmt_guid, EntityStronglyTyped.name, a))
                                                                                         .ToList());
            Cancel();
        }

        private void Cancel()
        {
            // The null check makes Cancel harmless when no dialog is open.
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

        protected override void OnSelectedItemChanged()
        {
            base.OnSelectedItemChanged();
            UpdateActionAvailability();
        }

        private void UpdateActionAvailability()
        {
            // Edit needs exactly one selected item, and Remove needs at least one; a null
            // SelectedItems disables both.
            EditCommand.IsExecutionAllowed = SelectedItems != null && SelectedItems.Count == 1 && SelectedItem != null;
            RemoveCommand.IsExecutionAllowed = SelectedItems != null && SelectedItems.Count > 0;
        }
    }
}
