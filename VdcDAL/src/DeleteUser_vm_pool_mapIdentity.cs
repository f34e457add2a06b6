using System;

namespace VdcDAL
{
    /// <summary>
    /// This generated class provides a composite key object, for
    /// 'DeleteUser_vm_pool_mapIdentity', to be used by the 'user_vm_pool_map'
    /// Repository. It represents the combined parameters for
    /// the stored procedure/dynamic sql. Please do not change
    /// any property in this structure. This class is part of an
    /// infrastructure that supports the pattern: Convention over Code.
    /// </summary>
    internal class DeleteUser_vm_pool_mapIdentity
    {
        /// <summary>
        /// Together with vm_pool_idField this forms the single composite key the generic delete
        /// method needs.
        /// </summary>
        private System.Guid user_idField;

        private int vm_pool_idField;

        /// <summary>
        /// Initializes a new instance of the <see cref="DeleteUser_vm_pool_mapIdentity"/> class.
        /// </summary>
        /// <param name="user_id">user_id.</param>
        /// <param name="vm_pool_id">The vm_pool_id.</param>
        public DeleteUser_vm_pool_mapIdentity(
           System.Guid user_id,
            int vm_pool_id)
        {
            // Both parts are set together so the delete always targets one user and one pool
            // pairing.
            this.user_idField = user_id;
            this.vm_pool_idField = vm_pool_id;
        }
        /// <summary>
        /// Gets the user_id.
        /// </summary>
        public System.Guid User_id
        {
            // Exposed under this property name so the delete factory can read the user part.
            get
            {
                return this.user_idField;
            }
            set
            {
                this.user_idField = value;
            }
        }
        /// <summary>
        /// Gets the vm_pool_id.
        /// </summary>
        public int Vm_pool_id
        {
            // Exposed under this property name so the delete factory can read the pool part.
            get
            {
                return this.vm_pool_idField;
            }
            set
            {
                this.vm_pool_idField = value;
            }
        }
    }
}
