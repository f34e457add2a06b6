/*
 * Puts a list of hosts into maintenance in one pass. CanDoAction loads each host, records it and
 * its cluster id, and rejects missing, not installed or SPM hosts as well as states that block
 * maintenance. For a single host with running VMs, it also requires another Up host in the same
 * cluster. ExecuteCommand depends on the state CanDoAction filled in. It marks the hosts
 * PreparingForMaintenance, runs a MaintananceVds action per id, then refreshes network status for
 * each recorded cluster.
 */
using System;
using System.Collections.Generic;
using VdcCommon.Interfaces;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcUtils;
using VdcCommon.VDSCommands;
using VdcCommon.AsyncTasks;

namespace VdcBLL
{
    [NonTransactiveCommand]
    [InternalCommand]
    internal class MaintananceNumberOfVdssCommand : CommandBase
    {
        /// <summary>
        /// Hosts keyed by id, filled by CanDoAction. An id listed twice is stored once, and an id
        /// with no record is stored with a null value.
        /// </summary>
        private Dictionary<int, VDS> vdssToMaintenance = new Dictionary<int, VDS>();
        /// <summary>
        /// Cluster id of each found host, in list order. Two hosts in one cluster add that id
        /// twice, so ExecuteCommand refreshes its networks twice.
        /// </summary>
        private List<int> _vdsGroupIds;

        /// <summary>
        /// Initializes a new instance of the <see cref="MaintananceNumberOfVdssCommand"/> class.
        /// </summary>
        /// <param name="parameters"></param>
        internal MaintananceNumberOfVdssCommand(MaintananceNumberOfVdssParameters parameters)
            : base(parameters)
        {
        }

        private MaintananceNumberOfVdssParameters MaintananceNumberOfVdssParameters
        {
            get { return Parameters as MaintananceNumberOfVdssParameters; }
        }

        private void MoveVdssToGoingToMaintananceMode()
        {
            foreach (var vds in vdssToMaintenance.Values)
            {
                // Hosts already preparing, in maintenance or initializing keep their status. Every
                // other host is switched to PreparingForMaintenance before its maintenance action
                // runs.
                if (vds.status != VdcDAL.VDSStatus.PreparingForMaintenance 
                    && vds.status != VdcDAL.VDSStatus.Maintenance
                    && vds.status != VdcDAL.VDSStatus.Initializing)
                {
                    Backend.Instance.ResourceManager.RunVdsCommand(
                        VDSCommandType.SetVdsStatus,
                        new SetVdsStatusVDSCommandParameters(vds.vds_id, VdcDAL.VDSStatus.PreparingForMaintenance));
                }
            }
        }

        private void MigrateAllVdss()
        {
            VdcReturnValueBase ret;
            // Iterates the raw id list rather than the dictionary, so a duplicated id gets its own
            // MaintananceVds action.
            foreach (int vdsId in MaintananceNumberOfVdssParameters.VdsIdList)
            {
                ret = Backend.Instance.RunAction(VdcActionType.MaintananceVds,
                                                 new MaintananceVdsParameters(vdsId,
                                                                          MaintananceNumberOfVdssParameters.IsInternal) { SessionId = Parameters.SessionId });
                // A rejected host does not stop the loop. Its messages are merged and CanDoAction
                // is set to false after the fact, while Succeeded below is still set to true.
                if (!ret.CanDoAction)
                {
                    ReturnValue.CanDoActionMessages.AddRange(ret.CanDoActionMessages);
                    ReturnValue.CanDoAction = false;
                }
            }
        }

        protected override void ExecuteCommand()
        {
            MoveVdssToGoingToMaintananceMode();
            MigrateAllVdss();

            // Relies on _vdsGroupIds having been built by CanDoAction first. Without it, this loop
            // has no list to read.
            foreach (int id in _vdsGroupIds)
            {
                List<VdcDAL.network> nets = VdcDAL.DbBroker.DbFacade.Instance.getNetworksByClusterId(id);
                foreach (VdcDAL.network net in nets)
                {
                    AttachNetworkToVdsGroupCommand.SetNetworkStatus(id, net);
                }
            }
            Succeeded = true;
        }

        protected override bool CanDoAction()
        {
            bool retVal = true;
            // Rebuilt on each validation so repeated calls do not pile up cluster ids.
            _vdsGroupIds = new List<int>();

            int vdssCount = 0;
            foreach (int vdsId in MaintananceNumberOfVdssParameters.VdsIdList)
            {
                VDS vds = VdcDAL.DbBroker.DbFacade.Instance.GetVdsByVdsId(vdsId);
                if (vds != null)
                {
                    _vdsGroupIds.Add(vds.vds_group_id);
                }
                // The checks form one else-if chain, so only the first match reports. For example,
                // an SPM host that is also NotInstalled gets only VDS_NO_INSTALL.
                if (vds == null)
                {
                    QLogger.Instance.Error(string.Format("ResourceManager::vdsMaintenance could not find vds_id = '{0}'", vdsId));
                    ReturnValue.CanDoActionMessages.Add(VdcDAL.VdcBllMessages.VDS_NOT_FOUND.ToString());
                    retVal = false;

                }
                else if (vds.status == VdcDAL.VDSStatus.NotInstalled)
                {
                    ReturnValue.CanDoActionMessages.Add(VdcDAL.VdcBllMessages.VDS_NO_INSTALL.ToString());
                    retVal = false;
                }
                else if (vds.spm_status == VdsSpmStatus.SPM)
                {
                    ReturnValue.CanDoActionMessages.Add(VdcDAL.VdcBllMessages.VDS_SPM.ToString());
                    retVal = false;
                }
                else if (vds.status == VDSStatus.Maintenance && vds.vm_count != null && vds.vm_count > 0)
                {
                    retVal = false;
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.HOST_ALREADY_IN_MAINTENANCE.ToString());
                }
                else if (vds.status == VDSStatus.Maintenance && vds.spm_status != VdsSpmStatus.None)
                {
                    retVal = false;
                    ReturnValue.CanDoActionMessages.Add(VdcDAL.VdcBllMessages.HOST_ALREADY_SPM.ToString());
                }
                else if (vds.spm_status == VdsSpmStatus.Contending && vds.status == VDSStatus.Up)
                {
                    try
                    {
                        Dictionary<Guid, AsyncTaskStatus> taskStatusesList = 
                            (Dictionary<Guid, AsyncTaskStatus>)Backend.Instance.ResourceManager.RunVdsCommand(
                            VDSCommandType.HSMGetAllTasksStatuses, new VdsIdVDSCommandParametersBase(vdsId)).ReturnValue;

                        if (taskStatusesList.Count > 0)
                        {
                            ReturnValue.CanDoActionMessages.Add(VdcDAL.VdcBllMessages.SPM_HAS_TASKS.ToString());
                            retVal = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        QLogger.Instance.Error("Error getting spm task list.", ex);
                    }
                 }

                // The host is added even when its record was not found.
                if (!vdssToMaintenance.ContainsKey(vdsId))
                {
                    vdssToMaintenance.Add(vdsId, vds);
                }
                // Counts every id, including missing and repeated ones. A list of one id given
                // twice counts 2 and skips the single-host check below.
                vdssCount++;
            }

            // check that there is a way to run the VMs on the VDSs. If there is need to maintences 
            // the last vds and there are other running VDSs then the maintenence should fail.
            // If the user wants to put all the cluster in maintenece then  the migration should wait until
            // there is more then one up VDS.
            if (retVal && vdssCount == 1)
            {
                // The single id is read from the list and its host is loaded again from the
                // database.
                var enumerator = MaintananceNumberOfVdssParameters.VdsIdList.GetEnumerator();
                enumerator.MoveNext();
                int id = enumerator.Current;
                VDS vds = VdcDAL.DbBroker.DbFacade.Instance.GetVdsByVdsId(id);
                // vm_count is nullable, and a null value makes this comparison false.
                if (vds.vm_count > 0)
                {
                    // Looks for other Up hosts in the same cluster, excluding this host by name.
                    string searchString = string.Format("Host: cluster = {0} and status = UP and name != {1}", vds.vds_group_name, vds.vds_name);
                    SearchParameters p = new SearchParameters(searchString, SearchType.VDS);
                    // Lifts the result limit so the search is not cut short.
                    p.MaxCount = Int32.MaxValue;
                    List<IVdcQueryable> searchResults = (List<IVdcQueryable>)Backend.Instance.RunQuery(VdcQueryType.Search, p).ReturnValue;

                    // No other Up host means the running VMs would have nowhere to go, so
                    // maintenance is refused.
                    if (searchResults.Count == 0)
                    {
                        retVal = false;
                        ReturnValue.CanDoActionMessages.Add(VdcDAL.VdcBllMessages.ERROR_CANNOT_MAINTANANCE_ONLY_UP_HOST_WITH_RUNNING_VMS.ToString());
                    }
                }
            }
            return retVal;
        }
    }
}
