using System;
using System.Runtime.Serialization;

namespace VdcCommon.VdcAction
{
    /// <summary>
    /// Migrates a VM to a host the backend selects; forceMigrationForNonMigratableVM migrates it
    /// even when the VM is marked as not to be migrated.
    /// </summary>
    [Serializable]
    [DataContract]
    public class MigrateVmParameters : VmOperationParameterBase
    {
        public MigrateVmParameters(bool forceMigrationForNonMigrableVM, Guid vmId)
            : base(vmId)
        {
            forceMigrationForNonMigratableVM = forceMigrationForNonMigrableVM;
        }

        [DataMember]
        public bool forceMigrationForNonMigratableVM { get; set; }
    }
}
