using System;

namespace VdcDAL
{
    /// <summary>
    /// This generated class provides a composite key object, for
    /// 'Getimage_vm_mapByimage_idAndByvm_idIdentity', to be used by the 'image_vm_map'
    /// Repository. It represents the combined parameters for
    /// the stored procedure/dynamic sql. Please do not change
    /// any property in this structure. This class is part of an
    /// infrastructure that supports the pattern: Convention over Code.
    /// </summary>
    internal class Getimage_vm_mapByimage_idAndByvm_idIdentity
    {
        /// <summary>
        /// Together with vm_idField this forms the composite key passed as one value to the generic
        /// repository methods, which take a single identity argument.
        /// </summary>
        private System.Guid image_idField;

        private System.Guid vm_idField;

        /// <summary>
        /// Initializes a new instance of the <see cref="Getimage_vm_mapByimage_idAndByvm_idIdentity"/> class.
        /// </summary>
        /// <param name="image_id">The image_id.</param>
        /// <param name="vm_id">The vm_id.</param>
        public Getimage_vm_mapByimage_idAndByvm_idIdentity(
           System.Guid image_id,
            System.Guid vm_id)
        {
            // Both parts are required at construction; the setters exist but the key is meant to
            // be set once here.
            this.image_idField = image_id;
            this.vm_idField = vm_id;
        }

        /// <summary>
        /// Gets the image_id.
        /// </summary>
        public System.Guid Image_id
        {
            // Exposed under this property name so the selection factory can read the image part of
            // the key.
            get
            {
                return this.image_idField;
            }
            set
            {
                this.image_idField = value;
            }
        }
        /// <summary>
        /// Gets the vm_id.
        /// </summary>
        public System.Guid Vm_id
        {
            // Exposed under this property name so the selection factory can read the vm part of
            // the key.
            get
            {
                return this.vm_idField;
            }
            set
            {
                this.vm_idField = value;
            }
        }
    }
}
