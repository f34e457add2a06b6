/*
 * Lists existing storage domains that a chosen host can see over SAN, so one can be selected.
 * Connect opens a target discovery dialog seeded with the known targets. OnConnect merges in only
 * targets that are not already present and triggers a refresh if any were added. Refresh clears
 * Items, runs the domain query on a background task and, back on the UI thread, fills Items and
 * lowers IsRefreshing. Window holds the open dialog between Connect and OnConnect or Cancel.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Unity;

using VdcCommon.VdcQueries;
using VdcFrontend;
using VdcDAL;

namespace UI.Common
{
    public class ImportSanStorageModel : ListModel, IStorageModel
    {
        private IList<SanTargetModel> targets;
        private bool isRefreshing;

        public UICommand RefreshCommand { get; private set; }
        public UICommand ConnectCommand { get; private set; }

        public bool IsNew
        {
            get;
            set;
        }
        public VDS Host
        {
            get;
            set;
        }
        public storage_domains Storage
        {
            get;
            set;
        }
        public bool IsImport
        {
            get;
            set;
        }
        public StorageDomainType DomainType 
        { 
            get;
            set;
        }


        /// <summary>
        /// Plain auto-property: assigning it raises no property change, unlike Targets and
        /// IsRefreshing.
        /// </summary>
        public Model Window
        {
            get; set;
        }

        public IList<SanTargetModel> Targets
        {
            get { return targets; }
            set
            {
                if (targets != value) {
                    targets = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Targets"));
                }
            }
        }

        public bool IsRefreshing {
            get { return isRefreshing; }
            set {
                if (isRefreshing != value) {
                    isRefreshing = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("IsRefreshing"));
                }
            }
        }

        public ImportSanStorageModel(IUnityContainer container)
            : base(container)
        {
            RefreshCommand = new UICommand(Refresh);
            ConnectCommand = new UICommand(Connect);            

            Targets = new ObservableCollection<SanTargetModel>();
        }

        private void Connect()
        {
            DiscoverTargetsModel model = Container.Resolve<DiscoverTargetsModel>();
            Window = model;
            
            model.Title = "Connect to Targets";            
            model.Host = Host;

            // Seeds the dialog's connected list with every known target, so the dialog starts out
            // showing them.
            Targets.Each(a => model.ConnectedTargets.Add(a));
            
            WindowDecorator.SetIsOpen(model, true);
            WindowDecorator.SetCommands(model, new[] {
                new UICommand(OnConnect) { Title = "OK", IsDefault = true },
                new UICommand(Cancel) { Title = "Cancel", IsCancel = true }
            });
        }

        /// <summary>
        /// Relies on Window still holding the discovery dialog that Connect opened.
        /// </summary>
        private void OnConnect(){
            DiscoverTargetsModel model = (DiscoverTargetsModel)Window;
            // A target is new only if no existing one matches on all of name, address and port;
            // for example, the same address and port under a different name is added. ToList
            // builds the list before Targets is modified below.
            var newTargets = model.ConnectedTargets.Where(
                a => !Targets.Any(
                    b => b.Name == a.Name &&
                    b.Address == a.Address &&
                    b.Port == a.Port)).ToList();

            if (newTargets.Count > 0)
            {
                newTargets.Each(Targets.Add);
                // Refresh runs only when something was added, so confirming with no new targets
                // just closes the dialog.
                RefreshCommand.Execute();
            }

            Cancel();
        }

        /// <summary>
        /// Closes and forgets the dialog; with no dialog open it does nothing.
        /// </summary>
        public void Cancel()
        {
            if (Window != null)
            {
                WindowDecorator.SetIsOpen(Window, false);
                Window = null;
            }
        }

        private void Refresh()
        {
            // With no host there is nothing to query, so Items and IsRefreshing keep their current
            // values.
            if (Host == null)
            {
                return;
            }

            // Clears the old list first so it is not shown while the new query runs.
            Items = null;
            IsRefreshing = true;
            Task.Create(() =>
            {
                // Runs off the UI thread, and Host, StorageType and DomainType are read when the
                // task executes, not when Refresh was called.
                var returnValue =
                    Frontend.RunQuery(VdcQueryType.GetExistingStorageDomainList,
                                      new GetExistingStorageDomainListParameters(
                                          Host.vds_id, StorageType, DomainType, string.Empty));

                // Model properties are updated only on the UI thread. IsRefreshing is reset
                // whether or not the query succeeded, so a failed query leaves Items null.
                TaskContext.InvokeUIThread(() =>
                {
                    if (returnValue != null && returnValue.Succeeded)
                    {
                        Items = (List<VdcDAL.storage_domain_static>)returnValue.ReturnValue;
                    }

                    IsRefreshing = false;
                });
            }).Run();
        }

        public StorageType StorageType
        {
            get;
            set;
        }

        /// <summary>
        /// Passes only when a domain is selected; host and targets are not checked.
        /// </summary>
        public bool Validate()
        {
            return SelectedItem != null;
        }


        
    }
}
