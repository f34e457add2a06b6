/*
 * Plain data holder that pairs an image id and a VM id with a drive-mapping string, exposed as
 * read-write properties with no checks.
 */
namespace VdcDAL
{
    
    /// <remarks/>
    public class image_vm_pool_map
    {
        private System.Guid image_guidField;
        
        /// <summary>
        /// Kept as an opaque string; nothing in this class parses or validates its content.
        /// </summary>
        private string internal_drive_mappingField;
        
        private System.Guid vm_guidField;
        
        /// <remarks/>
        public image_vm_pool_map()
        {
        }
        
        /// <remarks/>
        public image_vm_pool_map(System.Guid image_guid, string internal_drive_mapping, System.Guid vm_guid) {
            // Stores the arguments as given and accepts null or Guid.Empty. The parameterless
            // constructor instead leaves both ids as Guid.Empty and the mapping string null.
            this.image_guidField = image_guid;
            this.internal_drive_mappingField = internal_drive_mapping;
            this.vm_guidField = vm_guid;
        }
        
        /// <remarks/>
        public System.Guid image_guid
        {
            get
            {
                return this.image_guidField;
            }
            set
            {
                this.image_guidField = value;
            }
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
        public System.Guid vm_guid
        {
            get
            {
                return this.vm_guidField;
            }
            set
            {
                this.vm_guidField = value;
            }
        }
    }
}
