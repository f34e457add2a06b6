/*
 * Holds a disk dialog's fields as child models resolved from the container and keeps VolumeFormat
 * in step with the choices. Choosing a preset copies its format and selects its volume type; a
 * volume type change recomputes VolumeFormat from that type and the selected storage domain's
 * storage type, so if VolumeType raises its change event the preset's format is replaced by the
 * computed one. WipeAfterDelete is pushed back to false when it is not changeable. Validate checks
 * Size and StorageDomain.
 */
using Unity;
using VdcDAL;

namespace UI.Common
{
    public class DiskModel : Model
    {
        public bool IsNew { get; set; }
        public string Name { get; set; }
        public VolumeFormat VolumeFormat { get; set; }
        public System.DateTime CreationDate { get; set; }
        public int ActualSize { get; set; }
        public DiskType DiskType { get; set; }

        public EntityModel Size { get; set; }
        public ListModel Preset { get; set; }
        public ListModel VolumeType { get; set; }
        public ListModel Interface { get; set; }
        public ListModel StorageDomain { get; set; }
        public EntityModel WipeAfterDelete { get; set; }
        public EntityModel IsBootable { get; set; }

        public DiskModel(IUnityContainer container)
        {
            Size = container.Resolve<EntityModel>();
            // Size starts marked valid so no error shows before the first Validate.
            Extensions.SetIsValid(Size, true);

            Interface = container.Resolve<ListModel>();
           
            StorageDomain = container.Resolve<ListModel>();
            
            Preset = container.Resolve<ListModel>();
            Preset.SelectedItemChanged += Preset_SelectedItemChanged;

            VolumeType = container.Resolve<ListModel>();
            VolumeType.Items = DataProvider.GetVolumeTypeList();
            VolumeType.SelectedItemChanged += VolumeType_SelectedItemChanged;

            WipeAfterDelete = container.Resolve<EntityModel>();
            WipeAfterDelete.Entity = false;
            WipeAfterDelete.EntityChanged += WipeAfterDelete_EntityChanged;

            IsBootable = container.Resolve<EntityModel>();
            IsBootable.Entity = false;
        }

       

        void Preset_SelectedItemChanged(object sender, System.EventArgs e)
        {
            // The cast assumes Preset's items are DiskImageBase; VolumeFormat is set before
            // VolumeType so any recomputation triggered by the volume type comes last.
            DiskImageBase selectedPreset = (DiskImageBase)Preset.SelectedItem;
            VolumeFormat = selectedPreset.volume_format;
            VolumeType.SelectedItem = selectedPreset.volume_type;
        }

        void VolumeType_SelectedItemChanged(object sender, System.EventArgs e)
        {
            UpdateVolumeFormat();
        }

        void UpdateVolumeFormat()
        {
            // A null volume type falls back to the enum's default value and a null storage domain
            // to StorageType.UNKNOWN, so the format can be computed before either is chosen.
            VdcDAL.VolumeType selectedVolumeType = VolumeType.SelectedItem == null ? default(VdcDAL.VolumeType) : (VdcDAL.VolumeType)VolumeType.SelectedItem;
            StorageType storageType = StorageDomain.SelectedItem == null ? StorageType.UNKNOWN : ((storage_domains)StorageDomain.SelectedItem).storage_type;

            VolumeFormat = DataProvider.GetDiskVolumeFormat(selectedVolumeType, storageType);
        }

        void WipeAfterDelete_EntityChanged(object sender, System.EventArgs e)
        {
            // Only a true value on a non-changeable model is reset; a changeable model keeps
            // whatever the user picks.
            if (!Extensions.GetIsChangable(WipeAfterDelete) && (bool)WipeAfterDelete.Entity)
            {
                WipeAfterDelete.Entity = false;
            }
        }

        internal bool Validate()
        {
            // Validity flags are reset first so a failure from an earlier call does not stick.
            // Size must be non-empty and an integer from 1 to DataProvider.GetDiskMaxSize(); both
            // fields are checked even when the first fails, so both can show errors at once.
            Extensions.SetIsValid(Size, true);
            NotEmptyValidation.Validate(Size, Size.Entity);
            IntegerValidation.Validate(Size, Size.Entity, 1, DataProvider.GetDiskMaxSize());

            Extensions.SetIsValid(StorageDomain, true);
            NotEmptyValidation.Validate(StorageDomain, StorageDomain.SelectedItem);

            return (Extensions.GetIsValid(Size) && Extensions.GetIsValid(StorageDomain));
        }

    }
}
