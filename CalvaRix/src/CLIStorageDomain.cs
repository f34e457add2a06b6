/*
 * Wraps a storage domain record whose static and dynamic parts are reached through two private
 * properties. It can be built from a full record or from static data alone, which is cloned into a
 * fresh record. Most public properties read and write those parts directly. VGId and NFSPath
 * depend on the storage type, and NFSPath fetches the server connection through the base-class
 * helper and caches it on first use.
 */
using System;
using static CalvaRix.Infrastructure.Providers;
using CalvaRix.Extentions.Validation.General;

namespace CalvaRix
{
    [Serializable]
    public class CLIStorageDomain : CLIStorage
    {
        #region Properties
        /// <summary>
        /// Get Storage domain static data
        /// </summary>
        private VdcDAL.storage_domain_static _storage_domain_static
        {
            get
            {
                return _storage_domains.StorageStaticData;
            }
        }

        /// <summary>
        /// Get Storage domain dynamic data
        /// </summary>
        private VdcDAL.storage_domain_dynamic _storage_domain_dynamic
        {
            get
            {
                return _storage_domains.StorageDynamicData;
            }
        }

        /// <summary>
        /// Cache for NFSPath; it stays null until a connection has been found for an NFS domain.
        /// </summary>
        private VdcDAL.storage_server_connections _storage_server_connections;
        /// <summary>
        /// This default instance is the one the static-data constructor fills; the other
        /// constructor replaces it.
        /// </summary>
        private VdcDAL.storage_domains _storage_domains = new VdcDAL.storage_domains();
        #endregion

        #region Constructors

        internal CLIStorageDomain(VdcDAL.storage_domains storage_domains)
        {
            _storage_domains = storage_domains;
        }

        internal CLIStorageDomain(VdcDAL.storage_domain_static storage_domain_static)
        {
            // Stores a clone rather than the caller's instance, so setters on this wrapper change
            // the clone.
            _storage_domains.StorageStaticData = (VdcDAL.storage_domain_static)storage_domain_static.Clone();
        }


        internal VdcDAL.storage_domain_static ToStorageDomainStatic()
        {
            return _storage_domain_static;
        }
        #endregion

        #region Public Properties
        public string StorageDomainId
        {
            get { return _storage_domain_static.id.ToString(); }
        }

        public string VGId
        {
            get
            {
                // For NFS the same storage field holds the connection id that NFSPath looks up, so
                // any type other than ISCSI or FCP returns an empty string.
                if ((Type == VdcDAL.StorageType.ISCSI) || (Type == VdcDAL.StorageType.FCP))
                {
                    return _storage_domain_static.storage;
                }

                return string.Empty;
            }
            set { 
                // Writes the storage field whatever the type; on an NFS domain this changes the
                // connection id NFSPath uses on its next uncached read.
                _storage_domain_static.storage= value;
            }
        }

        public string DomainType
        {
            get { return EnumTranslatoinProvider.Translate(_storage_domain_static.storage_domain_type); }
            set
            {
                // Turns the translated label back into the enum, passing the property name and
                // "Master" to the validator.
                _storage_domain_static.storage_domain_type = EnumManipulationProvider.ValidateAndRevertTranslation<VdcDAL.StorageDomainType>(value, "DomainType", "Master");
            }
        }

        /// <summary>
        /// Return Name Of storage domain
        /// </summary>
        public string Name
        {
            get { return _storage_domain_static.storage_name; }
            set { _storage_domain_static.storage_name = value; }
        }

        public string DataCenterId
        {
            get
            {
                // A null pool id is reported as an empty string, not null.
                if (_storage_domains.storage_pool_id != null)
                {
                    return _storage_domains.storage_pool_id.ToString();
                }
                return string.Empty;
            }
        }

        public string DataCenterName
        {
            get { return _storage_domains.storage_pool_name; }
            set { _storage_domains.storage_pool_name = value; }
        }


        public VdcDAL.StorageType Type
        {
            get { return _storage_domain_static.storage_type; }
            set { _storage_domain_static.storage_type = value; }
        }

        /// <summary>
        /// Return NFSpath of NFS Storage
        /// </summary>
        public string NFSPath
        {
            get
            {
                // Domains that are not NFS have no path here and get null.
                if (Type == VdcDAL.StorageType.NFS)
                {
                    if (_storage_server_connections == null)
                    {
                        // The storage field serves as the connection id; a found connection is
                        // kept for later reads.
                        _storage_server_connections = GetStorageConnectionsByStorageDomainId(_storage_domain_static.storage);
                    }
                    // A failed lookup is not cached, so each later read queries again.
                    if (_storage_server_connections == null)
                    {
                        return null;
                    }
                    return _storage_server_connections.connection;
                }
                return null;
            }
        }
        /// <summary>
        /// Return Available Disk Size in GB
        /// </summary>
        public int? AvailableDiskSize
        {
            // Available and used sizes live in the dynamic part, while CommittedDiskSize reads the
            // outer record.
            get { return _storage_domain_dynamic.available_disk_size; }
            set { _storage_domain_dynamic.available_disk_size = value; }
        }

        public VdcDAL.StorageDomainStatus? Status
        {
            get { return _storage_domains.status; }
            set { _storage_domains.status = value; }
        }
        public VdcDAL.StorageDomainSharedStatus SharedStatus
        {
            get { return _storage_domains.storage_domain_shared_status; }
        }

        /// <summary>
        /// Return Used Disk Size in GB
        /// </summary>
        public int? UsedDiskSize
        {
            get { return _storage_domain_dynamic.used_disk_size; }
            set { _storage_domain_dynamic.used_disk_size = value; }
        }
        /// <summary>
        /// Return Committed Disk Size in GB
        /// </summary>
        public int CommittedDiskSize
        {
            get { return _storage_domains.committed_disk_size; }
            set { _storage_domains.committed_disk_size = value; }
        }
        #endregion
    }
}
