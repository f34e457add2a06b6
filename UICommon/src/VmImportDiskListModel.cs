/*
 * A disk list for VM import. When the entity changes, it builds one DiskModel row per disk image
 * in Entity.DiskMap. Any volume type edit is copied back into those disk images. Volume type stays
 * editable only when exactly one VM is selected and CollapseSnapshots is on. Search does nothing,
 * so rows come only from the entity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Unity;

namespace UI.Common
{
    public class VmImportDiskListModel : VmDiskListModel
    {
        private bool collapseSnapshots;
        /// <summary>
        /// On a real change, volume type availability is recomputed before the property change is
        /// raised.
        /// </summary>
        public bool CollapseSnapshots
        {
            get
            {
                return collapseSnapshots;
            }
            set
            {
                if (collapseSnapshots != value)
                {
                    collapseSnapshots = value;
                    OnCollapseSnapshotsChanged();
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("CollapseSnapshots"));
                }
            }
        }

        /// <summary>
        /// Setting this does not reapply availability; it is read the next time the entity or
        /// CollapseSnapshots changes.
        /// </summary>
        public int SelectedVMsCount { get; set; }

        private void OnCollapseSnapshotsChanged()
        {
            SetDisksVolumeTypeAvailability();
        }

        public VmImportDiskListModel(IUnityContainer container)
            : base(container)
        {

        }

        protected override void OnEntityChanged()
        {
            base.OnEntityChanged();
            
            if (Entity != null && Entity.DiskMap != null)
            {
                var items = new List<DiskModel>();
                foreach (VdcDAL.DiskImage diskImage in Entity.DiskMap.Values)
                {
                    DiskModel disk = new DiskModel(Container);
                    disk.Name = diskImage.internal_drive_mapping;
                    disk.Size = new EntityModel(Container) { Entity = diskImage.SizeInGigabytes };
                    disk.VolumeType.SelectedItem = diskImage.volume_type;
                    // Every row gets this handler, so a change on any one disk writes all rows
                    // back.
                    disk.VolumeType.SelectedItemChanged += new EventHandler(VolumeType_SelectedItemChanged);
                    disk.DiskType = diskImage.disk_type;
                    disk.VolumeFormat = diskImage.volume_format;
                    disk.CreationDate = diskImage.creation_date;
                    // The combined size with snapshots is cast to int, dropping any fraction.
                    disk.ActualSize = (int)diskImage.ActualDiskWithSnapshotsSize;
                    items.Add(disk);
                }
                Items = items;
            }
            else
            {
                // With no entity or no disk map, the list is cleared rather than left stale.
                Items = null;
            }

            // Runs after Items is replaced because it acts on the current list.
            SetDisksVolumeTypeAvailability();
        }

        void VolumeType_SelectedItemChanged(object sender, EventArgs e)
        {
            if (Entity != null)
            {
                // Each row is matched to its disk image by internal_drive_mapping, and that
                // image's volume_type is overwritten with the row's selection.
                foreach (DiskModel disk in (Items as List<DiskModel>))
                {
                    Entity.DiskMap.Values.FirstOrDefault(a => a.internal_drive_mapping == disk.Name).volume_type = (VdcDAL.VolumeType)disk.VolumeType.SelectedItem;
                }
            }
        }

        /// <summary>
        /// Does nothing unless Items is a non-empty List&lt;DiskModel&gt;. With a count of 1 and
        /// collapse on, volume types are unlocked. With a count of 1 and collapse off, they are
        /// locked with a reason. Any other count (0, 2, 3…) locks them with the single-VM reason,
        /// whatever CollapseSnapshots says.
        /// </summary>
        private void SetDisksVolumeTypeAvailability()
        {
            var items = Items as List<DiskModel>;
            if (items != null && items.Count > 0)
            {
                if (SelectedVMsCount == 1)
                {
                    if (!CollapseSnapshots)
                    {
                        items.Each(a =>
                        {
                            // The reason is added to the list on each pass, alongside the lock.
                            AvailabilityDecorator.GetChangeProhibitionReasons(a.VolumeType).Add("Allocation can be modified only when 'Collapse Snapshots' is check");
                            AvailabilityDecorator.SetIsChangable(a.VolumeType, false);
                        });
                    }
                    else
                    {
                        items.Each(a => AvailabilityDecorator.SetIsChangable(a.VolumeType, true));
                    }
                }
                else
                {
                    items.Each(a =>
                    {
                        AvailabilityDecorator.GetChangeProhibitionReasons(a.VolumeType).Add("Allocation can be modified only when importing a single VM");
                        AvailabilityDecorator.SetIsChangable(a.VolumeType, false);
                    });
                }

            }
        }

        /// <summary>
        /// Overridden empty so that no query replaces the rows built from the entity.
        /// </summary>
        protected override void Search()
        {
            // do nothing.
        }


    }
}
