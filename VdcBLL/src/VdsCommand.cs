/*
 * Base for host commands. The constructor copies VdsId from the parameters, and Description
 * returns the host name. InitializeVds makes the resource manager drop and then reload the host,
 * holding the reload until commit when a transaction is active. The class also provides helpers
 * that raise or clear power management alerts, validate the fence type against the cluster's
 * compatibility version, query fence status, and mark a host NonResponsive after a delay.
 */
using System;
using System.Transactions;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcCommon.VDSCommands;
using VdcUtils;
using VdcCommon.VdcAction;
using VdcDAL.DbBroker.AuditLogHandling;
using System.Threading;
using VdcCommon;
using VdcCommon.VdcQueries;
using VdcCommon;
using System.Text.RegularExpressions;

namespace VdcBLL
{
    abstract class VdsCommand : CommandBase
    {

        internal VdsCommand(VdsActionParameters parameters)
            : base(parameters)
        {
            VdsId = parameters.VdsId;
        }


        protected void InitializeVds()
        {
            // Removal happens at once, even inside a transaction; only the AddVds waits. If the
            // transaction rolls back, the host stays out of the manager until something adds it
            // again.
            Backend.Instance.ResourceManager.RunVdsCommand(VDSCommandType.RemoveVds, new RemoveVdsVDSCommandParameters(VdsId));
            // PostgreSQL reads no uncommitted row: inside the command's transaction the manager takes the host once it is committed
            if (Transaction.Current != null)
                Transaction.Current.TransactionCompleted += (s, e) => { if (e.Transaction.TransactionInformation.Status == TransactionStatus.Committed) Backend.Instance.ResourceManager.RunVdsCommand(VDSCommandType.AddVds, new AddVdsVDSCommandParameters(VdsId)); };
            else
            Backend.Instance.ResourceManager.RunVdsCommand(VDSCommandType.AddVds, new AddVdsVDSCommandParameters(VdsId));
        }

        protected override string Description
        {
            get
            {
                return VdsName;
            }
        }

        /// <summary>
        /// Queues the wait on the thread pool so the caller is not blocked. The callback reads
        /// VdsId from this instance on a pool thread.
        /// </summary>
        protected void RunSleepOnReboot()
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(SleepOnReboot));
        }

        private void SleepOnReboot(object stateInfo)
        {
            // The setting is in seconds. For example, 60 sleeps 60000 ms before the status is set
            // to NonResponsive.
            System.Threading.Thread.Sleep(Config.GetValue<int>(ConfigValues.WaitForVdsInitInSec) * 1000);
            Backend.Instance.ResourceManager.RunVdsCommand(VDSCommandType.SetVdsStatus,
                                                    new SetVdsStatusVDSCommandParameters(VdsId, VDSStatus.NonResponsive));            
        }

        /// <summary>
        /// Uses Vds.vds_id, so Vds must resolve to a host. The "Operation" value is the name of
        /// this command's VdcActionType member.
        /// </summary>
        private void Alert(AuditLogType logType)
        {
            AuditLogableBase logable = new AuditLogableBase();
            logable.VdsId = Vds.vds_id;
            logable.AddCustomValue("Operation", Enum.GetName(typeof(VdcActionType), ActionType));
            AlertDirector.Alert(logable, logType);   
        }

        protected void AlertIfPowerManagementNotConfigured(VdsStatic vdsStatic)
        {
            // Without power management there is no fence test to fail, so any fence-test-failed
            // alert is cleared along with raising the not-configured alert.
            if (!vdsStatic.pm_enabled || string.IsNullOrEmpty(vdsStatic.pm_type))
            {
                Alert(AuditLogType.VDS_ALERT_FENCE_IS_NOT_CONFIGURED);
                AlertDirector.RemoveVdsAlert(vdsStatic.vds_id, AuditLogType.VDS_ALERT_FENCE_TEST_FAILED);
            }
            else
            {
                AlertDirector.RemoveVdsAlert(vdsStatic.vds_id, AuditLogType.VDS_ALERT_FENCE_IS_NOT_CONFIGURED);
            }
        }

        protected void TestVdsPowerManagementStatus(VdsStatic vdsStatic)
        {
            if (vdsStatic.pm_enabled)
            {
                // The query's result is not used here.
                Backend.Instance.RunQuery(VdcQueryType.GetVdsFenceStatus, new VdsIdParametersBase(vdsStatic.vds_id));
            }
        }

        protected void AlertIfPowerManagementOperationFailed()
        {
            Alert(AuditLogType.VDS_ALERT_FENCE_OPERATION_FAILED);
        }

        protected void AlertIfPowerManagementOperationSkipped()
        {
            Alert(AuditLogType.VDS_ALERT_FENCE_OPERATION_SKIPPED);
        }

        protected void LogSettingVmToDown(int vdsId, Guid vmId)
        {
            AuditLogableBase logable = new AuditLogableBase(vdsId, vmId);
            AuditLogDirector.log(logable, AuditLogType.VM_SET_TO_DOWN);
        }

        /// <summary>
        /// In case power management for host is activated, make sure that pm_type
        /// is configured and that pm_type we received appears in the valid pm types
        /// list
        /// </summary>
        protected bool IsPowerManagementLegal(VdsStatic vdsStatic, String clsuterCompatibilityVersion)
        {            
            // Disabled power management is always legal. VdsFenceType for the cluster version is
            // treated as a comma-separated list, and the escaped pm_type must match one whole
            // item. With a list "alpha,beta", "beta" matches but "bet" does not.
            bool returnValue = true;
            if (vdsStatic.pm_enabled)
            {
                if (string.IsNullOrEmpty(vdsStatic.pm_type))
                {
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_POWER_MANAGEMENT_TYPE_CANNOT_BE_EMPTY.ToString());
                    returnValue = false;
                }
                else if (!Regex.IsMatch(Config.GetValue<string>(ConfigValues.VdsFenceType, clsuterCompatibilityVersion),
                    string.Format("(,|^){0}(,|$)", Regex.Escape(vdsStatic.pm_type))))
                {
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_POWER_MANAGEMENT_TYPE_INVALID.ToString());
                    returnValue = false;
                }
            }
            return returnValue;
        }
    }
}
