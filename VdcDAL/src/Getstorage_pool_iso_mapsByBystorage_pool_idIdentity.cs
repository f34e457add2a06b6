/*
 * Holds a storage id and a storage pool id as Guid values; the constructor sets both, and each can
 * be changed later through its property.
 */
using System;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql.Configuration;

namespace VdcDAL
{
    /// <summary>
    /// The type of the data object that identifies the step
    /// </summary>
    internal class Getstorage_pool_iso_mapsByBystorage_pool_idIdentity
    {
        private System.Guid storage_idField;
        // get/set availability defined by class method visibility - usually public/public
        public Getstorage_pool_iso_mapsByBystorage_pool_idIdentity(System.Guid storage_id, System.Guid storage_pool_id)
        {
            // Both values are stored as given: the constructor does no checking, so it accepts any
            // Guid, including the default one.
            this.storage_idField = storage_id;
            this.storage_pool_idField = storage_pool_id;
        }
        public System.Guid Storage_id
        {
            get
            {
                return storage_idField;
            }
            set
            {
                storage_idField = value;
            }
        }

        /// <summary>
        /// Backing field for Storage_pool_id; the constructor above fills it even though it is
        /// declared after the constructor.
        /// </summary>
        private System.Guid storage_pool_idField;
        public System.Guid Storage_pool_id
        {
            get
            {
                return storage_pool_idField;
            }
            set
            {
                storage_pool_idField = value;
            }
        }        
    }
}
