using System;
using System.Collections.Generic;
using System.Linq;
using VdcCommon.VdcAction;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcUtils;

namespace VdcBLL
{
    /// <summary>
    /// Subclasses fill the three host groups, and this base class moves one machine per overloaded
    /// or underloaded host in each pass.
    /// </summary>
    public abstract class VdsLoadBalancingAlgorithm
    {
        /// <summary>
        /// Factory
        /// </summary>
        /// <param name="group">The cluster to balance</param>
        public static VdsLoadBalancingAlgorithm CreateVdsLoadBalancingAlgorithm(VDSGroup group)
        {
            // The processor algorithm is always returned, so the machine-count algorithm is never
            // built here.
            return new VdsCpuVdsLoadBalancingAlgorithm(group);
        }

        public VdsLoadBalancingAlgorithm(VDSGroup group)
        {
            VdsGroup = group;
        }

        public VDSGroup VdsGroup { get; private set; }

        public List<VDS> AllRelevantVdss { get; private set; }

        /// <summary>
        /// A dictionary of the over utilized servers by VDS_id.
        /// When iterating on this dictionary, you will get KeyValuePair[key = VDS_id, value = VDS]
        /// </summary>
        protected Dictionary<int, VDS> OverUtilizedServers
        {
            get;
            set;
        }

        /// <summary>
        /// A dictionary of the servers that are ready for migration by VDS_id.
        /// When iterating on this dictionary, you will get KeyValuePair[key = VDS_id, value = VDS]
        /// </summary>
        protected Dictionary<int, VDS> ReadyToMigrationServers
        {
            get;
            set;
        }

        /// <summary>
        /// A dictionary of the under utilized servers by VDS_id.
        /// When iterating on this dictionary, you will get KeyValuePair[key = VDS_id, value = VDS]
        /// </summary>
        protected Dictionary<int, VDS> UnderUtilizedServers
        {
            get;
            set;
        }

        /// <summary>
        /// Load balance the cluster by load balancing algorithm
        /// </summary>
        public virtual void LoadBalance()
        {
            // Hosts that already have machines migrating are left out, so a host in the middle of
            // a move is not grouped again.
            this.AllRelevantVdss = DbFacade.Instance.GetVdsWithoutMigratingVmsByVdsGroupId(VdsGroup.ID);
            QLogger.Instance.DebugFormat("VdsLoadBalancer: number of relevant vdss (no migration, no pending): {0}.", AllRelevantVdss.Count);
            // The three groups are built in this order, and each of them must be set before its
            // count is read below.
            InitOverUtilizedList();
            InitReadyToMigrationList();
            InitUnderUtilizedList();
            if (OverUtilizedServers.Count > 0)
            {
                // Moving off an overloaded host needs at least one host in either receiving group;
                // otherwise there is nowhere to send the machine.
                if (ReadyToMigrationServers.Count > 0 || UnderUtilizedServers.Count > 0)
                {
                    ProceedOverUtilizedServers();
                }
            }
            if (UnderUtilizedServers.Count > 0)
            {
                // 2 and not 1, so it be able to migrate vms from one server
                // to another without changing its status. i.e two under-utilized servers.
                // If we would put 1 then after the first migration the server would be neither under nor over utilized (ready to migration),
                // and we will get to this wrong condition.
                if (ReadyToMigrationServers.Count > 0 || UnderUtilizedServers.Count > 1)
                {
                    ProceedUnderUtilizedServers();
                }
            }
        }

        /// <summary>
        /// Find a Vm in an overutilized server Id and move him
        /// </summary>
        private void ProceedOverUtilizedServers()
        {
            // For Each Over Utilized Servers

            // Get a list of vdsIds of over utilized servers
            List<int> ids = OverUtilizedServers.Values.Select(i => i.vds_id).ToList();
            // Ids are copied to a list first, because a target removed from a group must not break
            // this loop.
            foreach (int vdsId in ids)
            {
                VDS vds = OverUtilizedServers[vdsId];
                QLogger.Instance.InfoFormat("VdsLoadBalancer: Server {0} decided as overutilized", vds.vds_name);
                // Find a running vm on server that need to migrate
                // no List of migrating vms
                List<VM> vms = DbFacade.Instance.Getvms_running_on_vds(vdsId);
                if (vms.Count > 0)
                {
                    // Only one machine per overloaded host is moved in each pass.
                    VM vmToMigrate = GetBestVmToMigrate(vms, vdsId);

                    // Use each group until find one that have migration candidates
                    // Start with the ready to migration servers
                    Dictionary<int, VDS> vdsList = ReadyToMigrationServers;
                    // Ready hosts are tried before underloaded ones, so load goes to hosts that
                    // are already in use.
                    List<VDS> migrationCandidates = GetMigrationCandidates(vdsList, vmToMigrate);
                    if (migrationCandidates.Count == 0)
                    {
                        // No candidates in ready to migration group. Examine the under utilized group
                        vdsList = UnderUtilizedServers;
                        migrationCandidates = GetMigrationCandidates(vdsList, vmToMigrate);
                    }

                    if (migrationCandidates.Count == 0)
                    {
                        QLogger.Instance.InfoFormat("VdsLoadBalancer: Server {0} detected as overutilized. Failed to found another server to migrate its vms", vds.vds_name);
                    }
                    else
                    {
                        // Candidates keep the order of the dictionary, which follows the sort used
                        // to build the group, so the first is the preferred host.
                        int selectedVdsId = migrationCandidates[0].vds_id;
                        VDS selectedVds = migrationCandidates[0];
                        // Send to migrate
                        Backend.Instance.RunAction(VdcActionType.MigrateVm, new MigrateVmToServerParameters(vmToMigrate.vm_guid, selectedVdsId));
                        // The chosen target is removed from its group so that it receives at most
                        // one machine in this pass.
                        vdsList.Remove(selectedVdsId);
                        // the server will be unable host another vm
                        QLogger.Instance.InfoFormat("VdsLoadBalancer: Desktop {0} migrated from overutilized server {1} to server {2}", vmToMigrate.vm_name, vds.vds_name, selectedVds.vds_name);
                    }
                }
                else
                {
                    QLogger.Instance.Debug("VdsLoadBalancer: No vms found to migrate on this server");
                }
            }
        }

        /// <summary>
        /// Find a Vm in an under utilized server Id and move him
        /// </summary>
        private void ProceedUnderUtilizedServers()
        {
            // For Each Under Utilized Servers

            // Get a list of vdsIds of under utilized servers
            List<int> ids = UnderUtilizedServers.Values.Select(i => i.vds_id).ToList();
            // Hosts that received a machine in this pass are kept here so they are not also
            // emptied in the same round.
            List<int> nowUnderUtilizedIds = new List<int>();
            foreach (int vdsId in ids)
            {
                // Skipping a host that just received a machine stops the same machine from moving
                // back and forth between two underloaded hosts.
                if (!nowUnderUtilizedIds.Contains(vdsId))
                {
                    // Find a running vm on server that need to migrate
                    // no List of migrating vms
                    List<VM> vms = DbFacade.Instance.Getvms_running_on_vds(vdsId);
                    if (vms.Count > 0)
                    {
                        VM vmToMigrate = GetBestVmToMigrate(vms, vdsId);

                        VDS currentUnderUtilized = UnderUtilizedServers[vdsId];

                        // Use each group until find one that have migration candidates
                        // Start with the ready to migration servers
                        Dictionary<int, VDS> vdsList = ReadyToMigrationServers;
                        List<VDS> migrationCandidates = GetMigrationCandidates(vdsList, vmToMigrate);
                        if (migrationCandidates.Count == 0)
                        {
                            // No candidates in ready to migration group. Examine the under utilized group
                            vdsList = UnderUtilizedServers;
                            // The source host is excluded, and the fullest underloaded host is
                            // preferred, so machines gather on fewer hosts.
                            migrationCandidates = GetMigrationCandidates(vdsList, vmToMigrate).Where(a => a.vds_id != vdsId).OrderByDescending(a => a.vm_count).ToList();
                        }

                        if (migrationCandidates.Count == 0)
                        {
                            QLogger.Instance.InfoFormat("Server {0} detected as underutilized. Failed to found another server to migrate its vms", currentUnderUtilized.vds_name);
                        }
                        else
                        {
                            int selectedVdsId = migrationCandidates[0].vds_id;
                            // Send to migrate
                            Backend.Instance.RunAction(VdcActionType.MigrateVm, new MigrateVmToServerParameters(vmToMigrate.vm_guid, selectedVdsId));
                            vdsList.Remove(selectedVdsId);
                            // Remember to not revisit this server in this round
                            VDS selectedVds = migrationCandidates[0];
                            QLogger.Instance.InfoFormat("VdsLoadBalancer: Desktop {0} migrated from underutilized server {1} to server {2}", vmToMigrate.vm_name, currentUnderUtilized.vds_name, selectedVds.vds_name);
                            nowUnderUtilizedIds.Add(selectedVdsId);
                        }
                    }
                    else
                    {
                        QLogger.Instance.Debug("VdsLoadBalancer: No vms found to migrate on this server");
                    }
                }
            }
        }

        /// <summary>
        /// Filter the destinations where the vm can migrate to from the migrationVdsList but only if the destinations have memory space that fits.
        /// </summary>
        /// <param name="migrationVdsList">Vdss, which are candidates to migration</param>
        /// <param name="vm">Vm to migrate</param>
        /// <returns>Vdss list that are good migration candidates</returns>
        private List<VDS> GetMigrationCandidates(Dictionary<int, VDS> migrationVdsList, VM vm)
        {
            // A target must be in the same cluster as the machine and must have enough free memory
            // to run it.
            return migrationVdsList.Values.Where(p => (p.vds_group_id == vm.vds_group_id) && (RunVmCommandBase.hasMemoryToRunVM(p, vm))).ToList();
        }

        /// <summary>
        /// Fill OverUtilizedServers list
        /// </summary>
        protected abstract void InitOverUtilizedList();

        /// <summary>
        /// Fill ReadyToMigrationServers list
        /// </summary>
        protected abstract void InitReadyToMigrationList();

        /// <summary>
        /// Fill UnderUtilizedServers list
        /// </summary>
        protected abstract void InitUnderUtilizedList();

        /// <summary>
        /// Get the best vm from the server
        /// </summary>
        /// <param name="vms">All vms on the server</param>
        /// <param name="vdsId">id of src vds</param>
        protected abstract VM GetBestVmToMigrate(List<VM> vms, int vdsId);
    }
}
