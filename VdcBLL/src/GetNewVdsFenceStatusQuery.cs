/*
 * Checks the power-management status of a host described only by the query parameters. It builds
 * an in-memory VDS from those values and runs a Status action through FencingExecutor, which first
 * has to find a proxy host. If no proxy is found, the result is an "unknown"
 * FenceStatusReturnValue carrying the no-proxy audit message, and Succeeded is false.
 */
using VdcCommon.VDSCommands;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcDAL.DbBroker.AuditLogHandling;

namespace VdcBLL
{
    internal class GetNewVdsFenceStatusQuery : FencingQueryBase
    {
        internal GetNewVdsFenceStatusQuery(GetNewVdsFenceStatusParameters parameters) : base(parameters){}

        protected override void ExecuteQueryCommand()
        {
            // Fake a VDS in order to pass it to executor
            VDS vds = new VDS()
                          {
                              vds_id = ((GetNewVdsFenceStatusParameters)Parameters).VdsId ?? -1,
                              storage_pool_id = ((GetNewVdsFenceStatusParameters)Parameters).StoragePoolId,
                              ManagmentIp = ((GetNewVdsFenceStatusParameters)Parameters).ManagementIp,
                              pm_options = ((GetNewVdsFenceStatusParameters)Parameters).FencingOptions.ToString(),
                              pm_type = ((GetNewVdsFenceStatusParameters)Parameters).PmType,
                              pm_user = ((GetNewVdsFenceStatusParameters)Parameters).User,
                              pm_password = ((GetNewVdsFenceStatusParameters)Parameters).Password,
                          };

            FencingExecutor executor = new FencingExecutor(vds, FenceActionType.Status);
            VDSReturnValue returnValue;
            // The Status action can only run once a proxy host has been found; Fence is never
            // called without one.
            if (executor.FindVdsToFence())
            {
                returnValue = executor.Fence();
                // When the agent call yields no value, the query result is left unset.
                if (returnValue.ReturnValue != null)
                {
                    QueryReturnValue.ReturnValue = returnValue.ReturnValue;
                }
            }
            else
            {
                QueryReturnValue.Succeeded = false;
                QueryReturnValue.ReturnValue = new FenceStatusReturnValue("unknown", AuditLogDirector.GetMessage(AuditLogType.VDS_ALERT_FENCE_CANNOT_FIND_PROXY_CANT_CHECK_STATUS));
            }
        }
    }
}
