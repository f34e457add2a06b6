/*
 * Describes the fixed attributes of a storage domain: its id, storage identifier, domain type,
 * storage type, name and an optional server connection. The DataMember attributes sit on the
 * private fields, so data contract serialization reads and writes the fields directly and the
 * public properties are plain accessors around them. Clone gives a shallow copy that shares the
 * connection object with the original.
 */
namespace VdcDAL
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    [SuppressMessage("Microsoft.StyleCop.CSharp.OrderingRules", "SA1642:ConstructorSummaryDocumentationMustBeginWithStandardText", Justification="Reviewed.")]
    [DataContract()]
    [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1313:ParameterNamesMustBeginWithLowerCaseLetter", Justification="Reviewed. Suppression is OK here.")]
    public class storage_domain_static : System.ICloneable
    {
        /// <summary>
        /// Serialized together with the domain, so a set connection object travels inside it; null
        /// when no connection is attached.
        /// </summary>
        [DataMember()]
        private storage_server_connections _connection;

        [DataMember()]
        private System.Guid idField;

        [DataMember()]
        private string storageField;

        [DataMember()]
        private StorageDomainType storage_typeField;

        /// <summary>
        /// Backs the storage_type property.
        /// </summary>
        [DataMember()]
        private StorageType storage_pool_typeField;

        [DataMember()]
        private string storage_name_field;

        public storage_domain_static()
        {
        }

        /// <summary>
        /// The int domain type is cast without a range check. storage_type keeps its enum default
        /// and Connection stays null.
        /// </summary>
        public storage_domain_static(Guid id, string storage, int storage_domain_type, string storage_name)
        {
            this.idField = id;
            this.storageField = storage;
            this.storage_typeField = (StorageDomainType)storage_domain_type;
            this.storage_name_field = storage_name;
        }

        public System.Guid id
        {
            get
            {
                return this.idField;
            }

            set
            {
                this.idField = value;
            }
        }

        public string storage
        {
            get
            {
                return this.storageField;
            }

            set
            {
                this.storageField = value;
            }
        }


        public StorageDomainType storage_domain_type
        {
            get
            {
                return this.storage_typeField;
            }

            set
            {
                this.storage_typeField = value;
            }
        }

        public VdcDAL.StorageType storage_type
        {
            get
            {
                return this.storage_pool_typeField;
            }

            set
            {
                this.storage_pool_typeField = value;
            }
        }

        public string storage_name
        {
            get
            {
                return this.storage_name_field;
            }

            set
            {
                this.storage_name_field = value;
            }
        }

        public storage_server_connections Connection
        {
            get
            {
                return this._connection;
            }

            set
            {
                this._connection = value;
            }
        }

        /// <summary>
        /// MemberwiseClone copies fields only, so the clone refers to the same
        /// storage_server_connections instance and a change to that connection shows in both
        /// copies.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
