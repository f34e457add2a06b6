/*
 * Lists the logical networks attached to the cluster held in Entity, and lets the user change
 * which of the data center's networks are attached or make one the display network. Setting Entity
 * starts a search. The search runs only when a cluster is set and fetches networks by cluster ID,
 * either at once or through a registered query. Manage opens a selection dialog stored in Window;
 * OnManage sends attach and detach actions from it, and Cancel closes it. Selection changes
 * recompute whether SetAsDisplay may run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Unity;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcFrontend;
using System.Collections.ObjectModel;

namespace UI.Common
{
    public class ClusterNetworkListModel : SearchableListModel
    {
        public UICommand ManageCommand { get; private set; }
        public UICommand SetAsDisplayCommand { get; private set; }

        public new VDSGroup Entity
        {
            get { return base.Entity as VDSGroup; }
            set { base.Entity = value; }
        }
        public Model Window { get; private set; }

        public ClusterNetworkListModel(IUnityContainer container) : base(container)
        {
            Title = "Logical Networks";

            ManageCommand = new UICommand(Manage);
            SetAsDisplayCommand = new UICommand(SetAsDisplay);
            // This must run after both commands exist, because it writes to SetAsDisplayCommand
            // and would throw on a null command.
            UpdateActionAvailability();
        }

        protected override void OnEntityChanged()
        {
            base.OnEntityChanged();

            SearchCommand.Execute();
        }

        protected override void Search()
        {
            // Without a cluster there is nothing to query; the search overrides below read
            // Entity.ID and would throw on null.
            if (Entity != null)
                base.Search();
        }

        protected override void SyncSearch()
        {
            base.SyncSearch();

            VdcQueryParametersBase parameters = new VdsGroupQueryParamenters(Entity.ID);
            VdcQueryReturnValue returnValue = Frontend.RunQuery(VdcQueryType.GetAllNetworksByClusterId, parameters);

            // A null or failed result leaves an empty list rather than the previous items. On
            // success ReturnValue must be a List<IVdcQueryable> of network objects, or the casts
            // throw.
            if (returnValue != null && returnValue.Succeeded)
            {
                Items = ((List<IVdcQueryable>)returnValue.ReturnValue).Cast<network>().ToList();
            }
            else
            {
                Items = new List<network>();
            }
        }

        protected override void AsyncSearch()
        {
            base.AsyncSearch();

            VdcQueryParametersBase parameters = new VdsGroupQueryParamenters(Entity.ID);
            ObservableCollection<IVdcQueryable> items;
            // The registration hands back the result collection through the out parameter; Items
            // is pointed at it, and AsyncSearchId keeps the id of the registered query.
            AsyncSearchId = Frontend.RegisterQuery(VdcQueryType.GetAllNetworksByClusterId, parameters, out items);
            Items = items;
        }

        private void SetAsDisplay()
        {
            // No checks are made here; UpdateActionAvailability only enables this for one
            // operational network that is not already the display network.
            network net = (network)SelectedItem;
            Frontend.RunAction(VdcActionType.UpdateDisplayToVdsGroup, new DisplayNetworkToVdsGroupParameters(Entity, net, true));
        }

        void Manage()
        {
            ListModel window = Container.Resolve<ListModel>();
            Window = window;
            window.Title = "Manage Networks";

            // Offers every network of the cluster's data center except "telvatix", which never
            // appears in the dialog and so is never attached or detached here. A cluster with no
            // data center looks up the default Guid.
            List<EntityModel> items = DataProvider.GetNetworkList(Entity.storage_pool_id.GetValueOrDefault()).Where(a => !a.name.Equals("telvatix", StringComparison.CurrentCulture)).Select(a => new EntityModel(Container) { Entity = a }).ToList();
            window.Items = items;
            // With no networks offered, the dialog gets only Cancel, and Cancel then becomes the
            // default button.
            bool empty = items.Count == 0;

            // Networks already attached (the current Items) start selected, matched by id rather
            // than by reference.
            List<network> networksList = Items.Cast<network>().ToList();
            foreach (EntityModel item in items)
            {
                network network = (network)item.Entity;
                Selector.SetIsSelected(item, networksList.Any(a => a.id == network.id));
            }

            WindowDecorator.SetIsOpen(window, true);

            List<UICommand> commands = new List<UICommand>();
            if (!empty)
                commands.Add(new UICommand(OnManage) { Title = "OK", IsDefault = true });
            commands.Add(new UICommand(Cancel) { Title = "Cancel", IsDefault = empty, IsCancel = true });
            WindowDecorator.SetCommands(window, commands);
        }

        private void OnManage()
        {
            // Window still holds the dialog opened by Manage; the Cancel call at the end clears
            // it.
            ListModel window1 = (ListModel)Window;
            List<EntityModel> itemsInList = window1.Items.Cast<EntityModel>().ToList();
            List<network> networksIn = Items.Cast<network>().ToList();

            // Attach is sent only for entries selected now that were not attached before, compared
            // by id, so already attached networks are not sent again.
            Frontend.RunMultipleActions(VdcActionType.AttachNetworkToVdsGroup,
                itemsInList.Where(a => Selector.GetIsSelected(a) && !networksIn.Any(b => b.id == ((network)a.Entity).id)).
                Select(a => (network)a.Entity).
                Select(a => new AttachNetworkToVdsGroupParameter(Entity, a)).Cast<VdcActionParametersBase>().ToList());

            // Detach is sent for every unselected entry in the dialog, built with the same
            // parameter type as attach.
            Frontend.RunMultipleActions(VdcActionType.DetachNetworkToVdsGroup,
                itemsInList.Where(a => !Selector.GetIsSelected(a)).
                Select(a => (network)a.Entity).
                Select(a => new AttachNetworkToVdsGroupParameter(Entity, a)).Cast<VdcActionParametersBase>().ToList());

            Cancel();
        }

        void Cancel()
        {
            // Does nothing when no dialog is open; clearing Window makes a second call a no-op.
            if (Window != null)
            {
                WindowDecorator.SetIsOpen(Window, false);
                Window = null;
            }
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

        private void UpdateActionAvailability()
        {
            // The cast gives null when nothing is selected, which the check below rejects; it
            // throws if the selected item is not a network.
            network net = (network)SelectedItem;
            // Allowed only for a single selected network that is not already the display network
            // and whose status is Operational.
            SetAsDisplayCommand.IsExecutionAllowed = SelectedItems != null && SelectedItems.Count == 1 && net != null && !net.is_display.GetValueOrDefault() && net.Status == NetworkStatus.Operational;
        }
    }
}
