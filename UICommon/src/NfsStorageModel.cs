/*
 * Backs the NFS storage form: a path field plus host, storage, domain type and new/import flags,
 * with StorageType fixed to NFS. Validate checks that the path is not empty and matches the
 * mount-point pattern supplied by DataProvider, then returns the field's validity.
 */
using VdcDAL;
using VdcFrontend;

namespace UI.Common
{
    public class NfsStorageModel : Model, IStorageModel
    {
        public UICommand RefreshCommand { get; private set; }

        #region Properties
        public bool IsNew { get; set; }
        public FieldModel Path { get; private set; }
        public bool IsImport { get; set; }
        public VDS Host { get; set; }
        public storage_domains Storage { get; set; }
        public StorageDomainType DomainType { get; set; }
        #endregion

        public NfsStorageModel()
        {
            Title = "NFS";
            RefreshCommand = new UICommand(Refresh);

            Path = new FieldModel();
        }

        private void Refresh()
        {
        }

        public bool Validate()
        {
            // Validity starts as true before both validators run, and whatever IsValueValid holds
            // after them is the result.
            Path.IsValueValid = true;
            Path.Accept(new NotEmptyValidator());
            // The pattern comes from DataProvider, while the message names the accepted forms as
            // IP:/path or FQDN:/path.
            Path.Accept(new RegexValidator { Expression = DataProvider.GetLinuxMountPointRegex(),
                                             Message = "NFS mount path is illegal, please use [IP:/path or FQDN:/path] convention." });
            return Path.IsValueValid;
        }

        public StorageType StorageType
        {
            get
            {
                return StorageType.NFS;
            }
        }
    }
}
