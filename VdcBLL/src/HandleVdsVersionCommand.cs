/*
 * Decides whether a host's software version is acceptable and sets the host non-operational when
 * it is not. The host passes if its partial version is in the configured SupportedVDSMVersions
 * set, or if its supported_rhevms list contains the major.minor part of
 * DefaultConfigurationVersion. In both cases CheckClusterVersionSupported must also accept the
 * cluster's compatibility version.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Transactions;
using VdcCommon.VdcAction;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcUtils;

namespace VdcBLL
{
    [InternalCommand]
    internal class HandleVdsVersionCommand : VdsCommand
    {
        /// <summary>
        /// Cluster level assumed for a host that reports no supported cluster levels.
        /// </summary>
        private static readonly Version DEFAULT_CLUSTER_VERSION_FOR_VDS_WITHOUT_SUPPORTED_VERSIONS = new Version("2.1");
        
        internal HandleVdsVersionCommand(VdsActionParameters parameters)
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
            else if (Vds.status == VDSStatus.PendingApproval || Vds.status == VDSStatus.InstallFailed)
            {
                ReturnValue.CanDoActionMessages.Add((VdcBllMessages.VDS_WRONG_STATUS_FOR_ATTEMPT_RECOVERY).ToString());
                result = false;
            }
            return result;
        }

        protected override void ExecuteCommand()
        {
            VDSGroup vdsGroup = DbFacade.Instance.GetVDSGroupsByGroupId(Vds.vds_group_id);
            // for backward comaptibility we add the default supported telvatix version for each vds
            Version telvatixVersion = new Version(new Version(Config.GetValue<string>(ConfigValues.DefaultConfigurationVersion)).ToString(2));

            bool supportedTelvatixVersion =
                Config.GetValue<HashSet<Version>>(ConfigValues.SupportedVDSMVersions).Contains(Vds.Version.PartialVersion) 
                    || !String.IsNullOrEmpty(Vds.supported_rhevms) && Vds.SupportedRHEVMSVersionsSet.Contains(telvatixVersion);
            
            supportedTelvatixVersion = supportedTelvatixVersion && CheckClusterVersionSupported(vdsGroup.compatibility_version, Vds);

            if (!supportedTelvatixVersion)
            {
                Backend.Instance.RunAction(VdcActionType.SetNonOperationalVds,
                                            new SetNonOperationalVdsParameters(VdsId,
                                                                               VdsMovedToNonOperationalType.
                                                                                   Version)
                                            { SaveToDb = true });
            }

            Succeeded = true;
        }

        /// <summary>
        /// A host with empty supported_cluster_levels accepts only cluster version 2.1. Otherwise
        /// the cluster version must be in its SupportedClusterVersionsSet. For example, empty
        /// levels with a 2.2 cluster returns false.
        /// </summary>
        internal static bool CheckClusterVersionSupported(Version clusterCompatibilityVersion, VDS vds)
        {
            return (String.IsNullOrEmpty(vds.supported_cluster_levels) &&
                    clusterCompatibilityVersion == DEFAULT_CLUSTER_VERSION_FOR_VDS_WITHOUT_SUPPORTED_VERSIONS)
                   ||
                   (!String.IsNullOrEmpty(vds.supported_cluster_levels) &&
                    vds.SupportedClusterVersionsSet.Contains(clusterCompatibilityVersion));
        }
    }
}
