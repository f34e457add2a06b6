/*
 * Gets the power-management status of a stored host. It loads the host from the database and runs
 * a Status action through FencingExecutor via a proxy host. On success it clears the host's alerts
 * and returns the agent's result. If the agent fails or no proxy is found, it returns an "unknown"
 * status and raises a power-management alert.
 */
using System;
using VdcCommon.VDSCommands;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcDAL.DbBroker.AuditLogHandling;


namespace VdcBLL
{
    internal class GetVdsFenceStatusQuery : FencingQueryBase
    {
        internal GetVdsFenceStatusQuery(VdsIdParametersBase parameters) : base(parameters){}

        protected override void ExecuteQueryCommand()
        {
            string msg = string.Empty;
            VDS vds = DbFacade.Instance.GetVdsByVdsId((Parameters as VdsIdParametersBase).VdsId);
            // VdsId and VdsName are stored before fencing so they are set before any alert path
            // below runs; VdsId is passed to RemoveAllVdsAlerts.
            VdsId = vds.vds_id;
            VdsName = vds.vds_name;
            FencingExecutor executor = new FencingExecutor(vds, FenceActionType.Status);
            VDSReturnValue returnValue = null;
            if (executor.FindVdsToFence())
            {
                returnValue = executor.Fence();
                if (returnValue.ReturnValue != null)
                {
                    if (returnValue.Succeeded)
                    {
                        VdcDAL.DbBroker.AuditLogHandling.AlertDirector.RemoveAllVdsAlerts(VdsId, true);
                        QueryReturnValue.ReturnValue = returnValue.ReturnValue;
                    }
                    else
                    {
                        // The failure case expects ReturnValue to be a FenceStatusReturnValue; its
                        // message is passed on both to the caller and to the alert.
                        msg = ((FenceStatusReturnValue)returnValue.ReturnValue).Message;
                        QueryReturnValue.ReturnValue = new FenceStatusReturnValue("unknown", msg);
                        AlertPowerManagementStatusFailed(msg);
                    }
                }
            }
            else
            {
                // The caller gets a message that names the host, while the alert uses the generic
                // no-proxy audit-log message.
                msg = String.Format("Failed to run Power Management command on Host {0}, no running proxy Host was found.", vds.vds_name);
                QueryReturnValue.ReturnValue = new FenceStatusReturnValue("unknown", msg);
                AlertPowerManagementStatusFailed(VdcDAL.DbBroker.AuditLogHandling.AuditLogDirector.GetMessage(AuditLogType.VDS_ALERT_FENCE_CANNOT_FIND_PROXY_CANT_CHECK_STATUS));
            }
        }
    }
}
