/*
 * Lists the storage_domains rows that GetStorageDomainListById returns for the storage domain held
 * in Entity, each row carrying a data center's storage_pool id and name. It offers detach,
 * activate and maintenance on the selected rows. Each action pairs Entity.id with every selected
 * row's storage_pool_id and sends all pairs in one RunMultipleActions call. Detach first opens a
 * ConfirmationModel through WindowDecorator, and that dialog's OK command does the work. Command
 * availability is recalculated when the entity, the selection or a selected row's status changes.
 */
using System.Collections.Generic;
using System.Linq;
using VdcCommon;
using VdcCommon.VdcQueries;
using VdcFrontend;
using VdcDAL;
using VdcCommon.VdcAction;
using Unity;
using System.Collections.ObjectModel;

namespace UI.Common
{
    public class StorageDataCenterListModel : SearchableListModel
    {
        public UICommand DetachCommand { get; private set; }
        public UICommand ActivateCommand { get; private set; }
        public UICommand MaintenanceCommand { get; private set; }
        public storage_domains Entity { get { return base.Entity as storage_domains; } set { base.Entity = value; } }
        public Model Window { get; private set; }

        public StorageDataCenterListModel(IUnityContainer container)
            : base(container)
        {
            Title = "Data Center";
            DetachCommand = new UICommand(Detach);
            ActivateCommand = new UICommand(Activate);
            MaintenanceCommand = new UICommand(Maintenance);

            // The three commands must exist before this call, which sets their IsExecutionAllowed.
            // With no selection yet, all three start disabled.
            UpdateActionAvailability();
        }

        /// <summary>
        /// A new storage domain makes the listed rows stale, so the search is rerun and the
        /// commands are re-evaluated.
        /// </summary>
        protected override void OnEntityChanged()
        {
            base.OnEntityChanged();

            SearchCommand.Execute();
            UpdateActionAvailability();
        }

        /// <summary>
        /// Skips the base search while Entity is null. SyncSearch and AsyncSearch below both
        /// dereference Entity.id.
        /// </summary>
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

            VdcQueryReturnValue returnValue =
                Frontend.RunQuery(VdcQueryType.GetStorageDomainListById,
                new StorageDomainQueryParametersBase(Entity.id));

            // A failed or null result leaves an empty list rather than stale rows. If ReturnValue
            // is not a List<storage_domains>, the as cast makes Items null.
            if (returnValue != null && returnValue.Succeeded)
            {
                Items = returnValue.ReturnValue as List<storage_domains>;
            }
            else
            {
                Items = new List<storage_domains>();
            }
        }

        protected override void AsyncSearch()
        {
            base.AsyncSearch();
            
            ObservableCollection<IVdcQueryable> list;
            // Items becomes the collection handed back through RegisterQuery's out parameter, and
            // AsyncSearchId keeps the id it returns.
            AsyncSearchId = Frontend.RegisterQuery(VdcQueryType.GetStorageDomainListById,
                new StorageDomainQueryParametersBase(Entity.id),
                out list);
            Items = list;
        }

        private void Detach()
        {
            ConfirmationModel model = Container.Resolve<ConfirmationModel>();
            // Window is kept so that Cancel can later close this dialog.
            Window = model;
            model.Title = "Detach Storage";
            model.Message = "Are you sure you want to Detach storage from the following Data Center(s)?";
            model.Items = from a in SelectedItems.Cast<storage_domains>() select a.storage_pool_name;

            WindowDecorator.SetIsOpen(model, true);

            // OK is flagged IsDefault and Cancel is flagged IsCancel, so the decorator's
            // DefaultCommand and CancelCommand resolve to them.
            List<UICommand> commands = new List<UICommand>() {
                new UICommand(OnDetach) { Title = "OK", IsDefault = true },
                new UICommand(Cancel) { Title = "Cancel", IsCancel = true}
            };
            WindowDecorator.SetCommands(model, commands);
        }

        private void OnDetach()
        {
            // A row with no storage_pool_id sends GetValueOrDefault's default value for that type
            // as the pool id.
            Frontend.RunMultipleActions(VdcActionType.DetachStorageDomainFromPool,
               (from a in SelectedItems.Cast<storage_domains>()
                select new DetachStorageDomainFromPoolParameters(Entity.id, a.storage_pool_id.GetValueOrDefault())).ToList<VdcActionParametersBase>());

            // Closes the confirmation dialog once the detach actions are sent.
            Cancel();
        }

        private void Maintenance() 
        {
            Frontend.RunMultipleActions(VdcActionType.DeactivateStorageDomain,
               (from a in SelectedItems.Cast<storage_domains>()
                select new StorageDomainPoolParametersBase(Entity.id, a.storage_pool_id.GetValueOrDefault())).ToList<VdcActionParametersBase>());
        }

        private void Activate() 
        {
            Frontend.RunMultipleActions(VdcActionType.ActivateStorageDomain,
               (from a in SelectedItems.Cast<storage_domains>()
                select new StorageDomainPoolParametersBase(Entity.id, a.storage_pool_id.GetValueOrDefault())).ToList<VdcActionParametersBase>());
        }
        

        /// <summary>
        /// Does nothing when no dialog is open. Otherwise it closes the dialog and clears Window,
        /// so a second call is harmless.
        /// </summary>
        private void Cancel()
        {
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

        protected override void SelectedItemPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.SelectedItemPropertyChanged(sender, e);

            // Only a status change on a selected row triggers re-evaluation. Changes to other
            // properties are ignored.
            if (e.PropertyName == "status")
            {
                UpdateActionAvailability();
            }
        }

        private void UpdateActionAvailability()
        {
            // A null SelectedItems is treated as an empty selection, and the Count > 0 checks then
            // disable all three commands.
            List<storage_domains> selectedItems = SelectedItems != null
                ? SelectedItems.Cast<storage_domains>().ToList<storage_domains>()
                : new List<storage_domains>();

            ActivateCommand.IsExecutionAllowed = selectedItems.Count > 0
                && VdcActionUtils.CanExecute(selectedItems, typeof(storage_domains), VdcActionType.ActivateStorageDomain);

            MaintenanceCommand.IsExecutionAllowed = selectedItems.Count > 0
                && VdcActionUtils.CanExecute(selectedItems, typeof(storage_domains), VdcActionType.DeactivateStorageDomain);

            DetachCommand.IsExecutionAllowed = selectedItems.Count > 0
                && VdcActionUtils.CanExecute(selectedItems, typeof(storage_domains), VdcActionType.DetachStorageDomainFromPool);
        }
    }
}
