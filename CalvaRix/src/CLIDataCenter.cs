/*
 * Wraps a storage pool record as a data center object for the command line. The constructor copies
 * id, name, description and type into plain properties, so later edits to those properties stay on
 * this object, while CompatibilityVersion reads and writes the wrapped record directly. Status is
 * kept as an enum member name and is turned back into a translated label on each read.
 */
using System;
using static CalvaRix.Infrastructure.Providers;
using CalvaRix.Extentions.Validation.General;

namespace CalvaRix
{
    [Serializable]
    public class CLIDataCenter: CLIStorage
    {
        #region Private Fields
        private VdcDAL.storage_pool _storage_pool;
        #endregion

        #region Constructors
        internal CLIDataCenter(VdcDAL.storage_pool storage_pool)
        {
            _storage_pool = storage_pool;
            DataCenterId = storage_pool.id.ToString();
            Name = storage_pool.name;
            Description = storage_pool.description;
            Type = storage_pool.storage_pool_type;
            // Stored as the member name; the Status getter parses it back case-insensitively.
            _status = Enum.GetName(typeof(VdcDAL.StoragePoolStatus), storage_pool.status);
        }
        #endregion Constructors

        #region Public Fields

        public string DataCenterId { get; private set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public VdcDAL.StorageType Type { get; set; }

        private string _status = string.Empty;
        public string Status
        {
            get { return EnumTranslatoinProvider.Translate((VdcDAL.StoragePoolStatus)Enum.Parse(typeof(VdcDAL.StoragePoolStatus), _status, true)); }
            set { _status = value; }
        }

        public CLICompatibilityVersion CompatibilityVersion
        {
            get { return new CLICompatibilityVersion(_storage_pool.compatibility_version); }
            set
            {
                // Writes straight into the wrapped record, unlike the copied properties above.
                _storage_pool.compatibility_version = value.ToVersion();
            }
        }
        #endregion Public Fields
    }
}
