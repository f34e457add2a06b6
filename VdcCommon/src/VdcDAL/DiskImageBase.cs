using System;
using System.Runtime.Serialization;

namespace VdcDAL
{
    /// <summary>
    /// The settings of a disk that a new disk is made from: type, format, allocation, size,
    /// interface and drive. DiskImage adds the image identity and storage placement.
    /// </summary>
    [DataContract, Serializable]
    [KnownType(typeof(DiskImage))]
    public class DiskImageBase
    {
        /// <summary>
        /// Bytes in one gigabyte, used by SizeInGigabytes.
        /// </summary>
        protected const long BytesInGigabyte = 1024L * 1024 * 1024;

        public DiskImageBase()
        {
        }

        [DataMember]
        public VolumeType volume_type { get; set; }

        [DataMember]
        public VolumeFormat volume_format { get; set; }

        [DataMember]
        public DiskType disk_type { get; set; }

        [DataMember]
        public DiskInterface disk_interface { get; set; }

        /// <summary>
        /// Virtual size in bytes.
        /// </summary>
        [DataMember]
        public long size { get; set; }

        [DataMember]
        public string internal_drive_mapping { get; set; }

        [DataMember]
        public bool boot { get; set; }

        [DataMember]
        public bool wipe_after_delete { get; set; }

        [DataMember]
        public PropagateErrors propagate_errors { get; set; }

        /// <summary>
        /// The virtual size in whole gigabytes; setting it sets size in bytes.
        /// </summary>
        public long SizeInGigabytes
        {
            get { return size / BytesInGigabyte; }
            set { size = value * BytesInGigabyte; }
        }
    }
}
