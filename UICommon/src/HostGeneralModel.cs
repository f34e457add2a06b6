/*
 * Backs the general view of a single host: it derives free memory and a set of alert flags from
 * the host entity, and offers commands to commit network changes, reinstall or upgrade the host,
 * and edit it. Alerts are recomputed when the entity is replaced and when a few of its properties
 * change. Install opens an InstallModel in Window, with OK bound to OnInstall and Cancel to
 * Cancel; OnInstall sends an update action and closes the window only on success. EditHost borrows
 * the host list model's edit dialog and takes over its window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

using Unity;

using VdcDAL;
using VdcFrontend;
using VdcCommon;
using VdcCommon.VdcAction;


namespace UI.Common
{
    public class HostGeneralModel : EntityModel
    {
        public UICommand SaveNICsConfigCommand { get; private set; }
        public UICommand InstallCommand { get; private set; }
        public UICommand EditHostCommand { get; private set; }

        /// <summary>
        /// Null until both physical memory and usage percent are known for the current entity.
        /// </summary>
        private int? freeMemory;

        /// <summary>
        /// Cached manager version, fetched on the first alert update and reused for later hosts.
        /// </summary>
        private Version vdcVer;

        /// <summary>
        /// The dialog currently shown for this host, or null; Cancel closes it and clears it.
        /// </summary>
        public Model Window { get; protected set; }

        /// <summary>
        /// Narrows the base entity to VDS; it reads as null if the entity is another type.
        /// </summary>
        public VDS Entity
        {
            get { return base.Entity as VDS; }
            set { base.Entity = value; }
        }

        public int? FreeMemory
        {
            get { return freeMemory; }
            set
            {
                if (freeMemory != value)
                {
                    freeMemory = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("FreeMemory"));
                }
            }
        }

        private bool hasAnyAlert;
        public bool HasAnyAlert
        {
            get { return hasAnyAlert; }
            set
            {
                if (hasAnyAlert != value)
                {
                    hasAnyAlert = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("HasAnyAlert"));
                }
            }
        }

        private bool hasUpgradeAlert;
        public bool HasUpgradeAlert
        {
            get { return hasUpgradeAlert; }
            set
            {
                if (hasUpgradeAlert != value)
                {
                    hasUpgradeAlert = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("HasUpgradeAlert"));
                }
            }
        }

        private bool hasManualFenceAlert;
        public bool HasManualFenceAlert
        {
            get { return hasManualFenceAlert; }
            set
            {
                if (hasManualFenceAlert != value)
                {
                    hasManualFenceAlert = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("HasManualFenceAlert"));
                }
            }
        }

        private bool hasNoPowerManagementAlert;
        public bool HasNoPowerManagementAlert
        {
            get { return hasNoPowerManagementAlert; }
            set
            {
                if (hasNoPowerManagementAlert != value)
                {
                    hasNoPowerManagementAlert = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("HasNoPowerManagementAlert"));
                }
            }
        }

        private bool hasReinstallAlertNonResponsive;
        public bool HasReinstallAlertNonResponsive
        {
            get { return hasReinstallAlertNonResponsive; }
            set
            {
                if (hasReinstallAlertNonResponsive != value)
                {
                    hasReinstallAlertNonResponsive = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("HasReinstallAlertNonResponsive"));
                }
            }
        }

        private bool hasReinstallAlertMaintenance;
        public bool HasReinstallAlertMaintenance
        {
            get { return hasReinstallAlertMaintenance; }
            set
            {
                if (hasReinstallAlertMaintenance != value)
                {
                    hasReinstallAlertMaintenance = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("HasReinstallAlertMaintenance"));
                }
            }
        }

        private bool hasNICsAlert;
        public bool HasNICsAlert
        {
            get { return hasNICsAlert; }
            set
            {
                if (hasNICsAlert != value)
                {
                    hasNICsAlert = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("HasNICsAlert"));
                }
            }
        }

        /// <summary>
        /// Commands are created here; their execution flags are later adjusted by UpdateAlerts.
        /// </summary>
        public HostGeneralModel(IUnityContainer container)
            : base(container)
        {
            Title = "General";
            SaveNICsConfigCommand = new UICommand(SaveNICsConfig);
            InstallCommand = new UICommand(Install);
            EditHostCommand = new UICommand(EditHost);
        }

        private void SaveNICsConfig()
        {
            // The commit is sent as a single-item batch holding only this host's id.
            Frontend.RunMultipleActions(VdcActionType.CommitNetworkChanges, new List<VdcActionParametersBase> { new VdsActionParameters(Entity.vds_id) });
        }

        /// <summary>
        /// Both install inputs are hidden first, and then only the one matching the host type is
        /// shown, so the dialog never offers both.
        /// </summary>
        private void Install()
        {
            InstallModel installModel = Container.Resolve<InstallModel>();
            Window = installModel;
            installModel.Title = "Install Host";


            installModel.oVirtISO.IsAvailable = false;
            installModel.RootPassword.IsAvailable = false;
            if (Entity.vds_type == VDSType.oVirtNode)
            {
                // Node hosts pick an ISO image; the first one is preselected, or null when the
                // list is empty.
                List<string> oVirtISOsList = DataProvider.GetoVirtISOsList();
                installModel.oVirtISO.Options = oVirtISOsList;
                installModel.oVirtISO.Value = oVirtISOsList.FirstOrDefault();
                installModel.oVirtISO.IsAvailable = true;
                installModel.oVirtISO.IsChangeAllowed = true;
            }
            else
            {
                // Any other host type asks for the root password instead of an image.
                installModel.RootPassword.IsAvailable = true;
                installModel.RootPassword.IsChangeAllowed = true;
            }


            // Opening the window and wiring its buttons happen after the fields are set, so the
            // dialog appears already configured.
            WindowDecorator.SetIsOpen(installModel, true);
            WindowDecorator.SetCommands(installModel,
                new UICommand(OnInstall) { Title = "OK", IsDefault = true },
                new UICommand(Cancel) { Title = "Cancel", IsCancel = true }
                );
        }

        private void EditHost()
        {
            // Reuses the host list model's edit flow by selecting this host there, then adopts the
            // window it opens so Cancel can close it.
            HostListModel hostListModel = Container.Resolve<HostListModel>();
            hostListModel.SelectedItem = Entity;
            hostListModel.EditWithPMemphasis();
            Window = hostListModel.Window;
        }

        /// <summary>
        /// Runs from the install dialog's OK button and expects Window to still hold that
        /// InstallModel; the cast throws otherwise.
        /// </summary>
        private void OnInstall()
        {
            InstallModel model = (InstallModel)Window;
            bool oVirt = Entity.vds_type == VDSType.oVirtNode;

            // Validation depends on host type; on failure the dialog stays open so the user can
            // correct it.
            if (!model.Validate(oVirt))
                return;

            VdcActionType actionType = VdcActionType.UpdateVds;

            // Reinstall is sent as an update of the host's static data together with the entered
            // root password and the current fencing options.
            UpdateVdsActionParameters parameters =
                new UpdateVdsActionParameters(Entity.StaticData, (string)model.RootPassword.Value, true, Entity.VdsFencingOptions);
            parameters.ForceSynconized = true;
            parameters.IsReinstallOrUpgrade = true;
            // The ISO file name is sent only for node hosts; other types send null.
            parameters.oVirtIsoFile = oVirt ? (string)model.oVirtISO.Value : null;
            VdcReturnValueBase retVal = Frontend.RunAction(actionType, parameters);


            // A null result or a failed action leaves the dialog open.
            if (retVal != null && retVal.Succeeded)
            {
                this.Cancel();
            }
        }

        /// <summary>
        /// Falls back to an empty version object when the host lookup returns null, so callers can
        /// read FullVersion without a null check on the host.
        /// </summary>
        private VdsVersion GetHostVersion(int hostId)
        {
            VDS host = DataProvider.GetHostById(hostId);
            return (host == null) ? new VdsVersion() : host.Version;
        }

        /// <summary>
        /// Safe to call repeatedly: a second call finds Window null and does nothing.
        /// </summary>
        protected void Cancel()
        {
            if (Window != null)
            {
                WindowDecorator.SetIsOpen(Window, false);
                Window = null;
            }
        }

        protected override void OnEntityChanged()
        {
            base.OnEntityChanged();

            // Cleared first so a host with missing memory data never shows the previous host's
            // value.
            FreeMemory = null;

            if (Entity != null)
            {
                UpdateAlerts();

                if (Entity.physical_mem_mb != null && Entity.usage_mem_percent != null)
                {
                    // The arithmetic is integer, so the per-cent unit is truncated: 8050 MB at 25%
                    // gives 8050 - (80 * 25) = 6050 MB rather than 6037.
                    FreeMemory = Entity.physical_mem_mb - ((Entity.physical_mem_mb / 100) * Entity.usage_mem_percent);
                }
            }
        }

        protected override void EntityPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.EntityPropertyChanged(sender, e);

            // Only these four entity properties trigger a refresh; changes to any other property
            // leave the alert flags as they were.
            if (e.PropertyName == "net_config_dirty"
            || e.PropertyName == "status"
            || e.PropertyName == "spm_status"
            || e.PropertyName == "vm_active")
            {
                UpdateAlerts();
            }
        }

        /// <summary>
        /// Recomputes every flag from scratch for the current, non-null Entity; each flag is reset
        /// to false and then set again, so listeners can see a brief false before the final value.
        /// </summary>
        private void UpdateAlerts()
        {
            HasAnyAlert = false;
            HasUpgradeAlert = false;
            HasManualFenceAlert = false;
            HasNoPowerManagementAlert = false;
            HasReinstallAlertNonResponsive = false;
            HasReinstallAlertMaintenance = false;
            HasNICsAlert = false;

            // Install is re-enabled here; in UICommand, switching it from disallowed to allowed
            // also clears any earlier prohibition reasons.
            InstallCommand.IsExecutionAllowed = true;
            EditHostCommand.IsExecutionAllowed = VdcActionUtils.CanExecute(new List<VDS> { Entity }, typeof(VDS), VdcActionType.UpdateVds);

            HasNICsAlert = Entity.net_config_dirty.GetValueOrDefault();
            // A non-responsive host without power management that still runs VMs or is the storage
            // pool manager needs manual fencing; that alert replaces the plain no-power-management
            // alert.
            if (Entity.status == VDSStatus.NonResponsive && !Entity.pm_enabled &&
               (Entity.vm_active > 0 || Entity.spm_status == VdsSpmStatus.SPM))
            {
                HasManualFenceAlert = true;
            }
            else if (!Entity.pm_enabled)
            {
                HasNoPowerManagementAlert = true;
            }

            // Fetched once and kept for the life of this model.
            if (vdcVer == null)
            {
                vdcVer = DataProvider.GetVdcVersion();
            }

            VdsVersion hostVer = GetHostVersion(Entity.vds_id);

            // These branches are exclusive: a non-responsive or pending host gets only the
            // reinstall alert, and the upgrade check runs only when neither reinstall case
            // applies.
            if (Entity.status == VDSStatus.NonResponsive || Entity.status == VDSStatus.PendingApproval)
            {
                HasReinstallAlertNonResponsive = true;
            }
            else if (Entity.status == VDSStatus.Maintenance)
            {
                HasReinstallAlertMaintenance = true;
            }
            else if (Entity.vds_type == VDSType.oVirtNode
                && hostVer.FullVersion != null
                && hostVer.FullVersion < vdcVer
                && DataProvider.GetoVirtISOsList().Count > 0)
            {
                HasUpgradeAlert = true;
                // Install stays allowed only outside these busy or running states; for example, a
                // host in Up state gets the alert, but its Install command is disabled with a
                // reason.
                InstallCommand.IsExecutionAllowed = Entity.status != VDSStatus.Up
                                                     && Entity.status != VDSStatus.Installing
                                                     && Entity.status != VDSStatus.InstallFailed
                                                     && Entity.status != VDSStatus.Reboot
                                                     && Entity.status != VDSStatus.PreparingForMaintenance
                                                     && Entity.status != VDSStatus.Kdumping;
                if (!InstallCommand.IsExecutionAllowed)
                {
                    InstallCommand.ExecuteProhibitionReasons.Add("Switch to maintenance mode to enable Upgrade.");
                }
            }
            // Computed last, after every individual flag has its final value.
            HasAnyAlert = HasNICsAlert
                || HasUpgradeAlert
                || HasManualFenceAlert
                || HasNoPowerManagementAlert
                || HasReinstallAlertNonResponsive
                || HasReinstallAlertMaintenance;
        }
    }
}
