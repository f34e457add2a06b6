/*
 * Contract for a storage model: host, storage record, domain type, new and import flags, a refresh
 * command and a validation check.
 */
using VdcDAL;

namespace UI.Common
{
    public interface IStorageModel
    {
        VDS Host { get; set; }
        StorageType StorageType { get; }
        storage_domains Storage { get; set; }
        bool Validate();
        UICommand RefreshCommand { get; }
        bool IsImport { get; set; }
        bool IsNew { get; set; }
        StorageDomainType DomainType { get; set; }
    }
}
