/*
 * Links a host id within one storage pool to its vds_spm_id number. DataMember sits on the private
 * fields, so data contract serialization reads them directly, and the properties are plain
 * accessors around them.
 */
namespace VdcDAL
{
    using System;
    using System.Runtime.Serialization;

    [DataContract()]
    public class vds_spm_id_map
    {
        [DataMember()]
        private System.Guid storage_pool_idField;

        [DataMember()]
        private int vds_idField;

        [DataMember()]
        private int vds_spm_idField;

        public vds_spm_id_map()
        {
        }

        /// <summary>
        /// Stores the values as given; nothing here checks them or keeps one mapping per host and
        /// pool.
        /// </summary>
        public vds_spm_id_map(Guid storage_pool_id, int vds_id, int vds_spm_id)
        {
            this.storage_pool_idField = storage_pool_id;
            this.vds_idField = vds_id;
            this.vds_spm_idField = vds_spm_id;
        }

        public System.Guid storage_pool_id
        {
            get
            {
                return this.storage_pool_idField;
            }
            set
            {
                this.storage_pool_idField = value;
            }
        }

        public int vds_id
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

        public int vds_spm_id
        {
            get
            {
                return this.vds_spm_idField;
            }
            set
            {
                this.vds_spm_idField = value;
            }
        }

    }
}
