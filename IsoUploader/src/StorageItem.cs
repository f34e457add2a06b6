using System;

namespace IsoUploader
{
    /// <summary>
    /// One ISO storage domain of an active data center, with the pool's SPM host that files are
    /// uploaded through (a row of frmMain.LoadIsoList). The list shows it by its data center name.
    /// </summary>
    public class StorageItem
    {
        public StorageItem(string name, string path, Guid storageDomainId, Guid storagePoolId, string hostName, string hostAddr, string userName, VDSType hostType)
        {
            Name = name;
            Path = path;
            StorageDomainId = storageDomainId;
            StoragePoolId = storagePoolId;
            HostName = hostName;
            HostAddr = hostAddr;
            UserName = userName;
            HostType = hostType;
        }

        public string Name { get; private set; }
        /// <summary>
        /// The domain's images folder on the host; uploaded files are moved into it.
        /// </summary>
        public string Path { get; private set; }
        public Guid StorageDomainId { get; private set; }
        public Guid StoragePoolId { get; private set; }
        public string HostName { get; private set; }
        public string HostAddr { get; private set; }
        public string UserName { get; private set; }
        public VDSType HostType { get; private set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
