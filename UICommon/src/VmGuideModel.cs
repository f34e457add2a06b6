/*
 * Guides setup of one VM by offering to add a network interface or a disk. Whenever the VM
 * changes, UpdateOptions rebuilds the action lists, making an action compulsory when the VM has
 * none of that item and usually optional otherwise. Running an action hides the guide and opens a
 * dialog model kept in Window. On OK the dialog is validated and one backend action runs; on
 * success Cancel closes the dialog and reopens the guide, and PostAction rebuilds the lists.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Collections.Generic;

using Unity;
using VdcDAL;
using VdcCommon.VdcAction;
using VdcFrontend;

namespace UI.Common
{

    public class VmGuideModel : GuideModel
    {
        /// <summary>
        /// The open dialog model; Cancel closes whatever it holds and then clears it.
        /// </summary>
        Model window;
        public Model Window
        {
            get { return window; }
            set
            {
                if (window != value)
                {
                    window = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Window"));
                }
            }
        }

        /// <summary>
        /// These strings serve as both Name and Title of the actions built in UpdateOptions.
        /// </summary>
        public readonly string VmConfigureNetworkInterfacesAction = "Configure Network Interfaces";
        public readonly string VmAddAnotherNetworkInterfaceAction = "Add another Network Interface";
        public readonly string VmConfigureVirtualDisksAction = "Configure Virtual Disks";
        public readonly string VmAddAnotherVirtualDiskAction = "Add another Virtual Disk";

        public VM Entity
        {
            get { return base.Entity as VM; }
            set { base.Entity = value; }
        }

        public VmGuideModel(IUnityContainer container)
            : base(container)
        {
        }

        #region Proeprties

        protected override void OnEntityChanged()
        {
            base.OnEntityChanged();

            UpdateOptions();
        }

        #endregion

        #region Methods

        void UpdateOptions()
        {
            // Clear actions.
            CompulsoryActions.Clear();
            // Both lists are cleared in place rather than replaced, so the collections made by the
            // base constructor stay bound and no list property change is raised.
            OptionalActions.Clear();

            if (Entity != null)
            {
                // Init ADD NETWORK INTERFACE action.
                GuideAction networkAction = new GuideAction(AddNetworkViaGuide);
                // A VM with no NICs gets the compulsory configure action and otherwise the
                // optional add-another action; the same callback backs both.
                var networks = DataProvider.GetVmNicList(Entity.vm_guid);
                if (networks.Count == 0)
                {
                    networkAction.Name = networkAction.Title = VmConfigureNetworkInterfacesAction;
                    CompulsoryActions.Add(networkAction);
                }
                else
                {
                    networkAction.Name = networkAction.Title = VmAddAnotherNetworkInterfaceAction;
                    OptionalActions.Add(networkAction);
                }

                // Init ADD DISK action.
                GuideAction diskAction = new GuideAction(AddDiskViaGuide);
                var disks = DataProvider.GetVmDiskList(Entity.vm_guid);
                // For a Windows VM the disk action is left out once it has three or more IDE
                // disks; two IDE disks still allow one more, since 2 <= 2. A VM with any other OS
                // gets the optional action.
                if (disks.Count == 0)
                {
                    diskAction.Name = diskAction.Title = VmConfigureVirtualDisksAction;
                    CompulsoryActions.Add(diskAction);
                }
                else if (Entity.vm_os != VmOsType.Windows ||
                      disks.Count(a => a.disk_interface == DiskInterface.IDE) <= 2 /* IDE-Related Windows limitation */)
                {
                    diskAction.Name = diskAction.Title = VmAddAnotherVirtualDiskAction;
                    OptionalActions.Add(diskAction);
                }
            }
        }

        void AddNetworkViaGuide()
        {
            if (Entity != null)
            {
                // Hide Guide.
                WindowDecorator.SetIsOpen(this, false);

                // The guide stays hidden while the dialog is open, and Cancel shows it again.
                var nics = DataProvider.GetVmNicList(Entity.vm_guid);
                // Whether the VM had no NICs yet is passed to GetDefaultNicType along with the OS.
                var size = nics.Count;
                var name = DataProvider.GetNewNicName(nics);
                // Only operational networks of the VM's cluster are offered, and the first is
                // preselected; with none, the value starts as null.
                var networks = DataProvider.GetNetworkList(Entity.vds_group_id).Where(a => a.Status == NetworkStatus.Operational).ToList();

                VmInterfaceModel model = Container.Resolve<VmInterfaceModel>();
                Window = model;
                model.Title = "New Network Interface";
                model.IsNew = true;

                model.Network.Options = networks;
                model.Network.Value = networks.Count > 0 ? networks.First() : null;
                model.NicType.Options = DataProvider.GetNicTypeList(Entity.vm_os);
                model.NicType.Value = DataProvider.GetDefaultNicType(Entity.vm_os, size == 0);
                model.Name.Value = name;
                // MAC entry is disabled here, so OnAddNetworkViaGuide sends an empty MAC string;
                // an editable MAC would be sent in lower case, or as null when it has no value.
                model.MAC.IsChangeAllowed = false;

                // Display Window.
                WindowDecorator.SetIsOpen(model, true);
                WindowDecorator.SetCommands(model, new UICommand[]
                {
                    new UICommand(OnAddNetworkViaGuide) { Title = "OK", IsDefault = true },
                    new UICommand(Cancel) { Title = "Cancel", IsCancel = true }
                });
            }
        }

        void OnAddNetworkViaGuide()
        {
            if (Entity != null)
            {
                // If validation fails, the method returns with the dialog still open so the fields
                // can be corrected.
                var model = (VmInterfaceModel)Window;

                // Validate Input.
                if (!model.Validate())
                    return;

                // Add Network Interface.
                var returnValue = Frontend.RunAction(VdcActionType.AddVmInterface, new AddVmInterfaceParameters(Entity.vm_guid, new Interface()
                {
                    name = (string)model.Name.Value,
                    network_name = model.Network.ValueAs<network>().name,
                    type = Convert.ToInt32((VmInterfaceType)model.NicType.Value),
                    mac_addr = model.MAC.IsChangeAllowed ? ((string)model.MAC.Value == null ? null : ((string)model.MAC.Value).ToLower()) : string.Empty
                }));

                // If the action fails or returns null, the dialog stays open and the guide stays
                // hidden.
                if (returnValue != null && returnValue.Succeeded)
                {
                    // Close Window.
                    Cancel();

                    // Perform post-action.
                    PostAction();
                }
            }
            else
            {
                Cancel();
            }
        }

        void AddDiskViaGuide()
        {
            if (Entity != null)
            {
                // Hide Guide.
                WindowDecorator.SetIsOpen(this, false);

                var disks = DataProvider.GetVmDiskList(Entity.vm_guid);
                // Whether the VM already has disks decides the storage domain, the preset and
                // whether the domain can be changed.
                var any = disks.Count > 0;

                DiskModel model = Container.Resolve<DiskModel>();
                Window = model;
                model.Title = "New Virtual Disk";
                model.IsNew = true;

                // Only active domains that are neither ISO nor import/export are eligible to hold
                // the new disk.
                var sds = DataProvider.GetStorageDomainList(Entity.storage_pool_id).Where(a => (a.storage_domain_type != StorageDomainType.ISO && a.storage_domain_type != StorageDomainType.ImportExport)
                    && a.status == StorageDomainStatus.Active);
                model.StorageDomain.Items = sds;

                // A VM with disks is tied to the domain of its existing disks and the choice is
                // locked; otherwise the first eligible domain is preselected, or null if there is
                // none.
                var sd = any ? DataProvider.GetStorageDomainByDiskList(disks) : sds.FirstOrDefault();
                model.StorageDomain.SelectedItem = sd;
                model.StorageDomain.SetIsAvailable(!any);

                var presets = DataProvider.GetDiskPresetList(Entity.vm_type, model.StorageDomain.SelectedItem != null ? sd.storage_type : StorageType.UNKNOWN);
                model.Preset.Items = presets;
                // The first disk defaults to a system preset and any later disk to a data preset;
                // either is null when no such preset exists.
                model.Preset.SelectedItem = any ? presets.FirstOrDefault(a => a.disk_type == VdcDAL.DiskType.Data) : presets.FirstOrDefault(a => a.disk_type == VdcDAL.DiskType.System);
                model.Interface.Items = DataProvider.GetDiskInterfaceList(Entity.vm_os, DataProvider.GetClusterById(Entity.vds_group_id).compatibility_version);
                model.Interface.SelectedItem = DataProvider.GetDefaultDiskInterface(Entity.vm_os, disks);

                // Only one disk may be bootable: if one already is, the new disk defaults to
                // non-bootable and the flag is locked with a stated reason.
                var isBootAny = disks.Any(a => a.boot);
                model.IsBootable.Entity = !isBootAny;
                if (isBootAny)
                {
                    model.IsBootable.SetIsChangable(false);
                    model.IsBootable.GetChangeProhibitionReasons().Add("There can be only one bootable disk defined.");
                }

                var commands = new List<UICommand>();
                // With no eligible domain the dialog offers only Close plus a message; for a VM
                // with disks the message names its domain when that is known.
                if (sds.Count() == 0)
                {
                    string msg = "There is no active Storage Domain to create the Disk in. Please activate a Storage Domain.";
                    if (any)
                    {
                        msg = "Error in retrieving the relevant Storage Domain.";
                        if (sd != null && sd.storage_name != null) msg = string.Format("'{0}' Storage Domain is not active. Please activate it.", sd.storage_name);
                    }
                    MessageDecorator.SetMessage(model, msg);
                    MessageDecorator.SetHasMessage(model, true);
                    commands.Add(new UICommand(Cancel) { Title = "Close", IsDefault = true, IsCancel = true });
                }
                else
                {
                    commands.Add(new UICommand(OnAddDiskViaGuide) { Title = "OK", IsDefault = true });
                    commands.Add(new UICommand(Cancel) { Title = "Cancel", IsCancel = true });
                }

                // Display Window.
                WindowDecorator.SetIsOpen(model, true);
                WindowDecorator.SetCommands(model, commands);
            }
        }

        void OnAddDiskViaGuide()
        {
            if (Entity != null)
            {
                var model = (DiskModel)Window;

                // Validate Input.
                if (!model.Validate())
                    return;

                // Get destiation storage domain.
                var sd = (storage_domains)model.StorageDomain.SelectedItem;

                // Compose DiskImage (parameter).
                var disk = new DiskImage()
                {
                    SizeInGigabytes = Convert.ToInt32(model.Size.Entity),
                    disk_type = ((DiskImageBase)model.Preset.SelectedItem).disk_type,
                    disk_interface = (DiskInterface)model.Interface.SelectedItem,
                    volume_type = (VolumeType)model.VolumeType.SelectedItem,
                    volume_format = model.VolumeFormat,
                    wipe_after_delete = (bool)model.WipeAfterDelete.Entity,
                    boot = (bool)model.IsBootable.Entity,
                    propagate_errors = PropagateErrors.Off
                };

                // Size is converted to whole gigabytes, error propagation is set off, and the disk
                // goes into the domain chosen in the dialog, which for a VM with disks is the
                // locked domain of its existing disks.
                var returnValue = Frontend.RunAction(VdcActionType.AddDiskToVm, new AddDiskToVmParameters(Entity.vm_guid, disk)
                {
                    StorageDomainId = sd.id
                });

                if (returnValue != null && returnValue.Succeeded)
                {
                    // Close window.
                    Cancel();

                    // Perform post-action.
                    PostAction();
                }
            }
            else
            {
                Cancel();
            }
        }

        /// <summary>
        /// Reopens the guide and rebuilds the options, so a compulsory action that is now fulfilled
        /// turns optional; after the first NIC is added, Configure Network Interfaces becomes Add
        /// another Network Interface.
        /// </summary>
        void PostAction()
        {
            // Reopen guide.
            WindowDecorator.SetIsOpen(this, true);

            // Re-init options.
            UpdateOptions();
        }

        protected void Cancel()
        {
            // With no dialog open this does nothing; otherwise the dialog closes, Window is
            // cleared and the guide is shown again.
            if (Window != null)
            {
                WindowDecorator.SetIsOpen(Window, false);
                Window = null;
                WindowDecorator.SetIsOpen(this, true);
            }
        }

        #endregion

    }
}
