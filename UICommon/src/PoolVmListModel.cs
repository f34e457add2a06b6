/*
 * VM list scoped to one pool. Whenever the pool entity is replaced or its name changes, the model
 * rebuilds the search string for that pool's VMs and runs the inherited search. The detach command
 * opens a confirmation dialog listing the selected VM names. Confirming sends one pool-removal
 * parameter set per selected VM and closes the dialog. Detach is enabled only while every selected
 * VM is down.
 */
using System.Linq;
using System.ComponentModel;
using System.Collections.Generic;

using VdcDAL;
using VdcFrontend;
using Unity;
using VdcCommon.VdcAction;

namespace UI.Common
{
    public class PoolVmListModel : VmListModel
    {
        public UICommand DetachCommand { get; private set; }

        public new vm_pools Entity
        {
            get { return base.Entity as vm_pools; }
            set { base.Entity = value; }
        }

        public PoolVmListModel(IUnityContainer container)
            : base(container)
        {
            Title = "Virtual Machines";

            DetachCommand = new UICommand(Detach);

            // Runs once at construction so Detach starts disabled before anything is selected.
            UpdateActionAvailability();
        }
        protected override void OnEntityChanged()
        {
            base.OnEntityChanged();

            SearchCommand.Execute();
        }

        protected override void Search()
        {
            // With no entity, the search string stays as it was and no search runs.
            if (Entity != null)
            {
                // The pool name is inserted between quotes as given; for example, pool Dev gives
                // Vms: pool="Dev".
                SearchString = string.Format("Vms: pool=\"{0}\"", Entity.vm_pool_name);
                base.Search();
            }
        }

        protected override void EntityPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.EntityPropertyChanged(sender, e);

            if (e.PropertyName == "vm_pool_name")
            {
                SearchCommand.Execute();
            }
        }

        private void Detach()
        {
            ConfirmationModel model = Container.Resolve<ConfirmationModel>();
            Window = model;
            model.Title = "Detach Virtual Machine(s)";
            // Names are sorted only for display. The sequence is built lazily, so it reflects
            // SelectedItems at the time the dialog enumerates it.
            model.Items = SelectedItems.Cast<VM>().OrderBy(a
                                                                          =>
                                                                          a.
                                                                              vm_name).Select(
                                                                          b =>
                                                                          b.vm_name);
            model.Message = "Are you sure you want to detach selected Virtual Machine(s)?";

            WindowDecorator.SetIsOpen(model, true);
            WindowDecorator.SetCommands(model, new[] {
                    new UICommand(OnDetach) { Title = "OK", IsDefault = true },
                    new UICommand(Cancel) { Title = "Cancel", IsCancel = true }}
            );
        }

        public void OnDetach()
        {
            // Reads SelectedItems at confirmation time rather than any list captured by the
            // dialog, and passes all removal parameters in a single call.
            Frontend.RunMultipleActions(VdcActionType.RemoveVmFromPool,
                                        SelectedItems.Cast<VM>().Select(
                                            a => (VdcActionParametersBase)new RemoveVmFromPoolParameters(a.vm_guid)).ToList());

            Cancel();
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

        protected override void SelectedItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.SelectedItemPropertyChanged(sender, e);

            // Only a change to the selected item's "status" re-evaluates Detach.
            switch(e.PropertyName) {
                case "status":
                    UpdateActionAvailability();
                    break;
            }
        }

        private void UpdateActionAvailability()
        {
            // A null selection is treated as empty. The count check is needed because All is true
            // for an empty list. For example, two selected VMs, one Down and one Up, disable
            // Detach.
            List<VM> items = SelectedItems != null ? SelectedItems.Cast<VM>().ToList() : new List<VM>();

            DetachCommand.IsExecutionAllowed = items.Count > 0
                && items.All(a => a.status == VMStatus.Down);
        }
    }
}
