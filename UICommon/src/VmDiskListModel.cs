/*
 * Lists and edits the disks of the one VM held in Entity. Changing the entity runs a search: the
 * synchronous path runs a GetAllDisksByVmId query and casts the result to DiskImage, while the
 * asynchronous path registers the query and binds the collection it returns to Items. New, Edit
 * and Remove open a dialog model, keep it in Window and attach OK/Close/Cancel commands. OnSave
 * and OnRemove send the backend actions, then Cancel closes the dialog and clears Window. Command
 * availability is recomputed whenever the entity, its status or the selection changes, and Edit
 * and Remove need the VM to be Down.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ComponentModel;
using VdcDAL;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcFrontend;
using Unity;

namespace UI.Common {
    public class VmDiskListModel : SearchableListModel {

        public UICommand NewCommand { get; private set; }
        public UICommand EditCommand { get; private set; }
        public UICommand RemoveCommand { get; private set; }

        /// <summary>
        /// Shadows the base Entity. The getter uses 'as', so an entity that is not a VM reads as
        /// null and every Entity != null guard below skips its work.
        /// </summary>
        public new VM Entity {
            get { return base.Entity as VM; }
            set {
                base.Entity = value;
            }
        }
   
        /// <summary>
        /// Holds the open dialog model. OnSave casts it to DiskModel, which is the type New and
        /// Edit store, and Cancel resets it to null.
        /// </summary>
        public Model Window { get; private set; }

        public VmDiskListModel(IUnityContainer container)
            : base(container) {

            Title = "Virtual Disks";

            NewCommand = new UICommand(New);
            EditCommand = new UICommand(Edit);
            RemoveCommand = new UICommand(Remove);

            // Runs once here so that, with no entity yet, New starts enabled and Edit and Remove
            // start disabled.
            UpdateActionAvailability();
        }

        protected override void OnEntityChanged() {
            base.OnEntityChanged();
            // Reloads the disks for the new VM before availability is recomputed against it.
            SearchCommand.Execute();
            UpdateActionAvailability();
        }

        protected override void Search() {
            if (Entity != null) {
                base.Search();
            }
        }

        protected override void SyncSearch() {
            if (Entity != null) {
                base.SyncSearch();

                VdcQueryReturnValue dnd = Frontend.RunQuery(VdcQueryType.GetAllDisksByVmId, new GetAllDisksByVmIdParameters(Entity.vm_guid));
                if (dnd != null && dnd.Succeeded) {
                    // The query yields a List<IVdcQueryable>, and each element is cast to
                    // DiskImage. A null or failed result sets an empty list, so the previous VM's
                    // disks are not left on screen.
                    Items = ((List<IVdcQueryable>)dnd.ReturnValue).Cast<DiskImage>().ToList();
                }
                else {
                    Items = new List<DiskImage>();
                }
            }
        }

        protected override void AsyncSearch() {
            if (Entity != null) {
                base.AsyncSearch();
                ObservableCollection<IVdcQueryable> items;
                // RegisterQuery hands back the collection through 'out' and returns an id, which
                // is kept in AsyncSearchId. Items is bound to that collection.
                AsyncSearchId = Frontend.RegisterQuery(VdcQueryType.GetAllDisksByVmId, new GetAllDisksByVmIdParameters(Entity.vm_guid), out items);
                Items = items;
            }
        }

        private void New() {
            if (Entity != null) {
                List<DiskImage> diskList = Items != null ? Items.Cast<DiskImage>().ToList() : new List<DiskImage>();
                // True when the VM has any disk at all, whether or not it is bootable. This flag
                // decides the default preset and whether the domain picker is shown.
                bool hasBootableDisk = diskList.Count > 0;

                DiskModel model = Container.Resolve<DiskModel>();
                Window = model;
                model.Title = "New Virtual Disk";
                model.IsNew = true;

                // Once the VM has disks, the domain picker is hidden and the domain is taken from
                // the existing disks.
                model.StorageDomain.SetIsAvailable(!hasBootableDisk);      // StorageDomain is relevant in New Mode only
                IEnumerable<storage_domains> storageDomains = DataProvider.GetStorageDomainList(Entity.storage_pool_id).Where(a => a.storage_domain_type != StorageDomainType.ISO && a.storage_domain_type != StorageDomainType.ImportExport && a.status == StorageDomainStatus.Active);     // filter out ISO, export and non-active domains (don't allow new disks)
                model.StorageDomain.Items = storageDomains;
                // For example, a VM with two disks gets the domain found from its disk list. A VM
                // with no disks gets the first active data domain, or null if the filtered list is
                // empty.
                storage_domains storageDomain = hasBootableDisk ? DataProvider.GetStorageDomainByDiskList(Items) : storageDomains.FirstOrDefault();
                model.StorageDomain.SelectedItem = storageDomain;
                if (model.StorageDomain != null && model.StorageDomain.SelectedItem != null) {
                    // The wipe-after-delete default depends on the storage type. New passes true
                    // here and Edit passes false.
                    DataProvider.GetWipeAfterDeleteDefaultsByStorageType(((storage_domains)model.StorageDomain.SelectedItem).storage_type, model.WipeAfterDelete, true);
                }

                // Storage type 0 is used for the preset lookup when no domain is selected.
                List<DiskImageBase> presets = DataProvider.GetDiskPresetList(Entity.vm_type, model.StorageDomain.SelectedItem == null ? 0 : storageDomain.storage_type);
                model.Preset.Items = presets;
                // A VM's first disk defaults to a System preset and later disks to a Data preset.
                // The selection is null if no preset of that type exists.
                model.Preset.SelectedItem = hasBootableDisk ? presets.FirstOrDefault(a => a.disk_type == DiskType.Data) : presets.FirstOrDefault(a => a.disk_type == DiskType.System);

                model.Interface.Items = DataProvider.GetDiskInterfaceList(Entity.vm_os, DataProvider.GetClusterById(Entity.vds_group_id).compatibility_version);
                model.Interface.SelectedItem = DataProvider.GetDefaultDiskInterface(Entity.vm_os, diskList);

                // Checks the boot flag itself, unlike hasBootableDisk, which only counts disks.
                bool isBootableDiskExist = diskList.Any(a => a.boot);
                model.IsBootable.Entity = !isBootableDiskExist;
                if (isBootableDiskExist) {
                    model.IsBootable.SetIsChangable(false);
                    model.IsBootable.GetChangeProhibitionReasons().Add("There can be only one bootable disk defined.");
                }

                List<UICommand> notifyCommands = new List<UICommand>();
                // Two cases block creation: there is no eligible domain, or the VM has disks and
                // their domain was found but is not active. That domain may be inactive even when
                // the filtered list is not empty, because it is not taken from that list.
                if (storageDomains.Count() == 0 || (hasBootableDisk && storageDomain != null && storageDomain.status != StorageDomainStatus.Active)) {
                    string message = "There is no active Storage Domain to create the Disk in. Please activate a Storage Domain.";

                    // For an existing VM disk, the message names the domain when its name is known
                    // and falls back to a generic error otherwise.
                    if (hasBootableDisk) {
                        message = "Error in retrieving the relevant Storage Domain.";
                        if (storageDomain != null && storageDomain.storage_name != null) {
                            message = string.Format("'{0}' Storage Domain is not active. Please activate it.", storageDomain.storage_name);
                        }
                    }

                    MessageDecorator.SetMessage(model, message);
                    MessageDecorator.SetHasMessage(model, true);
                    // Only a Close command is offered, so OnSave cannot run from this dialog.
                    notifyCommands.Add(new UICommand(Cancel) { Title = "Close", IsDefault = true, IsCancel = true });
                }
                else {
                    notifyCommands.Add(new UICommand(OnSave) { Title = "OK", IsDefault = true });
                    notifyCommands.Add(new UICommand(Cancel) { Title = "Cancel", IsCancel = true });
                }

                WindowDecorator.SetIsOpen(model, true);
                WindowDecorator.SetCommands(model, notifyCommands);
            }
        }

        private void Edit() {
            if (Entity != null) {
                // Assumes exactly one selected disk, which UpdateActionAvailability enforces
                // before Edit is enabled.
                DiskImage disk = (DiskImage)SelectedItem;
                List<DiskImage> diskList = Items != null ? Items.Cast<DiskImage>().ToList() : new List<DiskImage>();     // get all disks of the entity

                DiskModel model = Container.Resolve<DiskModel>();
                Window = model;
                model.Title = "Edit Virtual Disk";
                // Storage domain and size are fixed for an existing disk.
                model.StorageDomain.SetIsAvailable(false);
                model.Size.Entity = disk.SizeInGigabytes;
                model.Size.SetIsChangable(false);
                storage_domains storageDomain = DataProvider.GetStorageDomainByDisk(disk);
                model.StorageDomain.SelectedItem = storageDomain;
                List<DiskImageBase> presets = DataProvider.GetDiskPresetList(Entity.vm_type, model.StorageDomain.SelectedItem == null ? 0 : storageDomain.storage_type);
                model.Preset.Items = presets;
                model.Preset.SelectedItem = presets.FirstOrDefault(a => a.disk_type == disk.disk_type);
                model.Preset.SetIsChangable(false);
                // VolumeType.Items is read as a Translator, and the selected value is the key
                // whose VolumeType equals the disk's volume type.
                Translator volumeTypes = (Translator)(object)model.VolumeType.Items;
                model.VolumeType.SelectedItem = volumeTypes.FirstOrDefault(a => (VolumeType)a.Key == disk.volume_type).Key;
                model.VolumeType.SetIsChangable(false);
                model.VolumeFormat = disk.volume_format;

                List<DiskInterface> interfaceList =
                    DataProvider.GetDiskInterfaceList(Entity.vm_os, DataProvider.GetClusterById(Entity.vds_group_id).compatibility_version).Cast<DiskInterface>().ToList();
                // If the cluster's compatibility version no longer offers the disk's current
                // interface, it is added so that the selection still matches a listed item.
                if (!interfaceList.Contains(disk.disk_interface))
                {
                    interfaceList.Add(disk.disk_interface);
                }
                    model.Interface.Items = interfaceList;
                 model.Interface.SelectedItem = disk.disk_interface;
                model.Interface.SetIsChangable(false);

                model.WipeAfterDelete.Entity = disk.wipe_after_delete;
                if (model.StorageDomain != null && model.StorageDomain.SelectedItem != null) {
                    DataProvider.GetWipeAfterDeleteDefaultsByStorageType(((storage_domains)model.StorageDomain.SelectedItem).storage_type, model.WipeAfterDelete, false);
                }

                // Only another disk's boot flag locks IsBootable, so the disk that is currently
                // bootable can still clear its own flag.
                DiskImage diskImage = diskList.FirstOrDefault(a => a.boot);         // check if bootable disk already exists
                if (diskImage != null && diskImage.image_guid != disk.image_guid) { // check if it is not the current disk
                    model.IsBootable.SetIsChangable(false);
                    model.IsBootable.GetChangeProhibitionReasons().Add("There can be only one bootable disk defined.");
                }
                model.IsBootable.Entity = disk.boot;

                WindowDecorator.SetIsOpen(model, true);
                WindowDecorator.SetCommands(model, new UICommand[]
                {
                    new UICommand(OnSave) {Title = "OK", IsDefault = true},
                    new UICommand(Cancel) {Title = "Cancel", IsCancel = true}
                });

            }
        }

        private void Remove() {
            ConfirmationModel model = Container.Resolve<ConfirmationModel>();
            Window = model;
            model.Title = "Remove Disk(s)";
            model.Message = "Disk(s)";
            // Shows one line per selected disk, built from its internal_drive_mapping.
            model.Items = SelectedItems.Cast<DiskImage>().Select(a => string.Format("Disk {0}", a.internal_drive_mapping));

            WindowDecorator.SetIsOpen(model, true);
            WindowDecorator.SetCommands(model, new UICommand[]
            {
                new UICommand(OnRemove) { Title = "OK", IsDefault = true },
                new UICommand(Cancel) { Title = "Cancel", IsCancel = true }
            });
        }

        private void OnSystemRemoveConfirm() { }

        private void OnRemove() {
            if (Entity != null) {
                // All selected disks go into a single RemoveDisksFromVm action as a list of
                // image_guid values.
                List<Guid> list = SelectedItems.Cast<DiskImage>().Select(a => a.image_guid).ToList();
                Frontend.RunAction(VdcActionType.RemoveDisksFromVm, new RemoveDisksFromVmParameters(Entity.vm_guid, list));
            }
            // Closes the confirmation dialog even when there is no entity.
            Cancel();
        }

        private void OnSave() {
            if (Entity != null) {
                DiskModel model = (DiskModel)Window;
                // On validation failure this returns before Cancel, so the dialog stays open for
                // correction.
                if (!model.Validate()) {
                    return;
                }

                storage_domains storageDomain = (storage_domains)model.StorageDomain.SelectedItem;

                // In edit mode the selected DiskImage object itself is modified before it is sent.
                DiskImage disk = model.IsNew ? new DiskImage() : (DiskImage)SelectedItem;
                disk.SizeInGigabytes = Convert.ToInt32(model.Size.Entity);
                disk.disk_type = ((DiskImageBase)model.Preset.SelectedItem).disk_type;
                disk.disk_interface = (DiskInterface)model.Interface.SelectedItem;
                disk.volume_type = (VolumeType)model.VolumeType.SelectedItem;
                disk.volume_format = model.VolumeFormat;
                disk.wipe_after_delete = (bool)model.WipeAfterDelete.Entity;
                disk.boot = (bool)model.IsBootable.Entity;
                // Error propagation is set to Off for both new and edited disks.
                disk.propagate_errors = PropagateErrors.Off;

                if (model.IsNew) {
                    // A new disk goes to the domain selected in the dialog through
                    // StorageDomainId. For an existing VM disk that is the domain derived in New.
                    Frontend.RunMultipleActions(VdcActionType.AddDiskToVm,
                        new List<VdcActionParametersBase> { new AddDiskToVmParameters(Entity.vm_guid, disk) { StorageDomainId = storageDomain.id } });
                }
                else {
                    Frontend.RunMultipleActions(VdcActionType.UpdateVmDisk,
                        new List<VdcActionParametersBase> { new UpdateVmDiskParameters(Entity.vm_guid, disk.image_guid, disk) });
                }
            }
            Cancel();
        }

        /// <summary>
        /// Does nothing when no dialog is open, so a second call is harmless.
        /// </summary>
        private void Cancel() {
            if (Window != null) {
                WindowDecorator.SetIsOpen(Window, false);
                Window = null;
            }
        }

        protected override void OnSelectedItemChanged() {
            base.OnSelectedItemChanged();
            UpdateActionAvailability();
        }

        protected override void SelectedItemsChanged() {
            base.SelectedItemsChanged();
            UpdateActionAvailability();
        }

        protected override void EntityPropertyChanged(object sender, PropertyChangedEventArgs e) {
            base.EntityPropertyChanged(sender, e);
            // Only a status change matters, because availability depends on whether the VM is
            // Down.
            if (e.PropertyName == "status") {
                UpdateActionAvailability();
            }
        }

        private void UpdateActionAvailability() {
            bool isVmDown = Entity != null && Entity.status == VMStatus.Down;
            // Since && binds tighter than ||, this reads as (Entity != null && isVmDown) || Entity
            // == null. New is therefore enabled with no VM, but then New itself does nothing.
            NewCommand.IsExecutionAllowed = Entity != null && isVmDown == true || Entity == null;
            // Needs exactly one selected disk and a Down VM. For example, two selected disks give
            // false, and one selected disk on a running VM also gives false.
            EditCommand.IsExecutionAllowed = SelectedItem == null || SelectedItems == null || SelectedItems.Count != 1 ? false : isVmDown;
            // Unlike Edit, Remove allows several selected disks, but still needs a Down VM.
            RemoveCommand.IsExecutionAllowed = SelectedItems == null || SelectedItems.Count <= 0 ? false : isVmDown;
        }

    }
}
