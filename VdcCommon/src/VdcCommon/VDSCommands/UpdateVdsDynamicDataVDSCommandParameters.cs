using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VDSCommands
{
    /// <summary>
    /// Saves the live state of a host.
    /// </summary>
    [DataContract]
    public class UpdateVdsDynamicDataVDSCommandParameters : VdsIdVDSCommandParametersBase
    {
        /// <summary>
        /// The host id is read from vdsDynamic, so a null argument throws before the body runs.
        /// VdsDynamic has a public setter, but replacing it later leaves the base id unchanged.
        /// </summary>
        public UpdateVdsDynamicDataVDSCommandParameters(VdsDynamic vdsDynamic)
            : base(vdsDynamic.vds_id)
        {
            VdsDynamic = vdsDynamic;
        }

        [DataMember]
        public VdsDynamic VdsDynamic { get; set; }
    }
}
