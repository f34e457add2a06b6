/*
 * Groups two volume-group child models for one SAN storage type and keeps them in step with the
 * parent's settings. The constructor resolves a build model and a select model from the container,
 * gives each the subclass's StorageType, and stores them as Items in that order. Setting IsImport,
 * IsNew, Host, DomainType or Storage copies the new value to every child, but only when the value
 * actually changes. Refresh and Validate act on the selected child.
 */
using System.Linq;
using Unity;
using VdcDAL;
using VdcFrontend;
using VdcCommon;

namespace UI.Common {
    public abstract class SanStorageModel : ListModel, IStorageModel {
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

        bool isNew;
        public bool IsNew {
            get { return isNew; }
            set {
                if (isNew != value) {
                    isNew = value;
                    IsNewChanged();
                }
            }
        }

        VDS host;
        public VDS Host {
            get { return host; }
            set {
                if (host != value) {
                    host = value;
                    HostChanged();
                }
            }
        }

        StorageDomainType domainType;
        public StorageDomainType DomainType {
            get { return domainType; }
            set {
                if (domainType != value) {
                    domainType = value;
                    DomainTypeChanged();
                }
            }
        }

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
                    // Unlike the other setters, Storage also raises PropertyChanged after the
                    // children are updated.
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Storage"));
                }
            }
        }

        public UICommand RefreshCommand { get; private set; }
        public Model Window { get; set; }

        protected SanStorageModel(IUnityContainer container) : base(container) {
            RefreshCommand = new UICommand(Refresh);
            // StorageType is an abstract property read inside the base constructor, so an override
            // runs before the subclass constructor body and must not depend on fields set there;
            // IscsiStorageModel returns a constant.
            var selectModel = container.Resolve<SelectVolumeGroupModel>();
            selectModel.StorageType = StorageType;
            var buildModel = container.Resolve<BuildVolumeGroupModel>();
            buildModel.StorageType = StorageType;
            Items = new IStorageModel[] {
                buildModel,
                selectModel
            };
        }

        public abstract StorageType StorageType { get; }

        void IsNewChanged() {
            Items.Cast<IStorageModel>().Each(a => a.IsNew = IsNew);
        }

        void HostChanged() {
            Items.Cast<IStorageModel>().Each(a => a.Host = Host);
        }

        void StorageChanged() {
            Items.Cast<IStorageModel>().Each(a => a.Storage = Storage);
        }

        void IsImportChanged() {
            Items.Cast<IStorageModel>().Each(a => a.IsImport = IsImport);
        }

        void DomainTypeChanged() {
            Items.Cast<IStorageModel>().Each(a => a.DomainType = DomainType);
        }

        void Refresh() {
            // With no child selected, Refresh does nothing.
            if (SelectedItem != null) {
                SelectedItem.RefreshCommand.Execute();
            }
        }

        protected override void OnSelectedItemChanged() {
            base.OnSelectedItemChanged();
            // Switching the selected child marks every child valid again, so validation marks left
            // by the previously shown source are reset.
            Items.Cast<Model>().Each(a => ValidationDecorator.SetIsValid(a, true));
        }

        public virtual bool Validate() {
            // Requires a selected child; the result is that child's own validation.
            return SelectedItem.Validate();
        }
    }

    public class IscsiStorageModel : SanStorageModel {
        public IscsiStorageModel(IUnityContainer container) : base(container) {
            Title = "iSCSI";
        }

        public override StorageType StorageType {
            get { return StorageType.ISCSI; }
        }
    }

}
