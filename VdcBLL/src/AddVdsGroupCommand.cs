/*
 * Creates a cluster from the record carried in the command parameters. CanDoAction rejects any of
 * these, reporting only the first one that fails: a duplicate name, a CPU unknown for the chosen
 * compatibility version, an unsupported version, or a data center whose version is above the
 * cluster's. ExecuteCommand replaces -1 sentinel values with configured defaults and inserts the
 * row. When the cluster belongs to a data center that already has the first default network, it
 * attaches that network, then returns the cluster ID. UpdateVdsGroupCommand reuses the static
 * version check and the default network list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcDAL.DbBroker.AuditLogHandling;
using VdcUtils;

namespace VdcBLL
{
    // Supports:
    //  - adding new cluster to system

    internal class AddVdsGroupCommand : VdsGroupOperationCommandBase
    {
        /// <summary>
        /// Shared with UpdateVdsGroupCommand; creation attaches only the first entry, while update
        /// walks every entry.
        /// </summary>
        public static List<string> DefaultNetworks = new List<string> { "telvatix" };

        /// <summary>
        /// Fails when the version is null or absent from the configured set of supported cluster
        /// levels. Callers pass their CanDoAction message list, so the error joins the other
        /// validation messages.
        /// </summary>
        public static bool CheckVersionSupported(Version compatibility_version, List<string> messages)
        {
            bool supported = true;
            if (compatibility_version == null ||
                !Config.GetValue<HashSet<Version>>(VdcUtils.ConfigValues.SupportedClusterLevels).Contains(compatibility_version))
            {
                messages.Add(VdcBllMessages.CLUSTER_ERROR_VERSION_NOT_SUPPORTED.ToString());
                supported = false;
            }
            return supported;
        }

        internal AddVdsGroupCommand(VdsGroupOperationParameters parameters)
            : base(parameters)
        {
        }

        protected override void ExecuteCommand()
        {
            VdsSelectionAlgorithm algorithmValue;

            // -1 marks the utilization thresholds as unset. The configured selection algorithm
            // name picks which pair of configured thresholds fills them. A name Enum.Parse cannot
            // read falls back to None, and None or any other value leaves both thresholds as they
            // came in.
            if (VdsGroup.high_utilization == -1)
            {
                try
                {
                    algorithmValue = (VdsSelectionAlgorithm)Enum.Parse(typeof(VdsSelectionAlgorithm),
                        Config.GetValue<string>(VdcUtils.ConfigValues.VdsSelectionAlgorithm));
                }
                catch
                {
                    algorithmValue = VdsSelectionAlgorithm.None;
                }
                if (algorithmValue == VdsSelectionAlgorithm.EvenlyDistribute)
                {
                    VdsGroup.high_utilization = Config.GetValue<int>(VdcUtils.ConfigValues.HighUtilizationForEvenlyDistribute);
                    VdsGroup.low_utilization = Config.GetValue<int>(VdcUtils.ConfigValues.LowUtilizationForEvenlyDistribute);
                }
                else if (algorithmValue == VdsSelectionAlgorithm.PowerSave)
                {
                    VdsGroup.high_utilization = Config.GetValue<int>(VdcUtils.ConfigValues.HighUtilizationForPowerSave);
                    VdsGroup.low_utilization = Config.GetValue<int>(VdcUtils.ConfigValues.LowUtilizationForPowerSave);
                }
            }
            if (VdsGroup.cpu_over_commit_duration_minutes == -1)
            {
                VdsGroup.cpu_over_commit_duration_minutes = Config.GetValue<int>(VdcUtils.ConfigValues.CpuOverCommitDurationMinutes);
            }
            // Defaults are filled before the insert so the stored row carries them.
            CheckMaxMemoryOverCommitValue();
            DbFacade.Instance.AddVDSGroups(VdsGroup);


            // VdsGroupOperationParametersData.VdsGroup is the same object as VdsGroup here, so
            // this reads the record just inserted. A cluster without a data center gets no
            // network, and a data center lacking a network of that name leaves the cluster without
            // one and reports nothing.
            if (VdsGroupOperationParametersData.VdsGroup.storage_pool_id != null)
            {
                // attach default network to the cluster
                string networkName = DefaultNetworks[0];
                List<VdcDAL.network> networks;
                VdcDAL.network defaultNetwork;

                networks = DbFacade.Instance.GetNetworksByStoragePoolId(VdsGroupOperationParametersData.VdsGroup.storage_pool_id.Value);
                defaultNetwork = networks.FirstOrDefault(n => n.name == networkName);

                if (defaultNetwork != null)
                {
                    DbFacade.Instance.AttachNetworkToCluster(defaultNetwork, VdsGroupOperationParametersData.VdsGroup.ID, NetworkStatus.Operational, false);
                }
            }

            ActionReturnValue = VdsGroup.ID;
            Succeeded = true;
        }

        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                return Succeeded ? AuditLogType.CLUSTER_CREATE : AuditLogType.CLUSTER_CREATE_FAILED;

            }
        }

        /// <summary>
        /// The checks form an else-if chain, so at most one failure message follows the ADD action
        /// message. For example, a data center at version 3.1 with a cluster at 3.0 fails the last
        /// check, while equal versions or a newer cluster pass.
        /// </summary>
        protected override bool CanDoAction()
        {
            bool returnValue = base.CanDoAction();
            var vdsGroupStoregePoolId = VdsGroup.storage_pool_id;

            ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VAR__ACTION__ADD.ToString());

            if (DbFacade.Instance.GetVdsGroupByGroupName(VdsGroup.name) != null)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.CLUSTER_ERROR_NAME_ALREADY_EXISTS.ToString());
                returnValue = false;
            }
            else if (!CpuFlagsManagerHandler.CheckIfCpusExist(VdsGroup.cpu_name, VdsGroup.compatibility_version))
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.CLUSTER_ERROR_TYPE_CPU_NOT_UNDERSTOOD.ToString());
                returnValue = false;
            }
            else if (!AddVdsGroupCommand.CheckVersionSupported(VdsGroup.compatibility_version, ReturnValue.CanDoActionMessages))
            {
                returnValue = false;
            }
            else if (vdsGroupStoregePoolId != null)
            {
                // The cluster and data-center should have the same compatibility_version
                base.StoragePoolId = vdsGroupStoregePoolId;
                // A null StoragePool skips the version comparison instead of failing validation.
                if (StoragePool != null && StoragePool.compatibility_version > VdsGroup.compatibility_version)
                {
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.STORAGE_POOL_VERSION_BIGGER_THEN_CLUSTER_ERROR.ToString());
                    returnValue = false;
                }
            }

            return returnValue;
        }
    }
}
