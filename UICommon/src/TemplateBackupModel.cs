/*
 * Lists the templates on an export storage domain and lets the user remove them or import them
 * into a data domain. Items are pairs of a template and its disk images. RefreshGrid reloads them
 * when the entity or its shared status changes, on a background task whose result is dropped if
 * the entity has changed meanwhile. Remove and Restore open dialogs held in Window. Their OK
 * commands, OnRemove and OnRestore, send one batched backend action per selected template, then
 * close the dialog through Cancel.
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

namespace UI.Common
{
    public class TemplateBackupModel : ManageBackupModel
    {
        /// <summary>
        /// Hides the base SelectedItem with a typed view; the as cast yields null when the base
        /// item is not such a pair.
        /// </summary>
        new public KeyValuePair<VmTemplate, List<DiskImage>>? SelectedItem
        {
            get { return base.SelectedItem as KeyValuePair<VmTemplate, List<DiskImage>>?; }
            set { base.SelectedItem = value; }
        }

        public TemplateBackupModel(IUnityContainer container) : base(container)
        {
            Title = "Template Import";
        }

        protected override void Remove()
        {
            base.Remove();

            var confirmationModel = Container.Resolve<ConfirmationModel>();
            Window = confirmationModel;
            confirmationModel.Title = "Remove Backed up Template(s)";
            confirmationModel.Message = "Template(s)";
            // The confirmation lists the name of each selected template.
            confirmationModel.Items = SelectedItems.Cast<KeyValuePair<VmTemplate, List<DiskImage>>>().Select(a => a.Key.name);
            MessageDecorator.SetMessage(confirmationModel, "Note: The deleted items might still appear on the sub-tab, since the remove operation might be long. In order to get an updated status of the items after the remove operation, please exit the sub-tab and re-enter it after a while.");
            WindowDecorator.SetIsOpen(confirmationModel, true);

            WindowDecorator.SetCommands(confirmationModel, new[]
            {
                new UICommand(OnRemove) { Title = "OK", IsDefault = true },
                new UICommand(Cancel) { Title = "Cancel", IsCancel = true }
            });
        }

        private void OnRemove()
        {
            // Each template's remove parameters carry its guid, this domain's id and the id of the
            // domain's first storage pool.
            var storagePool = DataProvider.GetFirstStoragePoolByStorageDomain(Entity.id);

            Frontend.RunMultipleActions(VdcActionType.RemoveVmTemplateFromImportExport,
                                                        SelectedItems.Cast<KeyValuePair<VmTemplate, List<DiskImage>>>()
                                                        .Select(a => (VdcActionParametersBase)new VmTemplateImportExportParameters(a.Key.vmt_guid, Entity.id, storagePool.id)).ToList());
            Cancel();
            // Calls the override below, so the grid reloads right after the removal request is
            // sent.
            OnEntityChanged();
        }

        protected override void Restore()
        {
            base.Restore();

            var importTemplateModel = Container.Resolve<ImportTemplateModel>();

            Window = importTemplateModel;
            importTemplateModel.Title = "Import Template(s)";

            var clusters = DataProvider.GetClusterListByStorageDomain(Entity.id);

            importTemplateModel.Cluster.Options = clusters;
            // FirstOrDefault leaves the cluster unset when the domain has no clusters.
            importTemplateModel.Cluster.Value = clusters.FirstOrDefault();

            var commands = new List<UICommand>();
            importTemplateModel.SourceStorage = Entity.StorageStaticData;
            importTemplateModel.StoragePool = DataProvider.GetFirstStoragePoolByStorageDomain(Entity.StorageStaticData.id);

            // Only Active domains of type Data or Master can receive the imported templates.
            var destinationStorages = DataProvider.GetDataDomainsListByDomain(Entity.id).Where(a => ((a.storage_domain_type == StorageDomainType.Data || a.storage_domain_type == StorageDomainType.Master)
                                                                                    && a.status == StorageDomainStatus.Active)).ToList();

            importTemplateModel.DestinationStorage.Options = destinationStorages;
            importTemplateModel.DestinationStorage.Value = destinationStorages.FirstOrDefault();
            importTemplateModel.Items = SelectedItems;

            // With no destination the field is locked with a reason and the dialog offers only
            // Close, so OnRestore cannot be reached.
            if (destinationStorages.Count == 0)
            {
                importTemplateModel.DestinationStorage.IsChangeAllowed = false;
                importTemplateModel.DestinationStorage.ChangeProhibitionReasons.Add("Cannot import Template.");
                MessageDecorator.SetMessage(importTemplateModel,
                    "There is no Data Storage Domain to import the Template into. Please attach a Data Storage Domain to the Template's Data Center.");

                commands.Add(new UICommand(Cancel) { Title = "Close", IsDefault = true, IsCancel = true });
            }
            else
            {
                commands.Add(new UICommand(OnRestore) { Title = "OK", IsDefault = true });
                commands.Add(new UICommand(Cancel) { Title = "Cancel", IsCancel = true });
            }

            WindowDecorator.SetIsOpen(importTemplateModel, true);
            WindowDecorator.SetCommands(importTemplateModel, commands);
        }

        private void OnRestore()
        {
            var model = ((ImportTemplateModel)Window);

            // If validation fails the dialog stays open so the user can correct the choices.
            if (!model.Validate())
            {
                return;
            }

            var ret = Frontend.RunMultipleActions(VdcActionType.ImportVmTemplate,
                                                                SelectedItems.Cast<KeyValuePair<VmTemplate, List<DiskImage>>>()
                                                                .Select(a => (VdcActionParametersBase)new ImprotVmTemplateParameters(model.StoragePool.id,
                                                                                                                model.SourceStorage.id,
                                                                                                                model.DestinationStorage.ValueAs<storage_domains>().id,
                                                                                                                model.Cluster.ValueAs<VDSGroup>().ID,
                                                                                                                a.Key)).ToList());

            // The import dialog closes before the result is checked, so the follow-up message can
            // reuse Window.
            Cancel();

            // Templates whose name matches no Description in ret are listed as started. For
            // selected A, B and C with one ret entry for B, 3 > 1 holds and the text builds "A, C,
            // ", which Trim and TrimEnd turn into "A, C".
            if (ret != null && SelectedItems.Count > ret.Count)
            {

                var confirm = Container.Resolve<ConfirmationModel>();

                Window = confirm;
                confirm.Title = "Import Template(s)";
                confirm.Message = string.Format("Import process has begun for Template(s): {0}. You can check import status in the 'Events' tab",
                    SelectedItems.Cast<KeyValuePair<VmTemplate, List<DiskImage>>>().Where(a => !ret.Any(b => b.Description == a.Key.name)).Aggregate(string.Empty, (r, c) => r + c.Key.name + ", ").Trim().TrimEnd(','));

                var commandList = new List<UICommand>();

                commandList.Add(new UICommand(Cancel) { Title = "Close", IsDefault = true, IsCancel = true });
                WindowDecorator.SetIsOpen(confirm, true);
                WindowDecorator.SetCommands(confirm, commandList);
            }
        }

        protected override void EntityPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.EntityPropertyChanged(sender, e);

            // A change in shared status can make the domain's contents available or unavailable,
            // so the grid is rebuilt.
            if (e.PropertyName == "storage_domain_shared_status")
            {
                RefreshGrid();
            }
        }

        protected override void OnEntityChanged()
        {
            // The grid refresh starts before the base class handles the entity change.
            RefreshGrid();

            base.OnEntityChanged();
        }

        void RefreshGrid()
        {
            // Clears the grid unless the entity is an ImportExport domain whose shared status is
            // Active.
            if (Entity == null || Entity.storage_domain_type != StorageDomainType.ImportExport || Entity.storage_domain_shared_status != StorageDomainSharedStatus.Active)
            {
                Items = null;
                IsRefreshing = false;
            }
            else
            {
                IsRefreshing = true;

                Task.Create(() =>
                {
                    // The id is captured when the task starts so the UI-thread callback can tell
                    // whether the entity changed while the query ran.
                    var storageDomainId = Entity.id;
                    var storagePool = DataProvider.GetFirstStoragePoolByStorageDomain(storageDomainId);

                    var returnValue = Frontend.RunQuery(VdcQueryType.GetVmsFromExportDomain,
                                        new GetAllFromExportDomainQueryParamenters(storagePool.id, storageDomainId) { GetAll = true });

                    TaskContext.InvokeUIThread(() =>
                    {
                        // Results for an entity that is no longer current are dropped; the refresh
                        // for the new entity sets Items and IsRefreshing itself.
                        if (Entity != null && storageDomainId == Entity.id)
                        {
                            if (returnValue != null && returnValue.Succeeded)
                            {
                                Items = ((Dictionary<VmTemplate, List<DiskImage>>)returnValue.ReturnValue).ToList();
                            }
                            else
                            {
                                // A failed query shows an empty grid instead of keeping the
                                // previous items.
                                Items = new Dictionary<VmTemplate, List<DiskImage>>();
                            }
                            
                            IsRefreshing = false;
                        }
                    });

                }).Run();
            }
        }
    }
}
