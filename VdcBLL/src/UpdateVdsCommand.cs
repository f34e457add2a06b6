/*
 * Validates and applies an update to a host's static data. CanDoAction reads the stored host into
 * _oldVds and, on a cluster change, the target cluster into _newGroup; ExecuteCommand reads both
 * fields, so it depends on a successful CanDoAction having run first. Execution writes the static
 * row first, then re-registers the host with the resource manager if needed, moves SPM ids and
 * reinitializes clusters on a cluster move, and queues reinstallation. It then re-evaluates
 * network status for a host that was Up and ends with the power-management alert and status test.
 * The audit type follows Succeeded.
 */
using System;
using System.Collections.Generic;

using VdcCommon.VdcAction;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcCommon.VDSCommands;
using VdcCommon.VdcQueries;
using VdcUtils;

namespace VdcBLL
{
    /// <summary>
    /// Updates a host's static data and, when needed, re-registers it, moves it between clusters
    /// and starts reinstallation.
    /// </summary>
    class UpdateVdsCommand : VdsCommand
    {
        /// <summary>
        /// The host as read during validation; ExecuteCommand compares the new parameters with it
        /// to decide re-registration, cluster-move handling and network refresh.
        /// </summary>
        VDS _oldVds;
        /// <summary>
        /// Set only when the cluster changes and the target cluster exists; ExecuteCommand
        /// dereferences it only under the same cluster-change test.
        /// </summary>
        VDSGroup _newGroup = null;

        static UpdateVdsCommand()
        {
            CommandParametersInitializer parameterInitializer = new CommandParametersInitializer();
            parameterInitializer.AddParameter(typeof(VdsStatic), "mVds");
        }

        protected override bool CanDoAction()
        {
            // Starts false so every failing branch leaves it false; only the last two success
            // branches set it true.
            bool returnValue = false;
            _oldVds = DbFacade.Instance.GetVdsByVdsId(VdsId);
            // Power-management types are checked against the host's current cluster version unless
            // a cluster move below replaces it.
            String validPmCompatibilityVersion = _oldVds != null ? _oldVds.vds_group_compatibility_version.ToString() : null;
            // A missing host or missing static data adds no specific message here, and the
            // short-circuit below then skips the power-management check, so only the generic
            // action and type messages are reported.
            if (_oldVds != null && UpdateVdsParameters.VdsStaticData != null)
            {
                // Refuses changes to fields the host's current status does not allow; that failure
                // is reported with the active-VM message.
                if (VdsHandler.IsUpdateValid(UpdateVdsParameters.VdsStaticData, _oldVds.StaticData, _oldVds.status))
                {
                    // The checks form an else-if chain, so at most one specific message is added;
                    // an empty name reuses the same-name message.
                    if (UpdateVdsParameters.VdsStaticData.vds_name == string.Empty)
                    {
                        ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VDS_CANNOT_UPDATE_VDS_HOST_WITH_SAME_NAME_EXIST.ToString());
                    }
                    else if (_oldVds.vds_name.ToLower() != UpdateVdsParameters.VdsStaticData.vds_name.ToLower() && VdsHandler.isVdsWithSameNameExistStatic(UpdateVdsParameters.VdsStaticData.vds_name))
                    {
                        // Names are compared lower-cased, so renaming "Host1" to "host1" skips the
                        // uniqueness lookup, while renaming "a" to "b" fails here if another host
                        // is already named "b".
                        ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VDS_CANNOT_UPDATE_VDS_HOST_WITH_SAME_NAME_EXIST.ToString());
                    }
                    else if (_oldVds.host_name.ToLower() != UpdateVdsParameters.VdsStaticData.host_name.ToLower() && VdsHandler.isVdsWithSameHostExistStatic(UpdateVdsParameters.VdsStaticData.host_name))
                    {
                        // Same case-insensitive rule for the host name, but reported with the
                        // not-unique message.
                        ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VDS_CANNOT_ADDING_VDS_NAME_NOT_UNIQUE.ToString());
                    }
                    else if (UpdateVdsParameters.InstallVds && _oldVds.status != VDSStatus.Maintenance && _oldVds.status != VDSStatus.NonOperational
                             && _oldVds.status != VDSStatus.InstallFailed)
                    {
                        // Reinstallation is allowed only from Maintenance, NonOperational or
                        // InstallFailed.
                        ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VDS_INSTALLING_INVALID_STATUS.ToString());
                    }
                    else if (UpdateVdsParameters.InstallVds && string.IsNullOrEmpty(UpdateVdsParameters.RootPassword) && UpdateVdsParameters.VdsStaticData.vds_type == VDSType.VDS)
                    {
                        // The root password is required only for hosts of type VDS; other types
                        // may install without one.
                        ReturnValue.CanDoActionMessages.Add(VdcBllMessages.CAN_DO_ACTION_VDS_NO_ROOT_PASSWORD.ToString());
                    }
                    else if (!UpdateVdsParameters.InstallVds && _oldVds.port != UpdateVdsParameters.VdsStaticData.port)
                    {
                        // The port may change only together with an install request.
                        ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VDS_CANNOT_UPDATE_VDS_PORT_WHILE_NOT_INSTALLING.ToString());
                    }
                    else if (_oldVds.vds_group_id != UpdateVdsParameters.VdsStaticData.vds_group_id)
                    {
                        // Kept for ExecuteCommand, which reads the new cluster's storage pool.
                        _newGroup = DbFacade.Instance.GetVDSGroupsByGroupId(UpdateVdsParameters.VdsStaticData.vds_group_id);
                        if (_newGroup == null)
                        {
                            ReturnValue.CanDoActionMessages.Add(VdcBllMessages.CAN_DO_ACTION_FAILED_VDS_GROUP_NOT_EXISTS.ToString());
                        }
                        else
                        {
                            // Power management is then validated against the target cluster's
                            // version instead of the current one.
                            validPmCompatibilityVersion = _newGroup.compatibility_version.ToString();
                            returnValue = true;
                        }
                    }
                    else
                    {
                        returnValue = true;
                    }
                }
                else
                {
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VDS_CANNOT_UPDATE_VDS_WITH_ACTIVE_VM.ToString());
                }
            }
            // Power management is checked only when every earlier check passed.
            returnValue = returnValue && IsPowerManagementLegal(UpdateVdsParameters.VdsStaticData, validPmCompatibilityVersion);

            // The action and type messages are appended on every failure, including a missing
            // host.
            if (!returnValue)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VAR__ACTION__UPDATE.ToString());
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VAR__TYPE__HOST.ToString());
            }
            return returnValue;
        }

        internal UpdateVdsCommand(VdsActionParameters parameters)
            : base(parameters)
        {
        }

        /// <summary>
        /// The as-cast yields null when the parameters are of any other type.
        /// </summary>
        private UpdateVdsActionParameters UpdateVdsParameters
        {
            get
            {
                return Parameters as UpdateVdsActionParameters;
            }
        }

        protected override void ExecuteCommand()
        {

            // Runs first so the static row already holds the new values when the host is
            // re-initialized.
            UpdateVdsData();
            if (NeedToUpdateVdsBroker())
            {
                // Address, identity, port or cluster changes need the resource manager to drop and
                // re-add the host.
                InitializeVds();
            }

            if (_oldVds.vds_group_id != UpdateVdsParameters.VdsStaticData.vds_group_id)
            {
                // SPM ids belong to a storage pool, so a move across pools releases the old id and
                // assigns a new one.
                if (_newGroup.storage_pool_id != _oldVds.storage_pool_id)
                {
                    VDSGroup oldGroup = DbFacade.Instance.GetVDSGroupsByGroupId(_oldVds.vds_group_id);

                    // The old id is released only if the old cluster had a pool, and a new one is
                    // requested only if the new cluster has one. Remove runs before add because
                    // the add command refuses a host that still has a mapping.
                    if (oldGroup != null && oldGroup.storage_pool_id != null)
                    {
                        Backend.Instance.RunAction(VdcActionType.RemoveVdsSpmId, UpdateVdsParameters);
                    }
                    if (_newGroup.storage_pool_id != null)
                    {
                        Backend.Instance.RunAction(VdcActionType.AddVdsSpmId, UpdateVdsParameters);
                    }
                }
                // Keeps the in-memory host in step with the new cluster before the cluster
                // handlers run.
                Vds.vds_group_id = UpdateVdsParameters.VdsStaticData.vds_group_id;
                VdsHandler.HandleVdsCpuFlagsOrClusterChanged(VdsId);

                // Both clusters are reinitialized because one lost a host and the other gained it.
                VdsGroupCommandBase.HandleVdsGroupInitialization(_oldVds.vds_group_id);
                VdsGroupCommandBase.HandleVdsGroupInitialization(UpdateVdsParameters.VdsStaticData.vds_group_id);
            }

            if (UpdateVdsParameters.InstallVds)
            {
                // One parameter object in the list, so a single install action is queued for this
                // host.
                Backend.Instance.RunMultipleActions(VdcActionType.InstallVds,
                    new List<VdcActionParametersBase>()
                    {
                        new InstallVdsParameters(VdsId, UpdateVdsParameters.RootPassword)
                        {
                            IsReinstallOrUpgrade = UpdateVdsParameters.IsReinstallOrUpgrade,
                            oVirtIsoFile = UpdateVdsParameters.oVirtIsoFile
                        }
                    });
            }

            // Only a host that was Up affects network status, so each cluster network is
            // re-evaluated.
            if (_oldVds.status == VDSStatus.Up)
            {
                List<network_cluster> list = DbFacade.Instance.GetAllNetworkToClusterByClusterId(_oldVds.vds_group_id);
                List<network> networks = DbFacade.Instance.getNetworksByClusterId(_oldVds.vds_group_id);
                // Pairs each cluster link with its network by id; SetNetworkStatus is called once
                // per matching pair. It uses the old cluster id, so after a move the cluster the
                // host left is the one re-evaluated.
                foreach (network_cluster nc in list)
                {
                    foreach (network n in networks)
                    {
                        if (n.id == nc.network_id)
                        {
                            AttachNetworkToVdsGroupCommand.SetNetworkStatus(_oldVds.vds_group_id, n);                            
                        }
                    }
                }
            }
            // Both power-management steps run last, on the new static data, after any move or
            // install request.
            AlertIfPowerManagementNotConfigured(UpdateVdsParameters.VdsStaticData);
            TestVdsPowerManagementStatus(UpdateVdsParameters.VdsStaticData);
            Succeeded = true;
        }
        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                if (!Succeeded)
                {
                    return AuditLogType.USER_FAILED_UPDATE_VDS;
                }
                return AuditLogType.USER_UPDATE_VDS;
            }
        }

        /// <summary>
        /// Writes the static row from the parameters, overwriting pm_options even when no fencing
        /// options were sent.
        /// </summary>
        private void UpdateVdsData()
        {
            // Fencing options are rebuilt from the parameters and stored as empty when absent.
            UpdateVdsParameters.VdsStaticData.pm_options = UpdateVdsParameters.VdsFencingOptions != null ? UpdateVdsParameters.VdsFencingOptions.ToString() : string.Empty;
            DbFacade.Instance.UpdateVdsStatic(UpdateVdsParameters.VdsStaticData);
            if (UpdateVdsParameters.InstallVds)
            {
                // The status is set before the install action is queued, so the host already shows
                // Installing.
                Backend.Instance.ResourceManager.RunVdsCommand(VDSCommandType.SetVdsStatus,
                        new SetVdsStatusVDSCommandParameters(VdsId, VDSStatus.Installing));
            }
        }

        /// <summary>
        /// The list matches the status-restricted fields in VdsHandler except subnet_mask, so a
        /// change to subnet_mask alone does not re-register the host.
        /// </summary>
        private bool NeedToUpdateVdsBroker()
        {
            return VdsHandler.IsFieldsUpdated(UpdateVdsParameters.VdsStaticData, _oldVds.StaticData, 
                new List<string>() { "host_name", "ip", "vds_unique_id", "port", "vds_group_id" });
        }
    }
}
