/*
 * Loads one host by id and fills its CpuName from its CPU flags and its group's compatibility
 * version before returning it; a missing host is returned as null.
 */
using VdcUtils;

namespace VdcBLL
{
    internal class GetVdsByVdsIdQuery : QueriesCommandBase
    {
        internal GetVdsByVdsIdQuery(VdcCommon.VdcQueries.GetVdsByVdsIdParameters parameters)
            : base(parameters)
        {
        }

        protected override void ExecuteQueryCommand()
        {
            VdcDAL.VDS vds = VdcDAL.DbBroker.DbFacade.Instance.GetVdsByVdsId(((VdcCommon.VdcQueries.GetVdsByVdsIdParameters)(Parameters)).VdsId);
            if (vds != null)
            {
                vds.CpuName = CpuFlagsManagerHandler.FindMaxServerCpuByFlags(vds.cpu_flags, vds.vds_group_compatibility_version);
                // No matching server CPU leaves CpuName null; this is only logged at debug level,
                // and the host is still returned.
                if (vds.CpuName == null)
                {
                    VdcUtils.QLogger.Instance.DebugFormat("Could not find server cpu for server {0}:{1}, flags: {2}", 
                        vds.vds_id, vds.vds_name, vds.cpu_flags);
                }
            }
            QueryReturnValue.ReturnValue = vds;
        }
    }
}
