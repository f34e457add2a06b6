using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcCommon.VdcQueries;

namespace VdcDAL
{
    /// <summary>
    /// One disk image (volume) of a VM or template: its id, its place in the snapshot chain
    /// (ParentId, it_guid), its storage placement and its state.
    /// </summary>
    [DataContract, Serializable]
    public class DiskImage : DiskImageBase, IImage, IVdcQueryable, IRegisterQueryUpdatedData, ICloneable
    {
        private static readonly List<string> _diskImageProperties = new List<string> { "imageStatus", "actual_size", "description", "lastModified", "boot", "internal_drive_mapping", "active" };

        [DataMember]
        private List<DiskImage> _snapshots = new List<DiskImage>();

        public DiskImage()
        {
        }

        /// <summary>
        /// Takes the disk settings of the given base; identity and placement stay empty.
        /// </summary>
        public DiskImage(DiskImageBase diskImageBase)
        {
            volume_type = diskImageBase.volume_type;
            volume_format = diskImageBase.volume_format;
            disk_type = diskImageBase.disk_type;
            disk_interface = diskImageBase.disk_interface;
            size = diskImageBase.size;
            internal_drive_mapping = diskImageBase.internal_drive_mapping;
            boot = diskImageBase.boot;
            wipe_after_delete = diskImageBase.wipe_after_delete;
            propagate_errors = diskImageBase.propagate_errors;
        }

        [DataMember]
        public Guid image_guid { get; set; }

        /// <summary>
        /// The template image this image was made from.
        /// </summary>
        [DataMember]
        public Guid it_guid { get; set; }

        [DataMember]
        public Guid ParentId { get; set; }

        [DataMember]
        public Guid[] childrenId { get; set; }

        [DataMember]
        public Guid vm_guid { get; set; }

        /// <summary>
        /// The template that holds the image, set when a template is imported.
        /// </summary>
        [DataMember]
        public Guid container_guid { get; set; }

        [DataMember]
        public Nullable<Guid> image_group_id { get; set; }

        [DataMember]
        public Nullable<Guid> storage_id { get; set; }

        [DataMember]
        public Nullable<Guid> storage_pool_id { get; set; }

        [DataMember]
        public Nullable<Guid> vm_snapshot_id { get; set; }

        [DataMember]
        public string storage_path { get; set; }

        [DataMember]
        public string description { get; set; }

        [DataMember]
        public string appList { get; set; }

        [DataMember]
        public Nullable<bool> active { get; set; }

        [DataMember]
        public ImageStatus imageStatus { get; set; }

        [DataMember]
        public DateTime creation_date { get; set; }

        [DataMember]
        public DateTime lastModified { get; set; }

        /// <summary>
        /// The last change as the storage reports it.
        /// </summary>
        [DataMember]
        public DateTime last_modified_date { get; set; }

        /// <summary>
        /// Allocated size in bytes.
        /// </summary>
        [DataMember]
        public long actual_size { get; set; }

        [DataMember]
        public Nullable<int> read_rate { get; set; }

        [DataMember]
        public Nullable<int> write_rate { get; set; }

        /// <summary>
        /// Read rate in KB/s as the host last reported it; 0 when not reported.
        /// </summary>
        public int read_rate_kb_per_sec
        {
            get { return read_rate.HasValue ? read_rate.Value : 0; }
            set { read_rate = value; }
        }

        /// <summary>
        /// Write rate in KB/s as the host last reported it; 0 when not reported.
        /// </summary>
        public int write_rate_kb_per_sec
        {
            get { return write_rate.HasValue ? write_rate.Value : 0; }
            set { write_rate = value; }
        }

        /// <summary>
        /// A copy with the same values (the snapshot list is shared).
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }

        /// <summary>
        /// The images under this one in its snapshot chain, filled by the queries that need them.
        /// </summary>
        public List<DiskImage> Snapshots
        {
            get
            {
                if (_snapshots == null)
                {
                    _snapshots = new List<DiskImage>();
                }
                return _snapshots;
            }
        }

        /// <summary>
        /// Allocated size in gigabytes.
        /// </summary>
        public double ActualSize
        {
            get { return actual_size / (Convert.ToDouble(1024) * 1024 * 1024); }
        }

        /// <summary>
        /// Allocated size in gigabytes of this image and of its snapshots.
        /// </summary>
        public double ActualDiskWithSnapshotsSize
        {
            get
            {
                double total = ActualSize;
                foreach (DiskImage snapshot in Snapshots)
                {
                    if (snapshot != null && snapshot.image_guid != image_guid)
                    {
                        total += snapshot.ActualSize;
                    }
                }
                return total;
            }
        }

        public object QueryableId
        {
            get { return image_guid; }
        }

        public List<string> ChangeablePropertiesList
        {
            get { return _diskImageProperties; }
        }
    }
}
