/*
 * Backs the storage-domain dialog: a Name field, a Host chooser, a DomainType list and
 * IStorageModel source children held in Items. Changes to Host, Storage, IsNew and IsImport are
 * pushed to each child. Choosing a domain type for a new or imported domain changes which sources
 * are shown and which hosts are offered. Validate checks the name and host before delegating to
 * the selected source.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using VdcDAL;
using Unity;
using VdcCommon;
using VdcCommon.Interfaces;

namespace UI.Common {
    public class StorageModel : ListModel {
        bool isNew;
        public ListModel DomainType { get; private set; }
        public bool IsNew {
            get { return isNew; }
            set {
                if (isNew != value) {
                    isNew = value;
                    IsNewChanged();
                }
            }
        }

        bool isImport;
        public bool IsImport {
            get { return isImport; }
            set {
                if (isImport != value) {
                    isImport = value;
                    IsImportChanged();
                }
            }
        }

        public FieldModel Name { get; private set; }
        public ChooseFieldModel Host { get; private set; }
        public IStorageModel SelectedItem {
            get { return base.SelectedItem as IStorageModel; }
            set { base.SelectedItem = value; }
        }

        storage_domains storage;
        public storage_domains Storage {
            get { return storage; }
            set {
                if (storage != value) {
                    storage = value;
                    StorageChanged();
                    OnPropertyChanged(new PropertyChangedEventArgs("Storage"));
                }
            }
        }

        public StorageModel(IUnityContainer container) : base(container) {
            Name = new FieldModel();
            Host = new ChooseFieldModel();
            // Every host change is copied to all sources and then refreshes the selected one, so
            // its content follows the chosen host.
            Host.ValueChanged += new EventHandler(Host_ValueChanged);
            InitDomainType();
        }

        void Host_ValueChanged(object sender, EventArgs e) {
            Items.Cast<IStorageModel>().Each(a => a.Host = (VDS)Host.Value);
            if (SelectedItem != null)
            {
                SelectedItem.RefreshCommand.Execute();
            }      
        }

        void StorageChanged() {
            Items.Cast<IStorageModel>().Each(a => a.Storage = Storage);
        }

        void IsNewChanged() {
            Items.Cast<IStorageModel>().Each(a => a.IsNew = IsNew);
        }

        protected override void OnSelectedItemChanged() {
            base.OnSelectedItemChanged();

            if ((SelectedItem !=null))
            {
                SelectedItem.RefreshCommand.Execute();
            }
        }

        void IsImportChanged() {
            // Rebuilding the domain type list first lets the Data entry be dropped or restored for
            // the new IsImport value.
            InitDomainType();
            Items.Cast<IStorageModel>().Each(a => a.IsImport = IsImport);
        }

        void InitDomainType() {
            List<EntityModel> storageDomainTypes = new List<EntityModel>();
            // The list starts as ISO, Export. For a non-import domain, Data is inserted at index 0
            // of the same list object after it was assigned, giving Data, ISO, Export. The default
            // selection is therefore Data for a new domain and ISO for an import.
            storageDomainTypes.Add(new EntityModel(Container) { Title = "ISO", Entity = StorageDomainType.ISO });
            storageDomainTypes.Add(new EntityModel(Container) { Title = "Export", Entity = StorageDomainType.ImportExport });

            DomainType = new ListModel(Container) { Items = storageDomainTypes };
            DomainType.SelectedItemChanged += new EventHandler(DomainType_SelectedItemChanged);

            if (!IsImport) {
                storageDomainTypes.Insert(0, new EntityModel(Container) { Title = "Data", Entity = StorageDomainType.Data });
            }

            DomainType.SelectedItem = storageDomainTypes.First();
        }

        void DomainType_SelectedItemChanged(object sender, EventArgs e) {
            // A domain being edited, neither new nor imported, keeps its sources and hosts
            // untouched.
            if (Items == null || (!IsNew && !IsImport)) {
                return;
            }

            var items = Items.Cast<Model>().ToList();
            var domainType = (StorageDomainType)((EntityModel)DomainType.SelectedItem).Entity;
            bool isIso = domainType == StorageDomainType.ISO;

            // select the first source by default for ISO domain
            if (isIso && ReferenceEquals(SelectedItem, items[0]) == false) {
                // For ISO only the first source is used, so it is selected if it isn't already.
                // The lines below assume at least three sources: they hide the second and third
                // for ISO and show them again for other types.
                SelectedItem = (IStorageModel)items[0];
            }

            // Hide other sources for ISO domain
            AvailabilityDecorator.SetIsAvailable(items[1], !isIso);
            AvailabilityDecorator.SetIsAvailable(items[2], !isIso);

            Items.Cast<IStorageModel>().Each(a => a.DomainType = domainType);

            // Storage types might not be supported in different domains
            ModifyHostList();       
        }

        IList<VDS> cachedHosts;

        private void ModifyHostList() {
            // The first time cache all the available hosts
            if (cachedHosts == null) {
                // The full host list is captured once, so later filtering always starts from every
                // original host rather than from an already filtered list.
                cachedHosts = Host.Options.Cast<VDS>().ToList();
            }

            IList<VDS> hosts;
            var domainType = (StorageDomainType)((EntityModel)DomainType.SelectedItem).Entity;

            // Export domains and imports offer only hosts whose cluster compatibility version is
            // at least 2.2. Of hosts at 2.1 and 2.2, only the 2.2 one stays.
            if (domainType == StorageDomainType.ImportExport || isImport) {
                hosts = cachedHosts.Where(a => (a.vds_group_compatibility_version >= new Version("2.2"))).ToList();
            }
            else {
                hosts = cachedHosts;
            }

            Host.Options = hosts;
            // Selects the first offered host, or null when the filter leaves none.
            Host.Value = hosts.FirstOrDefault();
        }

        internal bool Validate() {
            int maxLength = DataProvider.GetStorageDomainMaxNameLength();
            // A maximum length of 50 yields ^[^\s]{1,50}$, so "my domain" fails on its space. The
            // doubled braces survive string.Format as literal quantifier braces.
            string regex = string.Format(@"^[^\s]{{1,{0}}}$", maxLength);
            string message = string.Format("This field can't contain spaces, max length: {0}", maxLength);

            // Reset to true before validating so a failure from an earlier call does not persist.
            Name.IsValueValid = true;
            Name.Accept(new NotEmptyValidator());
            Name.Accept(new RegexValidator { Expression = regex, Message = message });

            Host.IsValueValid = true;

            if (IsNew) {
                Host.Accept(new NotEmptyValidator());
            }

            // Short-circuits: the selected source is validated only after Name and Host have
            // passed.
            return Name.IsValueValid && Host.IsValueValid && SelectedItem.Validate();
        }

    }
}
