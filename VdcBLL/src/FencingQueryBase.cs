/*
 * Base for host fencing queries that raise alerts. Subclasses set VdsId and call
 * AlertPowerManagementStatusFailed, which raises an alert of a fixed type carrying the host id and
 * a Reason value.
 */
using VdcDAL;
using VdcDAL.DbBroker;
using VdcDAL.DbBroker.AuditLogHandling;
using VdcCommon.VdcQueries;
using VdcCommon.VdcAction;

namespace VdcBLL
{
    internal abstract class FencingQueryBase : QueriesCommandBase
    {
        protected FencingQueryBase(VdcQueryParametersBase parameters) : base(parameters)
        {
            
        }

        protected int VdsId { get; set; }

        protected string VdsName { get; set; }

        private void Alert(AuditLogType logType, string reason)
        {
            AuditLogableBase logable = new AuditLogableBase();
            logable.VdsId = VdsId;
            logable.AddCustomValue("Reason", reason);
            AlertDirector.Alert(logable, logType);
        }

        protected void AlertPowerManagementStatusFailed(string reason)
        {
            Alert(AuditLogType.FENCE_STATUS_FAILED_INCORRECT_ENGINE_CREDENTIALS, reason);
        }
    }
}
