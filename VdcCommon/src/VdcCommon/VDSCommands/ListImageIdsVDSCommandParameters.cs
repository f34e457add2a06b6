using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VDSCommands
{
    /// <summary>
    /// Lists the ids of all images the storage holds (no pool, domain or group is named).
    /// </summary>
    [DataContract]
    public class ListImageIdsVDSCommandParameters : StoragePoolDomainAndGroupIdBaseVDSCommandParameters
    {
        public ListImageIdsVDSCommandParameters()
            : base(Guid.Empty, Guid.Empty, Guid.Empty)
        {
        }
    }
}
