/*
 * Lets a user choose LUNs from a host's device list for a new storage domain. Refresh queries the
 * device list for Host and StorageType on a background task, then filters the result and fills
 * Items on the UI thread. Add and Remove move the LUNs marked selected between Items and
 * SelectedItems. Connect opens a target discovery dialog kept in Window; OnConnect reloads the
 * list if any target got connected, and Cancel closes the dialog. Validate requires a non-empty
 * SelectedItems, but only enforces it when IsNew.
 */
using System;
using Unity;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcCommon.VdcAction;
using VdcCommon;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Collections;

namespace UI.Common
{
    public class BuildVolumeGroupModel : ListModel, IStorageModel
    {
        public UICommand RefreshCommand { get; private set; }
        public UICommand ConnectCommand { get; private set; }
        public UICommand AddCommand { get; private set; }
        public UICommand RemoveCommand { get; private set; }
        public bool IsNew { get; set; }
        public VDS Host { get; set; }
        public bool IsImport { get; set; }
        public StorageDomainType DomainType { get; set; }
        public Model Window { get; set; }

        /// <summary>
        /// Hides the base property to expose it as a non-generic IList, so LunModel instances can
        /// be added and removed directly; the getter yields null if the base collection does not
        /// implement IList.
        /// </summary>
        new public IList Items
        {
            get { return base.Items as IList; }
            set { base.Items = value; }
        }
        storage_domains storage;
        public storage_domains Storage
        {
            get { return storage; }
            set
            {
                if (storage != value)
                {
                    storage = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Storage"));
                }
            }
        }
        bool isRefreshing;
        public bool IsRefreshing
        {
            get { return isRefreshing; }
            set
            {
                if (isRefreshing != value)
                {
                    isRefreshing = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("IsRefreshing"));
                }
            }
        }

        /// <summary>
        /// Items and SelectedItems start as empty ObservableCollection&lt;LunModel&gt;; Add, Remove
        /// and Refresh rely on both being non-null and holding only LunModel, since they
        /// Cast&lt;LunModel&gt;.
        /// </summary>
        public BuildVolumeGroupModel(IUnityContainer container) : base(container)
        {
            Title = "Build New Domain";
            RefreshCommand = new UICommand(Refresh);
            ConnectCommand = new UICommand(Connect);
            AddCommand = new UICommand(Add);
            RemoveCommand = new UICommand(Remove);

            Items = new System.Collections.ObjectModel.ObservableCollection<LunModel>();
            SelectedItems = new System.Collections.ObjectModel.ObservableCollection<LunModel>();
        }

        void Add()
        {
            // ToList snapshots the marked LUNs before any removal, because removing from Items
            // while the Where query still enumerates it would throw. Example: Items A, B, C with B
            // and C marked leaves Items as A and appends B, C to SelectedItems; their selection
            // marks are not cleared.
            List<LunModel> list = Items.Cast<LunModel>().Where(Selector.GetIsSelected).ToList();
            list.Each(a => { Items.Remove(a); });
            list.Each(a => { SelectedItems.Add(a); });
        }

        void Remove()
        {
            // Mirror of Add: LUNs marked in SelectedItems are snapshotted first, then moved back
            // to the end of Items.
            List<LunModel> list = SelectedItems.Cast<LunModel>().Where(Selector.GetIsSelected).ToList();
            list.Each(a => { SelectedItems.Remove(a); });
            list.Each(a => { Items.Add(a); });
        }

        void Connect()
        {
            DiscoverTargetsModel window = Container.Resolve<DiscoverTargetsModel>();
            // Window is stored so OnConnect and Cancel can reach the dialog later; both dialog
            // buttons call back into this model.
            Window = window;
            window.Title = "Connect to Targets";
            window.Host = Host;
            WindowDecorator.SetIsOpen(window, true);

            IEnumerable<UICommand> commands = new List<UICommand>
                                                     {
                                                         new UICommand(OnConnect) { Title = "OK", IsDefault = true },
                                                         new UICommand(Cancel) { Title = "Cancel", IsCancel = true },
                                                     };
            WindowDecorator.SetCommands(window, commands);
        }

        void OnConnect()
        {
            // The cast assumes Window still holds the DiscoverTargetsModel set by Connect.
            DiscoverTargetsModel model = (DiscoverTargetsModel)Window;
            // The device list is reloaded only when at least one target is connected; either way
            // the dialog is then closed.
            if (model.ConnectedTargets.Count > 0)
            {
                RefreshCommand.Execute();
            }
            Cancel();
        }

        /// <summary>
        /// Does nothing when no dialog is open; clearing Window after closing makes a second call
        /// harmless.
        /// </summary>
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
            // Returns before clearing anything, so without a host the current lists stay as they
            // are.
            if (Host == null)
            {
                return;
            }


            // Both lists are emptied, which also drops LUNs already chosen into SelectedItems.
            Items.Clear();
            SelectedItems.Clear();

            IsRefreshing = true;

            Task.Create(() =>
            {
                // Runs off the UI thread and reads Host and StorageType when the task executes.
                var ret = VdcFrontend.Frontend.RunQuery(
                        VdcQueryType.GetDeviceList,
                        new GetDeviceListQueryParameters(Host.vds_id, StorageType));

                // Items is changed only inside this UI-thread callback; IsRefreshing is reset here
                // whether the query succeeded, failed or returned null.
                TaskContext.InvokeUIThread(() =>
                {
                    if (ret != null && ret.Succeeded)
                    {
                        // Keeps LUNs whose LunType equals StorageType or is UNKNOWN. Multipathing
                        // is the number of connections and Targets is the iqn of each, so a LUN
                        // with two connections gets Multipathing 2 and two targets.
                        var list =
                            ((List<LUNs>)ret.ReturnValue).Where(a => a.LunType == StorageType || a.LunType == StorageType.UNKNOWN)
                            .Select(a =>
                                       new LunModel
                                           {
                                               ID = a.LUN_id,
                                               UUID = a.phisical_volume_id,
                                               Multipathing = a.LunConnections.Count(),
                                               Targets = a.LunConnections.Select(b => b.iqn),
                                               DeviceSize = a.DeviceSize
                                           }).ToList();

                        // New entries start unmarked, so Add only moves LUNs the user marks
                        // afterwards.
                        list.Each(a => { Selector.SetIsSelected(a, false); });
                        list.Each(a => { Items.Add(a); });
                    }

                    IsRefreshing = false;
                });
            }).Run();

        }

        public StorageType StorageType { get; set; }

        /// <summary>
        /// The validity flag is always set, but the result is true for an existing domain
        /// regardless: with IsNew false and nothing selected, the flag is invalid yet the method
        /// returns true.
        /// </summary>
        new public bool Validate()
        {
            ValidationDecorator.SetIsValid(this, SelectedItems != null && SelectedItems.Count > 0);
            return !IsNew || ValidationDecorator.GetIsValid(this);
        }
    }
}
