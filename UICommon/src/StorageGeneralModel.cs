using System.ComponentModel;
using Unity;
using VdcDAL;

namespace UI.Common
{
    /// <summary>
    /// Storage's general sub-tab model.
    /// </summary>
    public class StorageGeneralModel : EntityModel
    {
        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether storage is NFS.
        /// </summary>
        public bool IsNfs
        {
            get
            {
                return isNfs;
            }

            set
            {
                if (isNfs != value)
                {
                    isNfs = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("IsNfs"));
                }
            }
        }

        /// <summary>
        /// Gets or sets storage NFS path.
        /// </summary>
        public string NfsPath
        {
            get
            {
                return nfsPath;
            }

            set
            {
                if (nfsPath != value)
                {
                    nfsPath = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("NfsPath"));
                }
            }
        }

        #endregion

        #region Members

        bool isNfs;
        string nfsPath;
        #endregion

        #region Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="StorageGeneralModel" /> class.
        /// </summary>
        /// <param name="container">Container.</param>
        public StorageGeneralModel(IUnityContainer container)
            : base(container)
        {
            Title = "General";
        }

        /// <summary>
        /// Called when entity has changed.
        /// </summary>
        protected override void OnEntityChanged()
        {
            base.OnEntityChanged();

            if (Entity != null)
            {
                // The cast throws if the entity is not a storage_domains, and a null entity never
                // reaches this point.
                storage_domains storage = (storage_domains)Entity;
                // IsNfs is set first because the branch below reads it to decide whether to look
                // up a connection.
                IsNfs = storage.storage_type == StorageType.NFS;

                if (IsNfs)
                {
                    // The connection is fetched on each entity change, so NfsPath shows the
                    // current server-side value.
                    storage_server_connections connection = DataProvider.GetStorageConnectionById(storage.storage);
                    NfsPath = connection.connection;
                }
                else // Not NFS storage
                {
                    // Non-NFS storage clears the path so a previous NFS domain's path is not left
                    // on display.
                    NfsPath = null;
                }
            }
        }
        #endregion
    }
}
