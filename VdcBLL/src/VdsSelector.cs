/*
 * Chooses a host for a VM: GetVdsToRunOn returns a host id, while CanFindVdsToRunOn only checks
 * feasibility and adds failure messages. Both consult an optional destination host and the hosts
 * of types VDS and oVirtNode, filtering by cluster, Up status, memory, CPU cores and swap usage.
 * RunVdssList records every host id handed out by GetVdsToRunOn and excludes it from later
 * selections and checks on the same selector. _FailedBecauseVdsNotUp carries the last readiness
 * result from isReadyToRun back to CanFindVdsToRunOn.
 */
using System;
using System.Collections.Generic;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcUtils;

namespace VdcBLL
{
    internal class VdsSelector
    {
        /// <summary>
        /// Ids of hosts already picked by this selector; both selection and readiness checks treat
        /// them as failed.
        /// </summary>
        internal List<int> RunVdssList { get; set; }
        /// <summary>
        /// When true, GetVdsToRunOn tries the destination before the general pool; when false,
        /// after it.
        /// </summary>
        internal bool CheckDestinationFirst { get; set; }
        internal int? DestinationVdsId { get; set; }
        private VM Vm { get; set; }

        private bool _FailedBecauseVdsNotUp = false;

        internal VdsSelector(VM vm, int? destinationVdsId, bool dedicatedFirst)
        {
            Vm = vm;
            DestinationVdsId = destinationVdsId;
            CheckDestinationFirst = dedicatedFirst;
            RunVdssList = new List<int>();
        }

        #region VDS choise

        /// <summary>
        /// Returns a host id, or -1 when none qualifies; the general pool holds only VDS and
        /// oVirtNode hosts, so a PowerClient destination is reachable only through
        /// GetVdsRunOnDestination.
        /// </summary>
        internal int GetVdsToRunOn()
        {
            int destVdsid = -1;

            if (DestinationVdsId != null)
            {
                if (CheckDestinationFirst)
                {
                    destVdsid = GetVdsRunOnDestination();
                    if (destVdsid == -1)
                        destVdsid = GetAnyVdsToRunOn();
                }
                else
                {
                    destVdsid = GetAnyVdsToRunOn();
                    if (destVdsid == -1)
                        destVdsid = GetVdsRunOnDestination();
                }
            }
            else
            {
                destVdsid = GetAnyVdsToRunOn();
            }

            return destVdsid;
        }

        /// <summary>
        /// The destination is checked first whatever CheckDestinationFirst says, and failure
        /// reasons are appended to messages.
        /// </summary>
        internal bool CanFindVdsToRunOn(List<string> messages, bool isMigrate)
        {
            bool retVal = false;

            if (DestinationVdsId != null)
            {
                retVal = CanRunOnDestinationVds(messages, isMigrate);
            }

            // if for any reason there is a problem with destination host - search any host
            if (!retVal)
            {
                // Falls back to the general pool unless a destination was set, the VM's selection
                // algorithm is None and the destination failed for a reason other than its status;
                // in that case the destination's failure is reported instead.
                if (DestinationVdsId != null && Vm.selection_algorithm == VdsSelectionAlgorithm.None && !_FailedBecauseVdsNotUp)
                // we already failed on destination host so return that error
                {
                    // Replaces the first entry of messages, which holds the destination check's
                    // reason when the list came in empty, with the generic destination-host
                    // failure.
                    messages[0] = VdcBllMessages.VAR__ACTION__RUN__1_VM_FAILED_ON_DESTINATION_DEFINED_HOST.ToString();
                }
                else
                {
                    retVal = CanFindAnyVds(messages, isMigrate);
                }
            }

            return retVal;
        }

        private int GetVdsRunOnDestination()
        {
            int destVdsid = -1;

            if (DestinationVdsId != null)
            {
                VDS destinationVds = DbFacade.Instance.GetVdsByVdsId((int)DestinationVdsId);
                QLogger.Instance.DebugFormat(
                        "Checking for a specific VDS only - id:{0}, name:{1}, host_name(ip):{2}", DestinationVdsId,
                        destinationVds.vds_name, destinationVds.host_name);
            
                // Refreshes the VM's guest agent version so the tools check below sees the current
                // value.
                VmHandler.UpdateVmGuestAgentVersion(Vm);
                // A PowerClient destination is skipped for a VM with no known guest agent version
                // unless configuration allows guests without tools, leaving -1 as the result.
                if (destinationVds.vds_type == VDSType.PowerClient && !Config.GetValue<bool>(ConfigValues.PowerClientAllowRunningGuestsWithoutTools) && Vm != null && Vm.GuestAgentVersion == null)
                {
                    QLogger.Instance.DebugFormat(
                        "VdcBLL.RunVmCommandBase.getVdsToRunOn - VM {0} has no tools - skipping power client check",
                        Vm.vm_guid);
                }
                else
                {
                    destVdsid = getVdsToRunOn(new List<VDS> { destinationVds });
                }
            }
            return destVdsid;
        }

        private int GetAnyVdsToRunOn()
        {
            return getVdsToRunOn(DbFacade.Instance.GetVdsByType(new[] { VDSType.VDS, VDSType.oVirtNode }));
        }

        private bool CanRunOnDestinationVds(List<string> messages, bool isMigrate)
        {
            bool retVal = false;

            if (DestinationVdsId != null)
            {
                VDS destinationVds = DbFacade.Instance.GetVdsByVdsId((int)DestinationVdsId);
                QLogger.Instance.DebugFormat("Checking for a specific VDS only - id:{0}, name:{1}, host_name(ip):{2}", DestinationVdsId, destinationVds.vds_name, destinationVds.host_name);

                retVal = CanFindVdsToRun(messages, isMigrate, new List<VDS> { destinationVds });
            }

            return retVal;
        }

        private bool CanFindAnyVds(List<string> messages, bool isMigrate)
        {
            return CanFindVdsToRun(messages, isMigrate, DbFacade.Instance.GetVdsByType(new[] { VDSType.VDS, VDSType.oVirtNode }));
        }

        private bool CanFindVdsToRun(List<string> messages, bool isMigrate, IEnumerable<VDS> vdss)
        {
            bool noVds = true;
            VdcBllMessages message = VdcBllMessages.NONE;
            VdcBllMessages worstMessage = VdcBllMessages.NONE;
            VdsVersion worstVersion = null;

            foreach (VDS vds in vdss)
            {
                // For a migration, the host the VM runs on is neither a candidate nor counted
                // toward noVds.
                if (isMigrate && vds.vds_id == Vm.run_on_vds)
                {
                    continue;
                }

                noVds = false;
                if (isReadyToRun(vds, ref message))
                {
                    // Stops at the first ready host and adds nothing to messages.
                    return true;
                }

                // The highest enum value seen is kept as the reported reason, together with that
                // host's version.
                if (message > worstMessage)
                {
                    worstMessage = message;
                    worstVersion = vds.Version;
                }
            }

            // Covers an empty host list or one where every host was skipped, e.g. a migration
            // where the only listed host is the VM's current one.
            if (noVds && messages != null)
            {
                worstMessage = VdcBllMessages.NO_HOSTS_IN_CLUSTER;
            }

            if (messages != null)
            {
                messages.Add(worstMessage.ToString());
                // A version mismatch for incoming migration adds the VM's tools version and the
                // worst host's version as extra message entries.
                if (worstMessage == VdcBllMessages.NOT_SUPPORTED_INCOMING_MIGRATION_VERSION && worstVersion != null)
                {
                    VmHandler.UpdateVmGuestAgentVersion(Vm);
                    messages.Add("$toolsVersion " + Vm.PartialVersion);
                    messages.Add("$serverVersion " + worstVersion.PartialVersion);
                }
            }

            return false;
        }

        private bool isReadyToRun(VDS vds, ref VdcBllMessages message)
        {
            // Checks run in order, and the first failing one sets the message.
            bool retVal = true;
            // Reset per host, so after a loop the flag reflects only the last host examined.
            _FailedBecauseVdsNotUp = false;

            //Check the validity of the host
            // In the regular case when the host is UP or MaintenanceError we are good
            // When the host is in Installing/InstallFailed/Mantenance we are in a wrong stage. No need to check the other parameters.
            // If the host is in NonOperational - there is no point to run a VM. return errorcode to match the problem.
            if (vds.vds_group_id != Vm.vds_group_id || vds.status != VDSStatus.Up || isVdsFailedToRunVm(vds.vds_id))
            {
                // Separates a host that is not Up from one that is Up but in another cluster or
                // already picked.
                _FailedBecauseVdsNotUp = (vds.status != VDSStatus.Up);
                retVal = false;
                message = VdcBllMessages.NO_HOST_IN_CLUSTER_WAS_FOUND_TO_RUN_VM;
            }
            else if (Vm.status != VMStatus.Paused && !RunVmCommandBase.hasMemoryToRunVM(vds, Vm))
            {
                // Reached only for a VM that is not paused; a paused VM skips the memory check
                // here.
                retVal = false;
                message = VdcBllMessages.NO_HOSTS_WITH_SUFFICIENT_MEMORY;
            }
            else if (Vm.num_of_cpus > vds.cpu_cores)
            {
                retVal = false;
                message = VdcBllMessages.NO_HOSTS_WITH_SUFFICIENT_CPU_CORES;
            }
            else if (!IsVMSwapValueLegal(vds))
            {
                retVal = false;
                message = VdcBllMessages.ACTION_TYPE_FAILED_HOST_SWAP_VALUE_ILLEGAL;
            }

            return retVal;
        }

        private bool isVdsFailedToRunVm(int vdsId)
        {
            bool retVal = false;
            if (RunVdssList != null)
            {
                if (RunVdssList.Contains(vdsId))
                {
                    retVal = true;
                }
            }

            return retVal;
        }

        private static bool IsVMSwapValueLegal(VDS vds)
        {
            bool retValue = true;

            // The swap rule applies only when configuration enables swap stats collection for the
            // cluster's compatibility version; otherwise every host passes, as does a host missing
            // any swap or memory figure or reporting zero memory.
            if (vds.vds_group_compatibility_version != null &&
                Config.GetValue<bool>(ConfigValues.PowerClientEnableSwapStatsCollection, vds.vds_group_compatibility_version.ToString()))
            {
                // Only run on hosts that report the swap values
                if ((vds.swap_total != null)
                    && (vds.swap_free != null)
                        && (vds.mem_available != null)
                            && (vds.mem_available > 0)
                                && (vds.physical_mem_mb != null)
                                    && (vds.physical_mem_mb > 0)
                    )
                {
                    // Example: 4000 swap total and 1000 free gives 3000 used, minus 1000 available
                    // gives 2000, times 100 divided by 8000 physical gives 25 by integer division,
                    // which must not exceed the configured limit.
                    long? realSwapUsage = (vds.swap_total - vds.swap_free);
                    long? swapMemDiff = (realSwapUsage - vds.mem_available);
                    long? swapMemDiffPercent = swapMemDiff * 100;

                    long? calcPercent = (swapMemDiffPercent / vds.physical_mem_mb);

                    retValue = (calcPercent <= Config.GetValue<int>(ConfigValues.PowerClientGeneralSwapValueMinimalMB));
                }
            }
            return retValue;
        }

        private int getVdsToRunOn(IEnumerable<VDS> vdss)
        {
            List<VDS> list = new List<VDS>();

            foreach (VDS vds in vdss)
            {
                // Unlike isReadyToRun, this filter also rejects the host the VM runs on and hosts
                // failing hasCapacityToRunVM, and it applies the memory check even to paused VMs.
                if (vds.vds_group_id == Vm.vds_group_id && vds.status == VDSStatus.Up &&
                    RunVmCommandBase.hasMemoryToRunVM(vds, Vm) &&
                    Vm.run_on_vds != vds.vds_id && !isVdsFailedToRunVm(vds.vds_id) &&
                    RunVmCommandBase.hasCapacityToRunVM(vds) && !(Vm.num_of_cpus > vds.cpu_cores) &&
                    IsVMSwapValueLegal(vds))
                {
                    list.Add(vds);
                }
            }

            // -1 tells GetVdsToRunOn there is no candidate, so it can try the other source.
            return list.Count == 0 ? -1 : getBestVdsToRun(list);
        }

        private int getBestVdsToRun(List<VDS> list)
        {
            // The comparer is chosen by the first candidate's selection algorithm and then applied
            // to all candidates.
            VdsComparer comparer = VdsComparer.CreateComparer(list[0].selection_algorithm);

            VDS bestVds = list[0];
            for (int i = 1; i < list.Count; i++)
            {
                VDS t = list[i];

                // The linear scan keeps whichever host IsBetter prefers over the current best.
                if (comparer.IsBetter(bestVds, t, Vm))
                {
                    bestVds = t;
                }
            }

            comparer.BestVdsProcedure(bestVds);

            // Recording the id makes later calls on this selector skip this host, e.g. when
            // another host is needed for a retry.
            RunVdssList.Add(bestVds.vds_id);
            return bestVds.vds_id;
        }

        #endregion VDS choise

    }
}
