namespace VdcDAL
{
    /// <summary>
    /// The image a stateless VM ran from, kept so the VM can be restored to it when it stops.
    /// </summary>
    [System.Serializable()]
    public class stateless_vm_image_map
    {
        private System.Guid image_guidField;
        private string internal_drive_mappingField;
        private System.Guid vm_guidField;

        public stateless_vm_image_map()
        {
        }

        /// <summary>
        /// Two Guid arguments, image first and VM last; the compiler cannot catch an exchanged
        /// pair. The drive mapping is stored as given, null included.
        /// </summary>
        public stateless_vm_image_map(System.Guid image_guid, string internal_drive_mapping, System.Guid vm_guid)
        {
            this.image_guidField = image_guid;
            this.internal_drive_mappingField = internal_drive_mapping;
            this.vm_guidField = vm_guid;
        }

        public System.Guid image_guid
        {
            get { return this.image_guidField; }
            set { this.image_guidField = value; }
        }

        public string internal_drive_mapping
        {
            get { return this.internal_drive_mappingField; }
            set { this.internal_drive_mappingField = value; }
        }

        public System.Guid vm_guid
        {
            get { return this.vm_guidField; }
            set { this.vm_guidField = value; }
        }
    }
}
