/*
 * Holds the metadata for one disk image of a template: its identifiers, drive mapping, OS name and
 * version, creation date, byte size, description and boot flag. It implements IImage by mapping
 * image_guid onto it_guid and container_guid onto vmt_guid, so both names reach the same stored
 * values. SizeInGigabyte is a second view of the same byte count as size, converting on every get
 * and set. The class is marked Serializable.
 */
using System;
using System.Collections.Generic;
namespace VdcDAL
{
    [Serializable]
    public class DiskImageTemplate : IImage
    {
        public DiskImageTemplate()
        {
            mCachedList = new List<Guid>();
        }

        /// <summary>
        /// Copies each argument into its backing field exactly as given, with no checks, so null
        /// strings and a null bootable value are kept.
        /// </summary>
        public DiskImageTemplate(Guid vtim_it_guid, Guid vmt_guid, string internal_drive_mapping, Guid it_guid, string os, string os_version, DateTime creation_date, Int64 size, string description, Nullable<Boolean> bootable)
        {
            mCachedList = new List<Guid>();
            this.vtim_it_guidField = vtim_it_guid;
            this.vmt_guidField = vmt_guid;
            this.internal_drive_mappingField = internal_drive_mapping;
            this.it_guidField = it_guid;
            this.osField = os;
            this.os_versionField = os_version;
            this.creation_dateField = creation_date;
            this.sizeField = size;
            this.descriptionField = description;
            this.bootableField = bootable;
        }

        private Guid vtim_it_guidField;

        private Guid vmt_guidField;

        private string internal_drive_mappingField;

        private Guid it_guidField;

        private string osField;

        private string os_versionField;

        private DateTime creation_dateField;

        /// <summary>
        /// Byte count; SizeInGigabyte divides and multiplies it by 1024 three times.
        /// </summary>
        private Int64 sizeField;

        private string descriptionField;

        /// <summary>
        /// Null is a separate state from true or false and is stored and returned unchanged.
        /// </summary>
        private Nullable<Boolean> bootableField;

        
        private static List<Guid> mCachedList;

        readonly Guid BlankVmTemplateId = new Guid("00000000-0000-0000-0000-000000000000");

        public Guid vtim_it_guid
        {
            get
            {
                return vtim_it_guidField;
            }
            set
            {
                vtim_it_guidField = value;
            }
        }
        
        
        public Guid vmt_guid
        {
            get
            {
                return this.vmt_guidField;
            }
            set
            {
                this.vmt_guidField = value;
            }
        }
        
        
        public string internal_drive_mapping
        {
            get
            {
                return this.internal_drive_mappingField;
            }
            set
            {
                this.internal_drive_mappingField = value;
            }
        }
        
        
        public Guid it_guid
        {
            get
            {
                return this.it_guidField;
            }
            set
            {
                this.it_guidField = value;
            }
        }
        
        
        public string os
        {
            get
            {
                return this.osField;
            }
            set
            {
                this.osField = value;
            }
        }
        
        
        public string os_version
        {
            get
            {
                return this.os_versionField;
            }
            set
            {
                this.os_versionField = value;
            }
        }
        
        
        public DateTime creation_date
        {
            get
            {
                return this.creation_dateField;
            }
            set
            {
                this.creation_dateField = value;
            }
        }
        
        
        public Int64 size
        {
            get
            {
                return this.sizeField;
            }
            set
            {
                this.sizeField = value;
            }
        }
        
        
        public string description
        {
            get
            {
                return this.descriptionField;
            }
            set
            {
                this.descriptionField = value;
            }
        }
        
        
        public Nullable<Boolean> bootable
        {
            get
            {
                return this.bootableField;
            }
            set
            {
                this.bootableField = value;
            }
        }

        /// <summary>
        /// Shows the drive mapping, it_guid and description in quotes; string.Format prints a null
        /// mapping or description as an empty string, giving for example '' - uid = '...' ,
        /// description = ''.
        /// </summary>
        public override string ToString()
        {
            return string.Format("'{0}' - uid = '{1}' , description = '{2}'", internal_drive_mapping, it_guid, description);
        }

        /// <summary>
        /// A read-only alias of it_guid, so callers change the image id through it_guid.
        /// </summary>
        public Guid image_guid
        {
            get
            {
                return it_guid;
            }
        }

        /// <summary>
        /// An alias of vmt_guid in both directions; setting either property updates the same field.
        /// </summary>
        public Guid container_guid
        {
            get
            {
                return vmt_guid;
            }
            set
            {
                vmt_guid = value;
            }
        }

        public int read_rate_kb_per_sec
        {
            get
            {
                return -1;
            }
            set
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        public int write_rate_kb_per_sec
        {
            get
            {
                return -1;
            }
            set
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        /// <summary>
        /// Derived entirely from size, with no field of its own, so the two properties can never
        /// disagree.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public Int64 SizeInGigabyte
        {
            get
            {
                // Integer division drops any part of a gigabyte: 3221225472 bytes gives 3, and
                // 1610612736 bytes (1.5 GiB) gives 1. Any size under 1073741824 bytes reads as 0.
                return size / 1024 / 1024 / 1024;
            }
            set
            {
                // Converts whole gigabytes to bytes, so 2 stores 2147483648. A round trip through
                // this setter and the getter keeps whole values, but any fractional gigabyte in
                // the old size is lost. Inputs of 8589934592 or more give a product beyond the
                // Int64 range.
                size = value * 1024 * 1024 * 1024;
            }
        }
    }
}
