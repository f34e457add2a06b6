/*
 * Shows the storage domains attached to one data center, the `storage_pool` in `Entity`, and acts
 * on them. Setting `Entity` triggers a search that registers a frontend query and binds its result
 * collection as `Items`. The attach commands open a selection dialog of candidate domains, and
 * confirming it sends one batched attach request. Detach asks for confirmation first, while
 * Activate and Maintenance send batched actions for the current selection at once. Whenever the
 * items, the selection or a selected domain's status change, `UpdateActionAvailability` recomputes
 * which commands are enabled.
 */
namespace UI.Common
{
	using System;
    using System.Linq;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    using VdcCommon;
    using VdcCommon.VdcAction;
    using VdcCommon.VdcQueries;
    using VdcFrontend;
    using VdcDAL;

    using Unity;

	public class DataCenterStorageListModel : SearchableListModel 
    {
		public UICommand AttachStorageCommand { get; private set; }
        public UICommand AttachISOCommand { get; private set; }
        public UICommand AttachBackupCommand { get; private set; }
        public UICommand DetachCommand { get; private set; }
        public UICommand ActivateCommand { get; private set; }
        public UICommand MaintenanceCommand { get; private set; }

        /// <summary>
        /// A typed view over the base entity. It returns null when the base value is not a
        /// `storage_pool`.
        /// </summary>
        public new storage_pool Entity
        {
            get { return base.Entity as storage_pool; }
            set { base.Entity = value; }
        }

		/// <summary>
		/// Hides the base `Window`. It holds the attach or detach dialog while it is open, and
		/// `Cancel` closes and clears it.
		/// </summary>
		public new Model Window { get; protected set; }

		public DataCenterStorageListModel(Unity.IUnityContainer container)
			: base(container)
		{
			Title = "Storage";

			AttachStorageCommand = new UICommand(AttachStorage);
            AttachISOCommand = new UICommand(AttachISO);
            AttachBackupCommand = new UICommand(AttachBackup);
			DetachCommand = new UICommand(Detach);
            ActivateCommand = new UICommand(Activate);
            MaintenanceCommand = new UICommand(Maintenance);

            // With no items and no selection, every command set in that method starts disabled.
            // `AttachStorageCommand` is not changed there.
            UpdateActionAvailability();
		}

        /// <summary>
        /// Each new data center reloads its domain list at once.
        /// </summary>
        protected override void OnEntityChanged()
        {
            base.OnEntityChanged();

            SearchCommand.Execute();
        }

		/// <summary>
		/// Without a data center there is nothing to query, so the search is skipped and `Items`
		/// keeps its current value.
		/// </summary>
		protected override void Search()
		{
			if (Entity != null)
				base.Search();
		}

		protected override void AsyncSearch()
		{
			base.AsyncSearch();

            ObservableCollection<IVdcQueryable> asyncResult;
            // The query id is kept in `AsyncSearchId`, and the returned collection becomes `Items`
            // directly.
            AsyncSearchId = Frontend.RegisterQuery(VdcQueryType.GetStorageDomainsByStoragePoolId, new StoragePoolQueryParametersBase(Entity.id), out asyncResult);

			Items = asyncResult;
		}

		void Maintenance()
		{
            // Maintenance is sent as `DeactivateStorageDomain`, one parameter set per selected
            // domain, each paired with this data center's id.
            Frontend.RunMultipleActions(VdcActionType.DeactivateStorageDomain,
                SelectedItems.Cast<storage_domains>().Select(a => (VdcActionParametersBase)new StorageDomainPoolParametersBase(a.id, Entity.id)).ToList());
		}

        void Activate()
		{
            Frontend.RunMultipleActions(VdcActionType.ActivateStorageDomain,
                SelectedItems.Cast<storage_domains>().Select(a => (VdcActionParametersBase)new StorageDomainPoolParametersBase(a.id, Entity.id)).ToList());
		}

        void AttachBackup()
        {
            AttachInternal(StorageDomainType.ImportExport, "Attach Export Domain");
        }

        void AttachISO()
        {
            AttachInternal(StorageDomainType.ISO, "Attach ISO Library");
        }

        void AttachStorage()
        {
            AttachInternal(StorageDomainType.Data, "Attach Storage");
        }

		/// <summary>
		/// Builds the candidate list for the requested domain type. Domains already in `Items` are
		/// excluded, and each candidate is wrapped in an unselected `EntityModel`. If there are no
		/// candidates, the dialog shows only a message and Close; otherwise it offers OK, which
		/// runs `OnAttach`, and Cancel.
		/// </summary>
		void AttachInternal(StorageDomainType storageType, string title)
		{
            var items = Items != null ? Items.Cast<storage_domains>().ToList() : new List<storage_domains>();

            var window = Container.Resolve<ListModel>();
            Window = window;
            window.Title = title;

            List<EntityModel> storages;
            if (storageType == StorageDomainType.ISO)
            {
                // ISO candidates come from a lookup by this data center's id, and the only filter
                // applied here is the one excluding domains already attached.
                var fullStorages = DataProvider.GetISOStorageDomainList(Entity.id);
                storages = fullStorages.Where(a => items.All(b => b.id != a.id)).Select(a => new EntityModel(Container) { Entity = a }).ToList();
            }
            else
            {
                // Because `&&` binds tighter than `||`, a Data domain must match the pool's
                // `storage_pool_type` and be Unattached. An ImportExport domain only needs to be
                // Unattached. For example, an Unattached Data domain whose `storage_type` differs
                // from the pool's is dropped.
                var fullStorages = DataProvider.GetStorageDomainList();
                storages =
                    fullStorages.Where(
                        a =>
                        a.storage_domain_type == storageType &&
                        (storageType == StorageDomainType.Data && a.storage_type == Entity.storage_pool_type && a.storage_domain_shared_status == StorageDomainSharedStatus.Unattached ||
                         storageType == StorageDomainType.ImportExport && a.storage_domain_shared_status == StorageDomainSharedStatus.Unattached) &&
                        items.All(b => b.id != a.id))
                        .Select(a => new EntityModel(Container) { Entity = a })
                        .ToList();
            }

            window.Items = storages;

            // Clears any selection flag left on the wrapper models, so the dialog opens with
            // nothing checked.
            storages.Each(a => Selector.SetIsSelected(a, false));

            WindowDecorator.SetIsOpen(window, true);

            //Commands
            var commands = new List<UICommand>();
            if (storages.Count == 0)
            {
                MessageDecorator.SetMessage(window, "There are no compatible Storage Domains to attach to this Data Center. Please add new Storage from the Storage tab.");
                MessageDecorator.SetHasMessage(window, true);
                commands.Add(new UICommand(Cancel) { Title = "Close", IsDefault = true, IsCancel = true });
            }
            else
            {
                commands.Add(new UICommand(OnAttach) { Title = "OK", IsDefault = true });
                commands.Add(new UICommand(Cancel) { Title = "Cancel", IsCancel = true });
            }            
            WindowDecorator.SetCommands(window, commands);
		}

		void OnAttach()
		{
            var window = (ListModel)Window;
            // Only the checked wrappers are sent. If none is checked, no action runs, but the
            // dialog still closes.
            var storages = window.Items.Cast<EntityModel>().Where(Selector.GetIsSelected).Select(a => (storage_domains)a.Entity).ToList();
            if (storages.Count > 0)
            {
                Frontend.RunMultipleActions(VdcActionType.AttachStorageDomainToPool,
                    storages.Select(a => (VdcActionParametersBase)new StorageDomainPoolParametersBase(a.id, Entity.id)).ToList());
            }

			Cancel();
		}

		void Detach()
		{
			var model = Container.Resolve<ConfirmationModel>();
			Window = model;

            model.Title = "Detach Storage";
            model.Message = "Are you sure you want to Detach the following storage(s)?";
            // The dialog shows only the names. `OnDetach` reads `SelectedItems` again when OK is
            // pressed.
            model.Items = SelectedItems.Cast<storage_domains>().Select(a => a.storage_name);

			WindowDecorator.SetIsOpen(model, true);
			WindowDecorator.SetCommands(model, new[]
            {
                new UICommand(OnDetach) { Title = "OK", IsDefault = true },
                new UICommand(Cancel) { Title = "Cancel", IsCancel = true }
            });
		}

		void OnDetach()
		{
            Frontend.RunMultipleActions(VdcActionType.DetachStorageDomainFromPool,
                SelectedItems.Cast<storage_domains>().Select(a => (VdcActionParametersBase)new DetachStorageDomainFromPoolParameters(a.id, Entity.id)).ToList());

			Cancel();
		}

		protected void Cancel()
		{
			if (Window != null)
			{
				WindowDecorator.SetIsOpen(Window, false);
				Window = null;
			}
		}

        /// <summary>
        /// Each of these overrides lets the base class do its work first and then re-evaluates the
        /// commands, so availability follows every change to the items or the selection.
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

        protected override void ItemsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            base.ItemsCollectionChanged(sender, e);
            UpdateActionAvailability();
        }

        protected override void ItemsChanged()
        {
            base.ItemsChanged();
            UpdateActionAvailability();
        }

        /// <summary>
        /// Only a change to the selected domain's "status" affects availability, so other property
        /// changes are ignored.
        /// </summary>
        protected override void SelectedItemPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.SelectedItemPropertyChanged(sender, e);

            if (e.PropertyName == "status")
                UpdateActionAvailability();
        }

        /// <summary>
        /// A null `Items` or `SelectedItems` counts as empty. The detach, activate and maintenance
        /// commands need a selection that `VdcActionUtils.CanExecute` accepts for their action.
        /// </summary>
        void UpdateActionAvailability()
        {
            var items = Items != null ? Items.Cast<storage_domains>().ToList() : new List<storage_domains>();
            var selectedItems = SelectedItems != null ? SelectedItems.Cast<storage_domains>().ToList() : new List<storage_domains>();

            // Example: if the items are a Master domain in the Active state plus a Data domain,
            // both attach commands are enabled. Adding an ISO domain disables only ISO attach. If
            // the Master is not Active, both are disabled.
            AttachISOCommand.IsExecutionAllowed =
                items.Count() > 0 &&
                items.Any(a => a.storage_domain_type == StorageDomainType.Master && a.status == StorageDomainStatus.Active) &&
                items.All(a => a.storage_domain_type != StorageDomainType.ISO);

            AttachBackupCommand.IsExecutionAllowed =
                items.Count() > 0 &&
                items.Any(a => a.storage_domain_type == StorageDomainType.Master && a.status == StorageDomainStatus.Active) &&
                items.All(a => a.storage_domain_type != StorageDomainType.ImportExport);

            DetachCommand.IsExecutionAllowed = selectedItems.Count > 0 && VdcActionUtils.CanExecute(selectedItems, typeof(storage_domains), VdcActionType.DetachStorageDomainFromPool);
            ActivateCommand.IsExecutionAllowed = selectedItems.Count > 0 && VdcActionUtils.CanExecute(selectedItems, typeof(storage_domains), VdcActionType.ActivateStorageDomain);
            MaintenanceCommand.IsExecutionAllowed = selectedItems.Count > 0 && VdcActionUtils.CanExecute(selectedItems, typeof(storage_domains), VdcActionType.DeactivateStorageDomain);
        }
    }
}
