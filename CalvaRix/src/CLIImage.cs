#region Using Directives

using System;
using static CalvaRix.Infrastructure.Providers;
using VdcCommon.VdcQueries;
using VdcCommon;
using VdcDAL;
#endregion

namespace CalvaRix
{
    /// <summary>
    /// This class represents a disk image
    /// </summary>
    public class CLIImage : CLIObject, ICloneable
    {
        internal CLIImage(DiskImageBase disk)
        {
            this._diskImage = new DiskImage(disk);
        }

        internal CLIImage(DiskImage disk)
        {
            this._diskImage = disk;
        }

        public static DiskImageBase Create(CLIImage image)
        {

            // Propagate errors is always written as Off, whatever the image holds. Null Boot and
            // WipeAfterDelete become false. Enum.Parse throws if DiskInterface is not an exact
            // DiskInterface member name.
            DiskImageBase t = new DiskImageBase
                {
                    disk_type = image.DiskType,
                    SizeInGigabytes = image.SizeInGB,
                    volume_format = image.DiskImage.volume_format,
                    volume_type = image.VolumeType,
                    size = (long)image.ActualSizeInBytes,
                    boot = image.Boot == null ? false : image.Boot.Value,
                    disk_interface = (DiskInterface)Enum.Parse(typeof(DiskInterface), image.DiskInterface),
                    wipe_after_delete = image.WipeAfterDelete == null ? false : image.WipeAfterDelete.Value,
                    propagate_errors = PropagateErrors.Off,
                    internal_drive_mapping = image.InternalDriveMapping
                };
            return t;
        }

        public object Clone()
        {
            // Shallow copy: the clone shares the same backend DiskImage, so setting a property on
            // either one changes both.
            return this.MemberwiseClone();
        }

        const long BYTES_IN_MB = 1048576; //1024X1024   
        const long BYTES_IN_GB = 1073741824; //1024X1024X1024   

        private DiskImage _diskImage;

        /// <summary>
        /// In charge of hiding the data about wheter the 
        /// wipe after delete prop has a value
        /// </summary>
        internal bool IsWipeAfterDeleteDefined { get; set; }

        /// <summary>
        /// In charge of hiding the data about wheter the 
        /// boot prop has a value
        /// </summary>
        internal bool IsBootableDefined { get; set; }

        /// <summary>
        /// Constructor to create CLIImage intances
        /// </summary>
        /// <param name="diskSize">Disk Size</param>
        /// <param name="diskType">Disk Type SYSTEM, DATA....</param>
        /// <param name="diskInterface">Type of interface for the disk, for example SCSI VIRTIO or IDE</param>
        /// <param name="volumeType">Volume Type</param>
        /// <param name="volumeFormat">Volume format, for example COW or RAW</param>
        /// <param name="wipeAfterDelete">To wipe or not write zeroes into the disk after deleting the vm (Slows down the machine but increases security)</param>
        /// <param name="isBootable">To boot the system from this disk or not</param>
        /// <param name="propagateErrors">Relevant for creating snapshots, if the disk is a Mixed disk and 
        /// propagate erros is enabled then we need to propagate it to a cow disk</param>
        public CLIImage(int diskSize,
            DiskType diskType,
            DiskInterface diskInterface,
            VolumeType volumeType,
            VolumeFormat volumeFormat,
            bool wipeAfterDelete,
            bool isBootable,
            PropagateErrors propagateErrors)
        {
            // The multiplication is done in long because BYTES_IN_GB is long, so large sizes do
            // not overflow int. For example, 10 GB gives 10737418240 bytes.
            _diskImage = new DiskImage {SizeInGigabytes = diskSize, actual_size = (diskSize * BYTES_IN_GB)};
            // This sets size, while the initializer above sets actual_size; the two byte counts
            // start out equal.
            SizeInGB = diskSize;
            DiskType = diskType;
            DiskInterface = diskInterface.ToString();
            VolumeType = volumeType;
            VolumeFormat = volumeFormat;
            WipeAfterDelete = wipeAfterDelete;
            Boot = isBootable;
            // The propagateErrors argument is ignored here, and the setter stores Off anyway.
            PropagateErrors = PropagateErrors.Off;
        }
        #region Properties

        /// <summary>
        /// Represents the snapshot id we need it to create snapshots
        /// </summary>
        public String SnapshotId
        {
            get { return _diskImage.image_guid.ToString(); }
        }

        /// <summary>
        /// this is disk creation date
        /// </summary>
        public DateTime CreationDate
        {
            get { return _diskImage.creation_date; }
        }

        /// <summary>
        /// Backend representation of the Disk image
        /// </summary>
        internal DiskImage DiskImage
        {
            get { return _diskImage; }
        }

        /// <summary>
        /// Disk last modified date
        /// </summary>
        public DateTime LastModified
        {
            get { return _diskImage.lastModified; }
        }
        /// <summary>
        /// Get the actual disk size in Bytes
        /// </summary>
        public double ActualSizeInBytes
        {
            get { return _diskImage.actual_size; }
        }
        /// <summary>
        /// Get the actual disk size in MB
        /// </summary>
        public double ActualSizeInMB
        {
            // The size is in bytes and divided as a double, so the result can be fractional. For
            // example, 1572864 bytes gives 1.5.
            get { return _diskImage.actual_size / 1048576; } // = 1024 BYTES IN KB * 1024 KB IN MEGA
        }
        /// <summary>
        /// Get the actual disk size in GB
        /// </summary>
        public double ActualSizeInGB
        {
            get { return _diskImage.actual_size / 1073741824; } // = 1024 BYTES IN KB * 1024 KB IN MEGA * 1024 MEGA IN GIGA
        }
        /// <summary>
        /// Description of the disk
        /// </summary>
        public string Description
        {
            get
            {
                return _diskImage.description;
            }
            set
            {
                _diskImage.description = value;
            }
        }
        /// <summary>
        /// Vm snapshot id
        /// </summary>
        public String VmSnapshotId
        {
            get
            {
                Guid? vmSnapshotId = this._diskImage.vm_snapshot_id;

                if(vmSnapshotId != null)
                    return _diskImage.vm_snapshot_id.ToString();
                else
                    return string.Empty;
            }

        }

        /// <summary>
        /// Disk Size in GB
        /// </summary>
        public long SizeInGB
        {
            // Integer division truncates toward zero. For example, 1.5 GB in bytes reads back as
            // 1.
            get { return _diskImage.size / BYTES_IN_GB; }
            // Stores whole gigabytes only. The product is long, so very large values overflow
            // silently unless overflow checking is on.
            set { _diskImage.size = value * BYTES_IN_GB; }
        }
        /// <summary>
        /// Disk Parent Id
        /// </summary>
        public String ParentId
        {
            get { return _diskImage.ParentId.ToString(); }
        }

        /// <summary>
        /// Disk Status, for example LOCKED, OK
        /// </summary>
        public ImageStatus Status
        {
            get
            {
                return _diskImage.imageStatus;
            }
        }

        /// <summary>
        /// App List
        /// </summary>
        public String AppList
        {
            get { return _diskImage.appList; }
        }

        /// <summary>
        /// TYpe of volume NONE, PREALLOCATED or SPARSE
        /// </summary>
        public VolumeType VolumeType
        {
            get
            {
                return _diskImage.volume_type;
            }

            set
            {
                _diskImage.volume_type = value;
            }
        }

        /// <summary>
        /// This is the disk format , for example COW or RAW
        /// </summary>
        public VolumeFormat? VolumeFormat
        {
            get
            {
                // Unassigned is shown as null so that callers see no format rather than a sentinel
                // value.
                if (_diskImage.volume_format == VdcDAL.VolumeFormat.Unassigned)
                    return null;
                return _diskImage.volume_format;
            }

            set
            {
                // Assigning null throws InvalidOperationException, because the cast unwraps the
                // nullable.
                _diskImage.volume_format = (VolumeFormat)value;
            }
        }

        /// <summary>
        /// Type of disk SYSTEM DATA, a backup DATA is usually used as a second disk the first one is SYSTEM
        /// </summary>
        public DiskType DiskType
        {
            get
            {
                return _diskImage.disk_type;
            }

            set { _diskImage.disk_type = value ;}
        }
        
        /// <summary>
        /// We would have our own encoding to identify a physical driver 
        /// </summary>
        public String InternalDriveMapping
        {
            get { return _diskImage.internal_drive_mapping; }
            set
            {
                _diskImage.internal_drive_mapping = value;
            }
        }

        /// <summary>
        /// Whether the system boots from this disk
        /// </summary>
        public bool? Boot
        {
            get
            {
                // Reports null only when Boot was never set explicitly and the disk has no VM
                // snapshot. Once it is attached to a snapshot, the stored value is always shown.
                if (!IsBootableDefined && (_diskImage.vm_snapshot_id == null || _diskImage.vm_snapshot_id.Value == Guid.Empty))
                {
                    return null;
                }
                return _diskImage.boot;
            }
            set
            {
                _diskImage.boot = value == null ? false : value.Value;
                // Setting null stores false but marks the value as undefined, so the getter can
                // still return null.
                IsBootableDefined = value.HasValue;
            }
        }

        /// <summary>
        /// This is the type of interface the disk will use IDE VIRTIO or SCSI
        /// </summary>
        public String DiskInterface
        {
            get
            {                
                return EnumTranslatoinProvider.Translate<DiskInterface>(_diskImage.disk_interface);
            }

            set
            {
                // "SCSI" is passed along with the value to the validation helper.
                _diskImage.disk_interface = EnumManipulationProvider.ValidateAndRevertTranslation<DiskInterface>(value, "DiskInterface", "SCSI");
            }
        }

        /// <summary>
        /// Whether the disk is wiped after delete
        /// </summary>
        public bool? WipeAfterDelete
        {
            get
            {
                // Follows the same rule as Boot: null when it was never set explicitly and there
                // is no VM snapshot.
                if (!IsWipeAfterDeleteDefined && (_diskImage.vm_snapshot_id == null || _diskImage.vm_snapshot_id.Value == Guid.Empty))
                {
                    return null;                    
                }
                
                return _diskImage.wipe_after_delete;
            }
            set
            {
                _diskImage.wipe_after_delete = value == null ? false : value.Value;
                IsWipeAfterDeleteDefined = value.HasValue;
            }
        }

        /// <summary>
        /// Used when creating snapshot
        /// </summary>
        public PropagateErrors PropagateErrors
        {
            get
            {
                return _diskImage.propagate_errors;
            }

            set
            {
                // Setting this property always stores Off; the assigned value is discarded.
                _diskImage.propagate_errors = PropagateErrors.Off;
            }
        }
        #endregion

        internal DiskImage ToVdcDallDiskImage()
        {
            // Returns the live backend object, not a copy, so changes through it affect this
            // CLIImage.
            return _diskImage;
        }

    }

}
