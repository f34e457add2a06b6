using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Net;
using VdcDAL;
using VdcDAL.Business_Entities;
using VdcUtils;
using VdcCommon.VDSCommands;
using VdcCommon.VdcAction;
using VdcDAL.DbBroker;


namespace VdcBLL
{
    internal abstract class RunVmCommandBase : VmCommand, IVdsAsyncCommand
    {
        #region Constants and Fields

        private static readonly object _decreaseLock = new object();

        static RunVmCommandBase()
        {
            try
            {
                // Field initializers run before this body, so a valid config value overrides the
                // Free default. A parse failure is swallowed and Free is kept.
                _defaultSelectionAlgorithm =
                    ((VdsSelectionAlgorithm)
                     Enum.Parse(typeof(VdsSelectionAlgorithm), Config.GetValue<string>(ConfigValues.VdsSelectionAlgorithm)
                     ));
            }
            catch
            {
            }
        }
        /// <summary>
        /// Pending starts per host id. It is read here and updated elsewhere. Access here is not
        /// locked.
        /// </summary>
        protected static Dictionary<int, int> _vds_pending_vm_count = new Dictionary<int, int>();

        private static readonly VdsSelectionAlgorithm _defaultSelectionAlgorithm = VdsSelectionAlgorithm.None;

        protected bool _isRerun;

        /// <summary>
        /// The VDS on which we are going to run this VM.
        /// This VDS (and not the VM's VDS) can be the best candidate for scheduling when the Algorithm return
        /// the best VDS only
        /// </summary>
        protected abstract VdcDAL.VDS DestinationVds
        {
            get;
        }

        protected VdcDAL.VDS _destinationVds;

        protected VdsSelector VdsSelector { get; set; }

        #endregion Constants and Fields

        #region Constructors

        public RunVmCommandBase(VmOperationParameterBase parameters) : base(parameters)
        {
        }

        #endregion Constructors

        private List<int> RunVdssList
        {
            get
            {
                return VdsSelector.RunVdssList;
            }
            set
            {
                VdsSelector.RunVdssList = value;
            }
        }

        internal static VdsSelectionAlgorithm DefaultSelectionAlgorithm
        {
            get
            {
                return _defaultSelectionAlgorithm;
            }
        }

        /// <summary>
        /// Checks the required amount of memory for this VM as well as other system 
        /// considerations against the available memory of the given VDS (using the total memoery, the 
        /// commited memory and the overcommit factor of the VDS).
        /// </summary>
        /// <param name="curVds"> The VDS to query on. </param>
        /// <param name="vm"> The VM from which to learn about the memory requirements. </param>
        /// <returns>
        /// Returns true if the VDS can run the given VM
        /// </returns>
        public static bool hasMemoryToRunVM(VdcDAL.VDS curVds, VdcDAL.VM vm)
        {
            /*---[ Available memory ]------------------------------------------
             * To conserve free memory a minimum of  physical memory is reserved,
             *  each running VM requires
             *  <guest_overhead> additional memory and an  active VDS requires some
             *  <reserved_mem> to perform VDS tasks. When starting a new VM we try to 
             *  find a vds that has the minimal amount of free memory to fit.
             *
             * FreeMem = (max_vds_memory_over_commit * PhysicalMem) / 100 - 
             *             (sum (running VMs = guest_overhead + VmMemSizeMb) + reserved_mem)
             *  
             * e.g.    |---------- PhysicalMem --------|
             *         |-----RequiredMem------|-free-mem|
             *
             * Please notice:
             *  curVds.mem_commited already includes the sum of all VMs memory and the reserved memory.
             * NOTE: the division is done on integers, so we always take the integer value (FLOOR)
             *----------------------------------------------------------------*/
            bool res = false;
            // If any of the three memory figures is null, the host is treated as unable to run the
            // VM.
            if (curVds.mem_commited != null && curVds.physical_mem_mb != null && curVds.reserved_mem != null)
            {
                // check if the HOST can manage this VM
                if (((curVds.mem_commited + vm.vm_mem_size_mb + curVds.guest_overhead + curVds.reserved_mem)
                     <= (curVds.max_vds_memory_over_commit * curVds.physical_mem_mb) / 100))
                {
                    res = true;
                }
            }
            return res;
        }

        public static bool hasCapacityToRunVM(VdcDAL.VDS curVds)
        {
            /* We need to check for power clients:
             * 1. If the host is a power client
             * 2. how many VMs currently run on it and how many VMs are currently initializing on it, 
             *    commands are executed concurrently so running this line of code could be done twice 
             *    for the same host and pass the CanDoAction validation
             */
            bool res = true;
            // Only power clients have a VM-count limit; other hosts always pass.
            if (curVds.vds_type.Equals(VDSType.PowerClient))
            {
                QLogger.Instance.DebugFormat("Checking capacity for a power client - id:{0}, name:{1}, host_name(ip):{2}, vds.vm_count:{3}, PowerClientMaxNumberOfConcurrentVMs:{4}",
                                             curVds.vds_id, curVds.vds_name, curVds.host_name, curVds.vm_count, Config.GetValue<int>(ConfigValues.PowerClientMaxNumberOfConcurrentVMs));

                int pendingRuns = 0;
                //take all pending runs into account only if requested by config
                if (Config.GetValue<bool>(ConfigValues.AllowMultipleVmRunsOnPowerClient) && _vds_pending_vm_count.ContainsKey(curVds.vds_id))
                {
                    pendingRuns = _vds_pending_vm_count[curVds.vds_id];
                }
                // The +1 is the VM being started. With a maximum of 2, one running VM and one
                // pending run, the new start is refused.
                if (curVds.vm_count + pendingRuns + 1 > Config.GetValue<int>(ConfigValues.PowerClientMaxNumberOfConcurrentVMs))
                {
                    QLogger.Instance.DebugFormat("No capacity for a power client - id:{0}, name:{1}, host_name(ip):{2}, vds.vm_count:{3}, PowerClientMaxNumberOfConcurrentVMs:{4}",
                                                 curVds.vds_id, curVds.vds_name, curVds.host_name, curVds.vm_count, Config.GetValue<int>(ConfigValues.PowerClientMaxNumberOfConcurrentVMs));
                    res = false;
                }
            }
            return res;
        }

        public static void DoCompressionCheck(VdcDAL.VDS vds, VdcDAL.VmDynamic vm)
        {
            //monitor command to host for changing compression settings
            if (Config.GetValue<bool>(ConfigValues.EnablePririviaCompression) == true)
            {
                if (vds.vds_type != VDSType.PowerClient)
                {
                    return;
                }
                string setting = "on";
                // A client on the host itself gets compression and video streaming turned off;
                // remote clients get them on.
                if (vds.host_name == vm.client_ip)
                {
                    setting = "off";
                }
                QLogger.Instance.DebugFormat("VdcBLL.VmHandler.DoCompressionCheck - sending monitor command for vmid: {0} - set_red_image_compression and set_red_streaming_video to {1}", vm.vm_guid, setting);

                Backend.Instance.ResourceManager.
                    RunVdsCommand(VDSCommandType.VmMonitorCommand,
                              new VmMonitorCommandVDSCommandParameters(vds.vds_id,
                                                                       vm.vm_guid,
                                                                       "set_red_image_compression " + setting));

                Backend.Instance.ResourceManager.
                    RunVdsCommand(VDSCommandType.VmMonitorCommand,
                              new VmMonitorCommandVDSCommandParameters(vds.vds_id,
                                                                       vm.vm_guid,
                                                                       "set_red_streaming_video " + setting));
            }
        }

        public virtual void Rerun()
        {
           // The pending count is released for the host that was tried, so it does not stay
           // reserved after a failed start.
           int currentVdsId = (DestinationVds != null ? DestinationVds.vds_id : CurrentVdsId);
            DecreasePendingVms(currentVdsId);
            //reset members
            Succeeded = false;
            Vm = null;

            // A rerun is allowed while fewer hosts than the configured maximum have been tried.
            if (RunVdssList.Count < Config.GetValue<int>(ConfigValues.MaxRerunVmOnVdsCount)
                && Vm.status != VMStatus.MigratingFrom)
            {
                _isRerun = true;
                //run the command again
                ReturnValue.CanDoAction = false;              
                log();

                ExecuteAction();
                //if ExecuteAction didn't want to run it (CanDoAction = false) - 
                // revert process and fail the run operation.
                if (!ReturnValue.CanDoAction)
                {
                    _isRerun = false;
                    log();
                    FailedToRunVm();
                }
            }
            else
            {
                // failed to run the VM on any Vds - remove it.
                // remove that command from async tasks in resource manager
                Backend.Instance.ResourceManager.RemoveAsyncRunningCommand(VmId);
                FailedToRunVm();
                _isRerun = false;
            }

        }

        protected void FailedToRunVm()
        {
            // Pool processing is queued on the thread pool and runs after this method returns.
            ThreadPool.QueueUserWorkItem(delegate
                                             {
                                                 VmPoolHandler.ProcessVmPoolOnStopVm(Vm.vm_guid);
                                             });
        }

        public void RunningSucceded()
        {
            // The pending reservation on the host that succeeded is released first.
            DecreasePendingVms(CurrentVdsId);
            Succeeded = true;
            //change state to been up:
            ActionReturnValue = VMStatus.Up;
            log();

            // Notify all other VDSs to remove this VM because it is not running on them
            foreach (int VdsId in RunVdssList)
            {
                if (CurrentVdsId != VdsId)
                {
                    Backend.Instance.ResourceManager.RunVdsCommand(VDSCommandType.FailedToRunVm, new VdcCommon.VDSCommands.FailedToRunVmVDSCommandParameters(VdsId));
                }
            }
            // last_vds_run_on is updated only when the host changed, after any change notification
            // uses the old value.
            if (CurrentVdsId != Vm.last_vds_run_on)
            {
                //notify the host configured for hyperchannel command if necessary - this cause connecting the guest
                if (Config.GetValue<bool>(ConfigValues.NotifyOnVdsChange))
                {
                    OnVdsChange(Vm.last_vds_run_on, CurrentVdsId);
                }
                Vm.last_vds_run_on = CurrentVdsId;
            }

            // If a hibernated VM was restored then decrease default counter of hibernated VMs
            if (!string.IsNullOrEmpty(Vm.hibernation_vol_handle))
            {
                HandleHibernatedVm(VdcActionType.RunVm, true);
                Vm.hibernation_vol_handle = null;
                Backend.Instance.ResourceManager.RunVdsCommand(VDSCommandType.UpdateVmDynamicData, 
                    new UpdateVmDynamicDataVDSCommandParameters(CurrentVdsId, Vm.DynamicData));
            }
        }

        protected override void EndVmCommand()
        {
            CommandShouldBeLogged = false;
            // set status back to suceeded so that the backend end action won't remove the command from the async executions
            Succeeded = true;
        }

        protected virtual int CurrentVdsId
        {
            get { return Vds.vds_id; }
        }

        public bool AutoStart
        {
            get { return Vm.auto_startup; }
        }

        public virtual int? AutoStartVdsId
        {
            get
            {
                return null;
            }
        }

        private void OnVdsChange(int? last_vds_id, int new_vds_id)
        {
            QLogger.Instance.DebugFormat("VdcBll.RunVmCommandBase.OnVdsChange - vm: {0}, last_vds: {1}, new_vds: {2}", Vm.vm_name, last_vds_id, new_vds_id);
            try
            {
                VdcDAL.VDS vds = DbFacade.Instance.GetVdsByVdsId(new_vds_id);
                DoCompressionCheck(vds, Vm.DynamicData);

                // Without a previous host, no network renew check is done; only compression is
                // checked.
                if (last_vds_id.HasValue)
                {
                    VdcDAL.VDS last_vds = DbFacade.Instance.GetVdsByVdsId(last_vds_id.Value);
                    DoNetworkRenewCheck(last_vds, vds);
                }
            }
            catch(Exception e)
            {
                QLogger.Instance.ErrorFormat("VdcBLL.RunVmCommandBase.OnVdsChange - {0} - {1}", e.Message, e.StackTrace);
            }
        }

        private void DoNetworkRenewCheck(VdcDAL.VDS lastVds, VdcDAL.VDS newVds)
        {
            // The command is sent only when the feature is on and the two hosts are not in the
            // same segment.
            if (Config.GetValue<bool>(ConfigValues.RunVmHyperChannelCommand) && !IsInSegment(lastVds, newVds))
            {
                string command = string.Format("ipconfig", Vm.vm_guid);
                QLogger.Instance.DebugFormat("VdcBll.RunVmCommandBase.DoNetworkRenewCheck - sending hyperchannel command for vmid: {0} - {1} on vds: {2}", VmId, command, newVds.vds_id);
                Backend.Instance.ResourceManager.
                    RunVdsCommand(VDSCommandType.RunVmHyperChannelCommand,
                              new RunVmHyperChannelCommandVDSCommandParameters(newVds.vds_id,
                                                                               VmId,
                                                                               command));
            }
        }

        private bool IsInSegment(VdcDAL.VDS lastVds, VdcDAL.VDS newVds)
        {
            // With no previous host, or on any resolve or parse error, the result follows the
            // config: true means a renew is needed.
            if (lastVds == null)
            {
                return !Config.GetValue<bool>(ConfigValues.RunVmHyperChannelCommandWhenMovingBetweenSegment);
            }

            try
            {
                //resolve hostnames
                IPAddress[] addresses = Dns.GetHostAddresses(lastVds.host_name);
                if (addresses.Length == 0)
                {
                    QLogger.Instance.ErrorFormat("VdcBll.RunVmCommandBase.IsInSegment - Error while resolving ip: {0}", lastVds.host_name);
                    return !Config.GetValue<bool>(ConfigValues.RunVmHyperChannelCommandWhenMovingBetweenSegment);
                }
                // Only the first resolved address is compared. The loop below assumes 4-byte IPv4
                // address and mask arrays.
                byte[] lastVdsIp = addresses[0].GetAddressBytes();
                byte[] lastVdsSubnetInByte = IPAddress.Parse(lastVds.subnet_mask).GetAddressBytes();

                addresses = Dns.GetHostAddresses(newVds.host_name);
                if (addresses.Length == 0)
                {
                    QLogger.Instance.ErrorFormat("VdcBll.RunVmCommandBase.IsInSegment - Error while resolving ip: {0}", newVds.host_name);
                    return !Config.GetValue<bool>(ConfigValues.RunVmHyperChannelCommandWhenMovingBetweenSegment);
                }
                byte[] newVdsIp = addresses[0].GetAddressBytes();
                byte[] newVdsSubnetInByte = IPAddress.Parse(newVds.subnet_mask).GetAddressBytes();

                for(int i = 0 ; i < 4 ; i++)
                {
                    lastVdsIp[i] = (byte)(lastVdsIp[i] & lastVdsSubnetInByte[i]);
                    newVdsIp[i] = (byte)(newVdsIp[i] & newVdsSubnetInByte[i]);
                    if (lastVdsIp[i] != newVdsIp[i])
                    {
                        return false;
                    }
                }
            }
            catch(Exception e)
            {
                QLogger.Instance.ErrorFormat("VdcBll.RunVmCommandBase.IsInSegment - Error while checking last_vds.ip: {0}, last_vds.subnet: {1}, new_vds.ip: {2}, new_vds.subnet: {3}", lastVds.host_name, lastVds.subnet_mask, newVds.host_name, newVds.subnet_mask);
                QLogger.Instance.ErrorFormat("VdcBll.RunVmCommandBase.IsInSegment - {0} - {1}", e.Message, e.StackTrace);
                return !Config.GetValue<bool>(ConfigValues.RunVmHyperChannelCommandWhenMovingBetweenSegment);
            }
            return true;
        }

        protected void DecreasePendingVms(int vdsId)
        {
            // need to synchronize this method because we are getting the pending_vcpus_count and then updating it.
            // not doing so has the risk of other threads doing their decrease getting in between
            lock (_decreaseLock)
            {
                try
                {
                    VDS vds = DbFacade.Instance.GetVdsByVdsId(vdsId);

                    if (vds != null && vds.pending_vcpus_count != 0)
                    {
                        // The count is reduced by this VM's CPUs. A count already at 0 is left
                        // alone and only logged.
                        vds.pending_vcpus_count = vds.pending_vcpus_count - Vm.num_of_cpus;

                        Backend.Instance.ResourceManager.RunVdsCommand(VDSCommandType.UpdateVdsDynamicData, new UpdateVdsDynamicDataVDSCommandParameters(vds.DynamicData));

                        QLogger.Instance.InfoFormat("DecreasePendingVms::Decreasing vds {0} pending vcpu count, now {1}. Vm: {2}",
                                                        vds.vds_name, vds.pending_vcpus_count, Vm.vm_name);
                    }
                    else if (vds != null && vds.pending_vcpus_count == 0)
                    {
                        QLogger.Instance.InfoFormat("DecreasePendingVms::Decreasing vds {0} pending vcpu count failed, its already 0",
                                                    vds.vds_name, Vm.vm_name);
                    }
                }
                catch (Exception exc)
                {
                    QLogger.Instance.Error("DecreasePendingVms::Exception", exc);
                }
            }
        }
    }
}
