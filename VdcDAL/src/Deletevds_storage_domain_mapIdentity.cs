using System;

namespace VdcDAL
{
    /// <summary>
    /// Generated class for processing Deletevds_storage_domain_map stored procedure
    /// </summary>
    internal class Deletevds_storage_domain_mapIdentity
    {
        /// <summary>
        /// Holds the storage domain Guid and the vds Int32 that together identify the row to
        /// delete.
        /// </summary>
        private System.Guid storage_domain_idField;

        private int vds_idField;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="storage_domain_id">Corresponds to database parameter: @storage_domain_id, Data type: System.Guid</param>
        /// <param name="vds_id">Corresponds to database parameter: @vds_id, Data type: System.Int32</param>
        public Deletevds_storage_domain_mapIdentity(System.Guid storage_domain_id, int vds_id)
        {
            // The values are stored as given, with no validation.
            this.storage_domain_idField = storage_domain_id;
            this.vds_idField = vds_id;
        }

        public System.Guid Storage_domain_id
        {
            get
            {
                return this.storage_domain_idField;
            }
            set
            {
                this.storage_domain_idField = value;
            }
        }

        public int Vds_id
        {
            get
            {
                return this.vds_idField;
            }
            set
            {
                this.vds_idField = value;
            }
        }
    }
// END class Deletevds_storage_domain_mapIdentity
}
