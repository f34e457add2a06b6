/*
 * Migrates a VM when a client connects to it, in one of two directions, each turned on by its own
 * configuration flag: onto the power client host matched by the client's IP address, or off the
 * power client host the VM now runs on. The constructor looks up the power client through a lazily
 * run, cached query and, when one is found, makes it the host selector's destination. CanDoAction
 * rejects flag, host and client combinations that no direction can serve, then defers to the base
 * migration checks. Execution tries the move onto the power client first and otherwise falls back
 * to the general migration when its flag is on.
 */
using System;
using System.Linq;
using VdcDAL;
using VdcUtils;
using VdcCommon.VdcAction;

namespace VdcBLL
{
    /// <summary>
    /// This command performs PowerClientMigrateOnConnectCheckCommand, i.e. performs a migration from a non-power client to a power client
    /// </summary>
    internal class PowerClientMigrateOnConnectCheckCommand : MigrateVmCommand
    {
        /// <summary>
        /// Cached lookup result; it stays null when the query finds nothing, so each later read of
        /// PowerClient runs the query again.
        /// </summary>
        private VDS _powerClient;

        internal PowerClientMigrateOnConnectCheckCommand(PowerClientMigrateOnConnectCheckParameters parameters)
            : base(parameters)
        {
            this.VdsId = parameters.VdsId;
            
            // Reading PowerClient here runs the lookup during construction, so CanDoAction and
            // execution can reuse the cached host; the selector is steered only when a power
            // client is found.
            if (PowerClient != null)
            {
                this.VdsSelector.DestinationVdsId = PowerClient.vds_id;
                this.VdsSelector.CheckDestinationFirst = true;
            }
        }

        private PowerClientMigrateOnConnectCheckParameters PowerClientMigrateOnConnectCheckParametersValue
        {
            get
            {
                // Yields null when the parameters are of another type.
                return Parameters as PowerClientMigrateOnConnectCheckParameters;
            }
        }

        private VDS PowerClient
        {
            get
            {
                if (_powerClient == null)
                {
                    VdcCommon.VdcQueries.VdcQueryReturnValue result = Backend.Instance.RunQuery(VdcCommon.VdcQueries.VdcQueryType.GetPowerClient, new VdcCommon.VdcQueries.GetPowerClientByClientInfoParameters(PowerClientMigrateOnConnectCheckParametersValue.ClientIp));

                    // Only a successful query whose value is a VDS is cached; any other outcome
                    // leaves PowerClient null, which the checks below treat as a client that is
                    // not a power client.
                    if (result != null && result.Succeeded && result.ReturnValue != null && result.ReturnValue is VDS)
                    {
                        _powerClient = result.ReturnValue as VDS;
                    }
                }

                return _powerClient;
            }
        }

        #region Action methods
        protected override void ExecuteCommand()
        {
            PowerClientMigrateOnConnectCheck();
        }

        protected override bool CanDoAction()
        {
            // Checks run in order and stop at the first failure: at least one flag must be on, the
            // VM's host must exist, and with only the to-power-client flag on, a power client must
            // be found.
            bool retVal = true;
            
            // Check configuration
            if (!Config.GetValue<bool>(ConfigValues.PowerClientAutoMigrateToPowerClientOnConnect) && !Config.GetValue<bool>(ConfigValues.PowerClientAutoMigrateFromPowerClientToVdsWhenConnectingFromRegularClient))
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_IRRELEVANT_FOR_POWER_CLIENT.ToString());
                retVal = false;
            }
            else if (this.Vds == null)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_HOST_DOES_NOT_EXIST.ToString());
                retVal = false;
            }
            else if (Config.GetValue<bool>(ConfigValues.PowerClientAutoMigrateToPowerClientOnConnect) && !Config.GetValue<bool>(ConfigValues.PowerClientAutoMigrateFromPowerClientToVdsWhenConnectingFromRegularClient) && PowerClient == null)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_AUTO_MIGRATION_CLIENT_IS_NOT_POWER_CLIENT.ToString());
                retVal = false;
            }
            else
            {
                // Check that the client ip doesn't relate to the host we are running on ( if the client is a power client)
                if (PowerClient != null && Config.GetValue<bool>(ConfigValues.PowerClientAutoMigrateToPowerClientOnConnect))
                {
                    // Moving onto the host the VM already runs on is refused, e.g. when the power
                    // client's vds_id equals VdsId.
                    if (PowerClient.vds_id.Equals(this.VdsId))
                    {
                        ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_AUTO_MIGRATION_POWER_CLIENT_NET_IDENTICAL.ToString());
                        retVal = false;
                    }
                }

                // retVal keeps this block from adding a second message. With this flag on, the
                // current host must be of power client type even when the other direction could
                // proceed: with both flags on, a regular host and a distinct power client, the
                // action is still rejected.
                if (retVal && Config.GetValue<bool>(ConfigValues.PowerClientAutoMigrateFromPowerClientToVdsWhenConnectingFromRegularClient))
                {
                    QLogger.Instance.DebugFormat("VdcBll.PowerClientMigrateOnConnectCheck - checking PowerClientAutoMigrateFromPowerClientToVdsWhenConnectingFromRegularClient");

                    // Check that the host is a power client
                    if (!Vds.vds_type.Equals(VDSType.PowerClient))
                    {
                        ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_DID_NOT_CONNECT_FROM_POWER_CLIENT.ToString());
                        retVal = false;
                    }
                    else if (PowerClient != null)
                    {
                        // Check that the VDS is not the power client
                        if (this.VdsId.Equals(PowerClient.vds_id))
                        {
                            ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_VDS_IS_THE_POWER_CLIENT.ToString());
                            retVal = false;
                        }
                    }
                }
            }

            if (!retVal)
                return false;

            // The base checks run only after these pass, so a failure above is reported without
            // them.
            return base.CanDoAction();
        }
        #endregion

        #region Private logic
        private void PowerClientMigrateOnConnectCheck()
        {
            if (PowerClient != null && Config.GetValue<bool>(ConfigValues.PowerClientAutoMigrateToPowerClientOnConnect))
            {
                // If the selector returns another host, the move onto the power client is dropped
                // and control falls through to the general migration below, which runs only when
                // the second flag is on.
                if (!this.VdsSelector.GetVdsToRunOn().Equals(PowerClient.vds_id))
                {
                    QLogger.Instance.DebugFormat("VdcBll.PowerClientMigrateOnConnectCheck - Can't migrate to power client, since getVdsToRunOn rejected the run");
                }
                else
                {
                    // The client is in the power client pool, so we want to migrate the VM to the power client
                    QLogger.Instance.DebugFormat("VdcBll.PowerClientMigrateOnConnectCheck - Migrating the VM to the power client");
                    
                    // The destination id and the destination object are both set before the base
                    // migration runs, so it targets the power client.
                    VdsDestinationId = PowerClient.vds_id;
                    _destinationVds = PowerClient;

                    base.ExecuteVmCommand();
                    return;
                }
            }
            
            if (Config.GetValue<bool>(ConfigValues.PowerClientAutoMigrateFromPowerClientToVdsWhenConnectingFromRegularClient))
            {
                // The client is not in the power client pool, so we want to migrate from the power client the VM is currently running on
                QLogger.Instance.DebugFormat("VdcBll.PowerClientMigrateOnConnectCheck - Client is not a power client, so we got here to migrate from the power client the VM is currently running on");

                QLogger.Instance.DebugFormat("VdcBll.PowerClientMigrateOnConnectCheck - Migrating the VM to a VDS");

                // No destination is assigned here, so the target comes from the base command.
                base.ExecuteVmCommand();
            }
        }
        #endregion

        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                // Chosen from Succeeded, so a failed check or execution logs the failure type
                // instead of the start.
                return Succeeded ? AuditLogType.POWER_CLIENT_AUTO_MIGRATION_STARTING : AuditLogType.POWER_CLIENT_AUTO_MIGRATION_FAILED;
            }
        }
    }
}
