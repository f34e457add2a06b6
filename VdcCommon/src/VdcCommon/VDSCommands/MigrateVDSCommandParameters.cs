using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VDSCommands
{
    /// <summary>
    /// Migrates a running VM from its host (SrcHost) to another (DstHost).
    /// </summary>
    [DataContract]
    public class MigrateVDSCommandParameters : VdsAndVmIDVDSParametersBase
    {
        /// <summary>
        /// DstVdsId and DstHost are passed separately. Nothing here checks that they name the same
        /// host, or that it differs from vdsId.
        /// </summary>
        public MigrateVDSCommandParameters(int vdsId, Guid vmId, string srcHost, int dstVdsId, string dstHost, MigrationMethod migrationMethod)
            : base(vdsId, vmId)
        {
            SrcHost = srcHost;
            DstVdsId = dstVdsId;
            DstHost = dstHost;
            MigrationMethod = migrationMethod;
        }

        [DataMember]
        public string SrcHost { get; private set; }

        [DataMember]
        public int DstVdsId { get; private set; }

        [DataMember]
        public string DstHost { get; private set; }

        [DataMember]
        public MigrationMethod MigrationMethod { get; private set; }
    }
}
