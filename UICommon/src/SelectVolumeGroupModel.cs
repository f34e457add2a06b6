/*
 * Lets the user pick a volume group reported by a host, and connect further SAN targets first.
 * Connect opens a DiscoverTargetsModel dialog seeded with the current Targets. Its OK command,
 * OnConnect, adds only targets not yet known and re-runs Refresh when any were added. Cancel
 * closes whatever dialog Window holds. Refresh queries the host's volume group list on a
 * background task, then on the UI thread turns the matching storage domains into VolumeGroupModel
 * items. Validate always records whether an item is selected, but only a new model fails when none
 * is.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Unity;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcFrontend;

namespace UI.Common
{
    public class SelectVolumeGroupModel : ListModel, IStorageModel
    {
        public UICommand RefreshCommand { get; private set; }
        public UICommand ConnectCommand { get; private set; }

        public bool IsNew { get; set; }
        public VDS Host { get; set; }
        public storage_domains Storage { get; set; }
        public bool IsImport { get; set; }
        public StorageDomainType DomainType { get; set; }

        /// <summary>
        /// Holds the dialog that is open now; OnConnect casts it to DiscoverTargetsModel, so it
        /// must still be the one Connect put here.
        /// </summary>
        public Model Window { get; set; }
        public StorageType StorageType { get; set; }

        private IList<SanTargetModel> targets;
        public IList<SanTargetModel> Targets
        {
            get { return targets; }
            set
            {
                if (targets != value)
                {
                    targets = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Targets"));
                }
            }
        }

        private bool isRefreshing;
        public bool IsRefreshing
        {
            get
            {
                return isRefreshing;
            }
            set
            {
                if (isRefreshing != value)
                {
                    isRefreshing = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("IsRefreshing"));
                }
            }
        }

        public SelectVolumeGroupModel(Unity.IUnityContainer container) : base(container)
        {
            Title = "Use Preconfigured Volume Group";

            RefreshCommand = new UICommand(new Action(Refresh));
            ConnectCommand = new UICommand(new Action(Connect));

            // An ObservableCollection raises collection-change notifications, so targets added
            // later by OnConnect show up without reassigning the property.
            Targets = new System.Collections.ObjectModel.ObservableCollection<SanTargetModel>();
        }

        void Connect()
        {
            var connectTargetsModel = Container.Resolve<DiscoverTargetsModel>();
            Window = connectTargetsModel;

            connectTargetsModel.Title = "Connect to Targets";
            connectTargetsModel.Host = Host;

            // Copies the known targets into the dialog so it opens with them already listed as
            // connected.
            Targets.Each(connectTargetsModel.ConnectedTargets.Add);

            WindowDecorator.SetIsOpen(connectTargetsModel, true);

            WindowDecorator.SetCommands(connectTargetsModel, new[]
            {
                new UICommand(OnConnect) { Title = "OK", IsDefault = true },
                new UICommand(Cancel) { Title = "Cancel", IsCancel = true }
            });
        }

        private void OnConnect()
        {
            var connectTargetsModel = (DiscoverTargetsModel)Window;
            // A target counts as new only when no existing one matches on all of name, address and
            // port. If Targets holds A and the dialog returns A and B, only B is added.
            var newTargets = connectTargetsModel.ConnectedTargets.Where(a => !Targets.Any(b => b.Name == a.Name && b.Address == a.Address && b.Port == a.Port)).ToList();

            if (newTargets.Count > 0)
            {
                newTargets.Each(Targets.Add);
                // The list is re-queried only when something was added; Refresh itself returns
                // without doing anything while Host is null.
                RefreshCommand.Execute();
            }

            // The dialog closes whether or not any target was new.
            Cancel();
        }

        public void Cancel()
        {
            if (Window != null)
            {
                WindowDecorator.SetIsOpen(Window, false);
                Window = null;
            }
        }

        void Refresh()
        {
            if (Host == null)
            {
                return;
            }

            // Clears the old list first so stale volume groups are not shown while the query runs.
            Items = null;
            IsRefreshing = true;
            Task.Create(() =>
                {
                    var returnValue = Frontend.RunQuery(VdcQueryType.GetVgList, new VdsIdParametersBase(Host.vds_id));

                    // Results are applied on the UI thread. IsRefreshing is reset even when the
                    // query fails, and Items then stays null.
                    TaskContext.InvokeUIThread(() =>
                    {
                        if (returnValue != null && returnValue.Succeeded)
                        {
                            var list = (List<storage_domains>)returnValue.ReturnValue;

                            // NFS domains are kept as well as those of the chosen StorageType. A
                            // missing available size becomes 0.
                            Items = list
                                .Where(a => a.storage_type == StorageType || a.storage_type == VdcDAL.StorageType.NFS)
                                .Select(a => new VolumeGroupModel
                                                    {
                                                        Host = Host,
                                                        Name = a.storage_name,
                                                        Storage = a.storage,
                                                        Size = a.available_disk_size.GetValueOrDefault()
                                                    })
                                .ToList();
                        }

                        IsRefreshing = false;
                    });

                }).Run();

        }

        public bool Validate()
        {
            ValidationDecorator.SetIsValid(this, !(SelectedItem == null));

            // When not new, the validity flag is still set, but true is returned so having no
            // selection is accepted.
            return !IsNew || ValidationDecorator.GetIsValid(this);
        }
    }
}
