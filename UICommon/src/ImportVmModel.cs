/*
 * Holds the choices for importing virtual machines from a source storage domain into a destination
 * pool. These are destination storage, cluster and disk formats as ChooseFieldModel fields, a
 * collapse-snapshots option, and a display string for the selected VM. The collapse flag is pushed
 * into the disk-list detail model whenever the flag or the active detail changes, so it stays in
 * sync whichever is set first. Validate checks that destination storage and cluster both have a
 * value.
 */
using Unity;
using VdcDAL;
using System.Collections.Generic;
using System.ComponentModel;
using System;
using System.Collections;
using System.Collections.ObjectModel;

namespace UI.Common
{

    public class ImportVmModel : ListModel
    {

        private bool collapseSnapshots;

        private string nameAndDescription;

        // Source
        public storage_domain_static SourceStorage { get; set; }

        // Destination
        public storage_pool StoragePool { get; set; }
        public ChooseFieldModel DestinationStorage { get; private set; }
        public ChooseFieldModel Cluster { get; private set; }
        public ChooseFieldModel SystemDiskFormat { get; private set; }
        public ChooseFieldModel DataDiskFormat { get; private set; }

        // Import Options
        public bool CollapseSnapshots
        {
            get { return collapseSnapshots; }
            set
            {
                if (collapseSnapshots != value)
                {
                    collapseSnapshots = value;
                    OnCollapseSnapshotsChanged();
                    OnPropertyChanged(new PropertyChangedEventArgs("CollapseSnapshots"));
                }
            }
        }

        // VM
        public string NameAndDescription
        {
            get { return nameAndDescription; }
            set
            {
                if (nameAndDescription != value)
                {
                    nameAndDescription = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("NameAndDescription"));
                }
            }
        }


        public ImportVmModel(IUnityContainer container)
            : base(container)
        {

            // The field already defaults to false, so this assignment changes nothing and raises
            // no notification.
            CollapseSnapshots = false;

            DestinationStorage = new ChooseFieldModel();
            Cluster = new ChooseFieldModel();
            SystemDiskFormat = new ChooseFieldModel();
            DataDiskFormat = new ChooseFieldModel();
        }

        private void OnCollapseSnapshotsChanged()
        {
            // Only the disk-list detail takes the flag; any other active detail is left untouched.
            if (DetailModels != null && ActiveDetailModel is VmImportDiskListModel)
            {
                (ActiveDetailModel as VmImportDiskListModel).CollapseSnapshots = CollapseSnapshots;
            }
        }

        protected override void ActiveDetailModelChanged()
        {
            base.ActiveDetailModelChanged();
            // Re-pushes the current flag so that a disk list which becomes active picks up a value
            // set while another detail was showing.
            OnCollapseSnapshotsChanged();
        }

        protected override void InitDetailModels()
        {
            base.InitDetailModels();

            // The disk list sits at index 2, and the statement after this list relies on that
            // position to pass it the number of VMs in Items.
            DetailModels = new ObservableCollection<EntityModel>
                         {
                            Container.Resolve<VmGeneralModel>(),
                            Container.Resolve<VmImportInterfaceListModel>(),
                            Container.Resolve<VmImportDiskListModel>(),
                            Container.Resolve<VmAppListModel>(),
                         };
            (DetailModels[2] as VmImportDiskListModel).SelectedVMsCount = (Items as IList).Count;
        }

        internal bool Validate()
        {
            // Each field is reset to valid before its validator runs, so an earlier failure does
            // not stick. Both fields are validated before the result is combined, so each one
            // shows its own state.
            DestinationStorage.IsValueValid = true;
            DestinationStorage.Accept(new NotEmptyValidator());

            Cluster.IsValueValid = true;
            Cluster.Accept(new NotEmptyValidator());

            return DestinationStorage.IsValueValid && Cluster.IsValueValid;
        }

        protected override void OnSelectedItemChanged()
        {
            base.OnSelectedItemChanged();

            if (SelectedItem != null)
            {
                var vm = SelectedItem as VM;
                // For name web01 and description db this gives "web01 [db]"; an empty or null
                // description gives just "web01".
                NameAndDescription = string.Format("{0}{1}", vm.vm_name, !string.IsNullOrEmpty(vm.vm_description) ? " [" + vm.vm_description + "]" : string.Empty);
            }
            else
            {
                NameAndDescription = String.Empty;
            }
        }
    }
}
