/*
 * Manages the VMs stored on an export domain: it lists them, removes them and imports them into a
 * data center. RefreshGrid loads the list on a background Task and applies it back on the UI
 * thread; it runs whenever the entity changes or its shared status changes. Remove and Restore
 * each open a dialog in Window. The dialog's OK command (OnRemove or OnRestore) runs one backend
 * action per selected VM, and Cancel closes it. AppListModel follows the selected VM so that its
 * application list stays in sync.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Unity;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcFrontend;

namespace UI.Common
{
    public class VmBackupModel : ManageBackupModel
    {
        /// <summary>
        /// Hides the base property to type it as VM; a selection of any other type reads as null.
        /// </summary>
        public new VM SelectedItem
        {
            get { return base.SelectedItem as VM; }
            set { base.SelectedItem = value; }
        }

        public VmAppListModel AppListModel { get; private set; }

        public VmBackupModel(IUnityContainer container) : base(container)
        {
            Title = "VM Import";
            AppListModel = Container.Resolve<VmAppListModel>();
        }

        protected override void OnSelectedItemChanged()
        {
            base.OnSelectedItemChanged();
            AppListModel.Entity = SelectedItem;
        }

        protected override void Remove()
        {
            base.Remove();

            var model = Container.Resolve<ConfirmationModel>();
            Window = model;

            model.Title = "Remove Backed up VM(s)";
            model.Message = "VM(s)";
            // The dialog lists the names of every selected VM; the removal itself happens only in
            // OnRemove.
            model.Items = SelectedItems.Cast<VM>().Select(a => a.vm_name);

            MessageDecorator.SetMessage(model, "Note: The deleted items might still appear on the sub-tab, since the remove operation might be long. In order to get an updated status of the items after the remove operation, please exit the sub-tab and re-enter it after a while.");
            WindowDecorator.SetIsOpen(model, true);
            WindowDecorator.SetCommands(model, new[] {
                new UICommand(OnRemove) { Title = "OK", IsDefault = true },
                new UICommand(Cancel) { Title = "Cancel", IsCancel = true }
            });
        }

        void OnRemove()
        {
            // All removals share the first storage pool attached to this export domain.
            var pool = DataProvider.GetFirstStoragePoolByStorageDomain(Entity.id);
            Frontend.RunMultipleActions(VdcActionType.RemoveVmFromImportExport,
                                        SelectedItems.Cast<VM>()
                                            .Select(a => (VdcActionParametersBase)new RemoveVmFromImportExportParamenters(a, Entity.id, pool.id))
                                            .ToList()
                );

            // Closes the dialog, then reloads the grid through OnEntityChanged; the note shown
            // earlier warns that removed VMs may still be listed.
            Cancel();
            OnEntityChanged();
        }

        protected override void Restore()
        {
            base.Restore();

            var model = Container.Resolve<ImportVmModel>();
            Window = model;

            model.Title = "Import Virtual Machine(s)";
            // The first cluster of the domain's data center is preselected, or null if there is
            // none.
            var clusters = DataProvider.GetClusterListByStorageDomain(Entity.id);
            model.Cluster.Options = clusters;
            model.Cluster.Value = clusters.FirstOrDefault();

            var commands = new List<UICommand>();
            model.SourceStorage = Entity.StorageStaticData;
            model.StoragePool = DataProvider.GetFirstStoragePoolByStorageDomain(Entity.StorageStaticData.id);
            // Only Data or Master domains whose status is known and Active can be import targets.
            var dataDomains = DataProvider.GetDataDomainsListByDomain(Entity.id)
                .Where(a => a.storage_domain_type == StorageDomainType.Data || a.storage_domain_type == StorageDomainType.Master)
                .Where(a => a.status.HasValue && a.status.Value == StorageDomainStatus.Active)
                .ToList();
            model.DestinationStorage.Options = dataDomains;
            model.DestinationStorage.Value = dataDomains.FirstOrDefault();

            model.Items = SelectedItems;

            // With no target domain, the dialog offers only Close, so OnRestore cannot run.
            if (dataDomains.Count == 0)
            {
                model.DestinationStorage.IsChangeAllowed = false;
                model.DestinationStorage.ChangeProhibitionReasons.Add("Cannot import Virtual Machine.");

                MessageDecorator.SetMessage(model, "There is no Data Storage Domain to import the Virtual Machine into. Please attach a Data Storage Domain to the Virtual Machine's Data Center.");

                commands.Add(new UICommand(Cancel) { Title = "Close", IsDefault = true, IsCancel = true });
            }
            else
            {
                commands.Add(new UICommand(OnRestore) { Title = "OK", IsDefault = true });
                commands.Add(new UICommand(Cancel) { Title = "Cancel", IsCancel = true });
            }

            WindowDecorator.SetIsOpen(model, true);
            WindowDecorator.SetCommands(model, commands);
        }

        void OnRestore()
        {
            var model = (ImportVmModel)Window;
            // A validation failure keeps the dialog open for correction.
            if (!model.Validate())
            {
                return;
            }
            var parameters = new List<VdcActionParametersBase>();

            foreach (VM vm in SelectedItems)
            {
                // Each VM becomes one import request with ForceOverride set, using the source,
                // target, pool and cluster chosen in the dialog.
                var prm = new ImportVmParameters(vm, model.SourceStorage.id, model.DestinationStorage.ValueAs<storage_domains>().id, model.StoragePool.id, model.Cluster.ValueAs<VDSGroup>().ID) { ForceOverride = true };
                prm.CopyCollapse = model.CollapseSnapshots;
                // Disks are copied into a new dictionary, and then each one gets a volume format
                // derived from its volume type and the target domain's storage type.
                prm.DiskInfoList = new Dictionary<string, DiskImageBase>();
                vm.DiskMap.Each(a => prm.DiskInfoList.Add(a.Key, a.Value));
                prm.DiskInfoList.Each(a => a.Value.volume_format = DataProvider.GetDiskVolumeFormat(a.Value.volume_type, model.DestinationStorage.ValueAs<storage_domains>().storage_type));
                parameters.Add(prm);
            }
            var ret = Frontend.RunMultipleActions(VdcActionType.ImportVm, parameters);
            Cancel();

            // Returned items are matched to VMs by Description, and the message lists the VMs
            // without a match. Example: selecting a, b and c with one returned item describing b
            // builds "a, " + "c, ", which Trim and TrimEnd turn into "a, c". The message appears
            // only when fewer items came back than were selected.
            if (ret != null && SelectedItems.Count > ret.Count)
            {
                var message = Container.Resolve<ConfirmationModel>();
                Window = message;

                message.Title = "Import Virtual Machine(s)";
                message.Message = string.Format("Import process has begun for VM(s): {0}. You can check import status in the 'Events' tab",
                                                SelectedItems.Cast<VM>().Where(a => !ret.Any(b => b.Description == a.vm_name))
                                                .Aggregate(string.Empty, (r, c) => r + c.vm_name + ", ")
                                                .Trim().TrimEnd(','));

                var commands = new List<UICommand>();
                commands.Add(new UICommand(Cancel) { Title = "Close", IsDefault = true, IsCancel = true });

                WindowDecorator.SetIsOpen(message, true);
                WindowDecorator.SetCommands(message, commands);
            }
        }

        protected override void EntityPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.EntityPropertyChanged(sender, e);

            // The grid reloads only when the shared status changes; other entity property changes
            // do not requery.
            if (e.PropertyName == "storage_domain_shared_status")
            {
                RefreshGrid();
            }
        }

        protected override void OnEntityChanged()
        {
            RefreshGrid();
            base.OnEntityChanged();
        }

        void RefreshGrid()
        {
            // The list is loaded only for an ImportExport domain whose shared status is Active;
            // otherwise it is cleared and the busy flag is dropped.
            if (Entity == null
                || Entity.storage_domain_type != StorageDomainType.ImportExport
                || Entity.storage_domain_shared_status != StorageDomainSharedStatus.Active)
            {
                Items = null;
                IsRefreshing = false;
                return;
            }

            IsRefreshing = true;
            var thread = Task.Create(delegate
            {
                // The domain ID is captured when the thread starts, so the result can be matched
                // to the entity later.
                var domainId = Entity.id;
                var storage_pool = DataProvider.GetFirstStoragePoolByStorageDomain(domainId);
                var returnValue = Frontend.RunQuery(VdcQueryType.GetVmsFromExportDomain, new GetAllFromExportDomainQueryParamenters(storage_pool.id, domainId)
                {
                    GetAll = true
                });

                TaskContext.InvokeUIThread(delegate
                {
                    // If the user switched to another domain while the query ran, this stale
                    // result is dropped, and IsRefreshing is left for the newer refresh to clear.
                    if (Entity != null && domainId == Entity.id)
                    {
                        // A null or failed query clears the list rather than keeping old rows.
                        if (returnValue != null && returnValue.Succeeded)
                        {
                            Items = (List<VM>)returnValue.ReturnValue;
                        }
                        else
                        {
                            Items = null;
                        }
                        IsRefreshing = false;
                    }
                });
            });
            thread.Run();
        }
    }
}
