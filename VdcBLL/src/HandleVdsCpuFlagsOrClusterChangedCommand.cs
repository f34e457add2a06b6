/*
 * Re-checks a host's CPU flags against its cluster's CPU type and sets the host non-operational
 * when they don't fit. If the cluster has no CPU name yet, the best CPU matching the host's flags
 * is found and saved to the cluster through UpdateVdsGroup before the check. The _hasFlags field,
 * set during execution, later picks the audit type that AuditLogTypeValue reports.
 */
using System.Transactions;
using VdcCommon.VdcAction;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcUtils;

namespace VdcBLL
{
    internal class HandleVdsCpuFlagsOrClusterChangedCommand : VdsCommand
    {
        private bool _hasFlags = true;

        internal HandleVdsCpuFlagsOrClusterChangedCommand(VdsActionParameters parameters)
            : base(parameters)
        {
        }

        protected override bool CanDoAction()
        {
            bool result = true;
            if (Vds == null)
            {
                ReturnValue.CanDoActionMessages.Add((VdcBllMessages.VM_SOURCE_IS_NOT_VALID).ToString());
                result = false;
            }
            return result;
        }

        protected override void ExecuteCommand()
        {
            string minServerCpu = Vds.vds_group_cpu_name;
            bool validServer = true;
            // An empty cluster CPU name means the cluster type is not yet set, so it is derived
            // from this host's flags.
            if (string.IsNullOrEmpty(minServerCpu))
            {
                ServerCpu cpu = CpuFlagsManagerHandler.FindMaxServerCpuByFlags(Vds.cpu_flags, Vds.vds_group_compatibility_version);
                if (cpu == null)
                {
                    // No match with non-empty flags marks the host invalid. No match with empty
                    // flags only clears _hasFlags, and the check below is then skipped because it
                    // needs flags.
                    if (!string.IsNullOrEmpty(Vds.cpu_flags))
                    {
                        validServer = false;
                    }
                    else
                    {
                        _hasFlags = false;
                    }
                    QLogger.Instance.ErrorFormat("Could not find server cpu for server {0}:{1}, flags: {2}", VdsId, Vds.vds_name, Vds.cpu_flags);
                }
                else
                {
                    VDSGroup vdsGroup = DbFacade.Instance.GetVDSGroupsByGroupId(Vds.vds_group_id);
                    vdsGroup.cpu_name = cpu.CpuName;
                    Backend.Instance.RunAction(VdcActionType.UpdateVdsGroup, new VdsGroupOperationParameters(vdsGroup) { TransactionScopeOption = TransactionScopeOption.Suppress, IsInternalCommand = true });
                    minServerCpu = cpu.CpuName;
                }
            }
            // A host reporting no flags is never set non-operational here.
            if (!string.IsNullOrEmpty(Vds.cpu_flags) &&
                (!validServer || !CpuFlagsManagerHandler.CheckIfServerOkForCluster(minServerCpu, Vds.cpu_flags, Vds.vds_group_compatibility_version)))
            {
                Backend.Instance.RunAction(VdcActionType.SetNonOperationalVds,
                                            new SetNonOperationalVdsParameters(VdsId,
                                                                               VdsMovedToNonOperationalType.
                                                                                   NotSupportedCpuFlags)
                                            { SaveToDb = true });
            }
            else
            {
                // Nothing was changed, so this run is not logged.
                CommandShouldBeLogged = false;
            }

            Succeeded = true;
        }

        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                // INVALID is reported only when the host had no flags and no CPU matched. An
                // invalid flag set still reports VALID.
                return _hasFlags ? AuditLogType.VDS_CPU_FLAGS_OR_CLUSTER_CHANGE_VALID : AuditLogType.VDS_CPU_FLAGS_OR_CLUSTER_CHANGE_INVALID;
            }
        }
    }
}
