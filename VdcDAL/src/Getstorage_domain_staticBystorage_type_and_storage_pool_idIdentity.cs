/*
 * Bundles a storage pool Guid and an integer storage type into one identity object; the
 * constructor sets both fields and the read-write properties return or overwrite them unchanged.
 */
namespace VdcDAL
{
	using System;
	using System.Data.Common;
    using VdcDAL.DbBroker.Generic;

    /// <summary>
	/// Identity class used for call(s) to stored procedure Getstorage_domain_staticBystorage_type_and_storage_pool_id.
	/// </summary>
	internal class Getstorage_domain_staticBystorage_type_and_storage_pool_idIdentity
	{
        private System.Guid storage_pool_idField;
        
        private int storage_typeField;
        
        /// <summary>
        /// Arguments come pool id first, then type, which is the reverse of the order in the class
        /// name, so callers must pass them in this order.
        /// </summary>
        public Getstorage_domain_staticBystorage_type_and_storage_pool_idIdentity(System.Guid storage_pool_id, int storage_type)
        {
            this.storage_pool_idField = storage_pool_id;
            this.storage_typeField = storage_type;

        }

        public System.Guid Storage_pool_id { get { return this.storage_pool_idField; } set { this.storage_pool_idField = value; } }
        
        public int Storage_type { get { return this.storage_typeField; } set { this.storage_typeField = value; } }
        
    }
}
