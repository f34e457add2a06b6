using System;
using VdcCommon;
using VdcCommon.Errors;
using VdcDAL;


namespace VdcCommon.Interfaces
{
    /// <summary>
    /// Local update hooks for host and VM runtime data; this is not a WCF contract.
    /// </summary>
    public interface IVdsUpdateEvents
    {
        /// <summary>
        /// Update the dynamic data of the vds
        /// </summary>
        void UpdateVdsDynamicData(VdcDAL.VdsDynamic vds);
        /// <summary>
        /// Update the dynamic data (and static data - since the vm isn't running) of the vm
        /// </summary>
        void UpdateVmDynamicData(System.Nullable<int> vdsId, VdcDAL.VmDynamic vm);
    }
}
