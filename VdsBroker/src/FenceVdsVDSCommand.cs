/*
 * Runs a power-management action against a host through the broker and turns the agent's reply
 * into a command result. The requested action is mapped to the agent's action word and the options
 * are serialised by VdsFencingOptions. The reply from fenceNode is kept in _result, which also
 * backs ReturnStatus and ReturnValueFromBroker. A status query succeeds only when the agent
 * reports a power state of on or off.
 */
using System;
using VdcCommon.VDSCommands;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcDAL.DbBroker.AuditLogHandling;
using VdcUtils;
using CookComputing.XmlRpc;

namespace VdsBroker
{
    internal class FenceVdsVDSCommand : VdsBrokerCommand
    {
        /// <summary>
        /// Reply from fenceNode; it is null until ExecuteVdsBrokerCommand runs, so the overridden
        /// properties below must not be read before that.
        /// </summary>
        private FenceStatusReturnForXmlRpc _result = null;

        internal FenceVdsVDSCommand(FenceVdsVDSCommandParameters parameters)
            : base(parameters)
        {

        }

        private FenceVdsVDSCommandParameters fenceVDSCommandParameters
        {
            get
            {
                return Parameters as FenceVdsVDSCommandParameters;
            }
        }

        private void Alert(AuditLogType logType)
        {
            AlertDirector.Alert(new AuditLogableBase() { VdsId = fenceVDSCommandParameters.TargetVdsID },
                                 logType);
        }

        /// <summary>
        /// Raises the alert for the target host id, with the given text stored under the custom
        /// value key Reason.
        /// </summary>
        private void Alert(AuditLogType logType, String reason)
        {
            AuditLogableBase alertable = new AuditLogableBase();
            alertable.VdsId = fenceVDSCommandParameters.TargetVdsID;
            alertable.AddCustomValue("Reason", reason);
            AlertDirector.Alert(alertable, logType);
        }

        protected void AlertPowerManagementStatusFailed(String reason)
        {
            Alert(AuditLogType.VDS_FENCE_STATUS_FAILED, reason);
        }

        protected override void ExecuteVdsBrokerCommand()
        {
            VdsFencingOptions fencingOpt = new VdsFencingOptions( fenceVDSCommandParameters.Type, fenceVDSCommandParameters.Options);
            string options = fencingOpt.ToInternalString();

            _result = Broker.fenceNode(
                fenceVDSCommandParameters.Ip,
                string.Empty,
                fenceVDSCommandParameters.Type,
                fenceVDSCommandParameters.User,
                fenceVDSCommandParameters.Password,
                GetActualActionName(), 
                string.Empty,
                options);
            // Invoke return value
            ProceedProxyReturnValue();

            // Starts as failed so that a status reply with an unrecognised power state stays
            // failed.
            VDSReturnValue.Succeeded = false;
            if (fenceVDSCommandParameters.Action == FenceActionType.Status && _result.Power != null)
            {
                // Power is lower-cased so that, for example, "ON" or "Off" from the agent still
                // matches the cases below.
                string rp = _result.Power.ToLower();
                string message = _result.mStatus.mMessage;
                switch (rp)
                {
                    case "on":
                    case "off":
                        VDSReturnValue.Succeeded = true;
                        break;

                    default:
                        // The alert is raised only for a non-negative target host id.
                        if (fenceVDSCommandParameters.TargetVdsID >= 0)
                        {
                            AlertPowerManagementStatusFailed(message);
                        }
                        break;
                }
                FenceStatusReturnValue rv = new FenceStatusReturnValue(rp, message); 
                ReturnValue = (Object)rv;
            }
            else
            {
                // Non-status actions, and status replies with no Power field, count as succeeded;
                // the value is the agent's message, or an empty string when that is null.
                ReturnValue = (object)((_result.mStatus.mMessage != null) ? _result.mStatus.mMessage : String.Empty);
                VDSReturnValue.Succeeded = true;
            }
        }

        protected override StatusForXmlRpc ReturnStatus
        {
            // Falls back to a new empty StatusForXmlRpc when the reply carries no status.
            get { return (_result.mStatus != null) ? _result.mStatus : new StatusForXmlRpc(); }
        }

        private string GetActualActionName()
        {
            // deciding the real action
            string ret;
            // For example, Restart becomes reboot, Start becomes on and Stop becomes off; Status
            // and any other value fall through to status.
            switch (fenceVDSCommandParameters.Action)
            {
                case FenceActionType.Restart:
                    ret = "reboot";
                    break;
                case FenceActionType.Start:
                    ret = "on";
                    break;
                case FenceActionType.Stop:
                    ret = "off";
                    break;
                default:
                    ret = "status";
                    break;
            }
            
            return ret;
        }

        protected override Object ReturnValueFromBroker
        {
            get { return _result; }
        }
    }
}
