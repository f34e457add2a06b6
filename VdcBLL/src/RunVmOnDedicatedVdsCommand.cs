/*
 * Picks a PowerClient host named in the run parameters as the VM's destination. When configuration
 * enables it, it also resizes the VM's memory to fit that host before the run. The DestinationVds
 * property looks the host up and caches it only when it is a PowerClient, and
 * HandleMemoryAdjustments and subclasses pass it to AutoMemoryAdjust. AutoMemoryAdjust starts from
 * the host's available or physical memory and subtracts a general reserve and Spice per-session
 * and per-monitor reserves. It then caps the result, rounds it down to a modulus, never lets it
 * drop below the VM's current size, and writes it into the VM's static data.
 */
using VdcCommon.VdcAction;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcUtils;
using VdcCommon;
using VdcCommon.VdcQueries;
using System.Collections.Generic;

namespace VdcBLL
{
    internal class RunVmOnDedicatedVdsCommand: RunVmCommand
    {
        internal RunVmOnDedicatedVdsCommand(RunVmParams runVmParams)
            : base(runVmParams)
        {
            // Makes the selector try the general host pool before the destination host;
            // RunVmOnPowerClientCommand sets it back to true.
            VdsSelector.CheckDestinationFirst = false;
        }

        protected override VDS DestinationVds
        {
            get
            {
                // The cached host is set only when the lookup finds a PowerClient, so a missing or
                // non-PowerClient id leaves the property null and the database lookup runs again
                // on the next read.
                if (_destinationVds == null)
                {
                    VDS vds = null;
                    // With no destination id in the parameters the property stays null, which
                    // turns off memory adjustment in HandleMemoryAdjustments.
                    if (RunVmParameters.DestinationVdsId != null)
                    {
                        vds = DbFacade.Instance.GetVdsByVdsId((int)RunVmParameters.DestinationVdsId);

                        if (vds != null && vds.vds_type == VDSType.PowerClient)
                        {
                            if (Config.GetValue<bool>(ConfigValues.PowerClientLogDetection))
                            {
                                QLogger.Instance.DebugFormat(
                                    "VdcBLL::RunVmCommand - Powerclient id= {0}, name = {1} evaluated",
                                    vds.vds_id, vds.vds_name);
                            }
                            // Once cached, the first successful PowerClient lookup fixes the host
                            // for the rest of this command.
                            _destinationVds = vds;
                        }
                        else
                        {
                            if (Config.GetValue<bool>(ConfigValues.PowerClientLogDetection))
                            {
                                QLogger.Instance.DebugFormat(
                                    "VdcBLL::RunVmCommand - Powerclient id= {0} could not been evaluated",
                                    RunVmParameters.DestinationVdsId.Value);
                            }
                        }
                    }
                }
                return _destinationVds;
            }
        }

        /// <summary>
        /// if Auto memory adjust is enabled, we try to run the VM with the destination VDS requested memory
        /// Otherwise, it's a Power Client only VM, and in that case we will run it on the VDS requested memory
        /// </summary>
        protected override void HandleMemoryAdjustments()
        {
            // Adjustment happens only for a PowerClient destination; on any other host the VM
            // keeps its configured memory.
            if (DestinationVds != null)
            {
                AutoMemoryAdjust(DestinationVds, Vm);
            }
        }

        /// <summary>
        /// Overwrites vm.StaticData.mem_size_mb in place, or leaves it untouched when the feature
        /// is off or the host's base memory is unknown. Example: 8000 MB available, general reserve
        /// 1000, 3 VMs plus 2 pools at 20 MB each and 2 monitors at 10 MB each gives
        /// 8000-1000-100-20 = 6880; a 4096 cap gives 4096, while with no cap hit and modulus 256
        /// the result is 6656.
        /// </summary>
        protected void AutoMemoryAdjust(VDS vds, VM vm)
        {
            if (!Config.GetValue<bool>(ConfigValues.PowerClientAutoAdjustMemory))
            {
                return;
            }

            // -1 marks that the chosen base memory value was null; it is tested right after the
            // lookup.
            int vdsVmUsableMemory = -1;

            // The flag picks either the host's currently available memory or its total physical
            // memory as the starting figure, both logged as MB.
            if (Config.GetValue<bool>(ConfigValues.PowerClientAutoAdjustMemoryBaseOnAvailableMemory))
            {
                if (vds.mem_available != null)
                {
                    vdsVmUsableMemory = (int) vds.mem_available.Value;
                }
            }
            else
            {
                if (vds.physical_mem_mb != null)
                {
                    vdsVmUsableMemory = vds.physical_mem_mb.Value;
                }
            }

            // Returns without changing the VM when the selected base is null, logging which base
            // was missing.
            if (vdsVmUsableMemory == -1)
            {
                QLogger.Instance.ErrorFormat("VdcBll.RunVmCommand.AutoMemoryAdjust - {0} memory is null, Auto Adjust Memory",
                   Config.GetValue<bool>(ConfigValues.PowerClientAutoAdjustMemoryBaseOnAvailableMemory) ? "available" : "physical");
                return;
            }

            // Log the base on which the memory will be calculated
            if (Config.GetValue<bool>(ConfigValues.PowerClientAutoAdjustMemoryLog))
            {
                QLogger.Instance.DebugFormat(
                    "VdcBll.RunVmCommand.AutoMemoryAdjust - Basing on VDS {0} - {1}MB",
                    Config.GetValue<bool>(ConfigValues.PowerClientAutoAdjustMemoryBaseOnAvailableMemory) ? "available" : "physical",
                    vdsVmUsableMemory);
            }


            // The Calculation is calculated backward:
            // We take the vds memory, and begin to remove reserves:
            vdsVmUsableMemory -= Config.GetValue<int>(ConfigValues.PowerClientAutoAdjustMemoryGeneralReserve);

            // First we reserve the general reserve
            if (Config.GetValue<bool>(ConfigValues.PowerClientAutoAdjustMemoryLog))
            {
                QLogger.Instance.DebugFormat(
                     "VdcBll.RunVmCommand.AutoMemoryAdjust - After reducing general reserve {0} - {1}MB", Config.GetValue<int>(ConfigValues.PowerClientAutoAdjustMemoryGeneralReserve), vdsVmUsableMemory);
            }

            // A per-session reserve of zero skips both user queries entirely.
            if (Config.GetValue<int>(ConfigValues.PowerClientAutoAdjustMemorySpicePerSessionReserve) != 0)
            {
                // Now, we calculate the spice per session reserve
                // First, lets see how many sessions are going to be run on this machine:
                // All the current's user's VMs + All the User's started pools:
                if (Config.GetValue<bool>(ConfigValues.PowerClientAutoAdjustMemoryLog))
                {
                    QLogger.Instance.DebugFormat(
                        "VdcBll.RunVmCommand.AutoMemoryAdjust - Checking Spice per session reserve of {0}MB per session", Config.GetValue<int>(ConfigValues.PowerClientAutoAdjustMemorySpicePerSessionReserve));
                }

                List<VM> userVms;
                List<vm_pools> userPools;

                QLogger.Instance.DebugFormat(
                    "VdcBll.RunVmCommand.AutoMemoryAdjust - Checking number of VMs and Pools");

                // Without a requesting user no sessions can be counted, so the session reserve is
                // skipped and the remaining steps still run.
                if (RunVmParameters.RequestingUser == null)
                {
                    QLogger.Instance.ErrorFormat("VdcBll.RunVmCommand.AutoMemoryAdjust - PowerClientAutoAdjustMemorySpicePerSessionReserve requested, but RunVmParameters.RequestingUser is null");
                }
                else
                {
                    // Sessions are counted as the VMs found for the user id and group names plus
                    // the pools attached to the user, one reserve each.
                    VdcQueryReturnValue userVmsReturnValue = Backend.Instance.RunQuery(VdcQueryType.GetUserVmsByUserIdAndGroups,
                            new GetUserVmsByUserIdAndGroupsParameters(RunVmParameters.RequestingUser.UserId, RunVmParameters.RequestingUser.GroupNames));
                    // A null query result counts as zero VMs.
                    userVms = userVmsReturnValue == null ? new List<VM>() : (List<VM>)userVmsReturnValue.ReturnValue;

                    VdcQueryReturnValue userPoolsReturnValue = Backend.Instance.RunQuery(VdcQueryType.GetAllVmPoolsAttachedToUser,
                            new GetAllVmPoolsAttachedToUserParameters(RunVmParameters.RequestingUser));
                    // Likewise a null pool query result counts as zero pools.
                    userPools = userPoolsReturnValue != null ? (List<vm_pools>)userPoolsReturnValue.ReturnValue : new List<vm_pools>();


                    // Now, subtract from the available memory this value:
                    vdsVmUsableMemory -= (userVms.Count + userPools.Count) * Config.GetValue<int>(ConfigValues.PowerClientAutoAdjustMemorySpicePerSessionReserve);

                    if (Config.GetValue<bool>(ConfigValues.PowerClientAutoAdjustMemoryLog))
                    {
                        QLogger.Instance.DebugFormat(
                             "VdcBll.RunVmCommand.AutoMemoryAdjust - Reducing {0}MB for {1} VMs and {2} Pools",
                             Config.GetValue<int>(ConfigValues.PowerClientAutoAdjustMemorySpicePerSessionReserve), userVms.Count, userPools.Count);
                    }
                }
            }

            if (Config.GetValue<int>(ConfigValues.PowerClientAutoAdjustMemorySpicePerMonitorReserve) != 0)
            {
                // Now, take into account the monitor count:
                if (Config.GetValue<bool>(ConfigValues.PowerClientAutoAdjustMemoryLog))
                {
                    QLogger.Instance.DebugFormat(
                         "VdcBll.RunVmCommand.AutoMemoryAdjust - Reducing Spice per monitor reserve of {0}MB per monitor. {1} monitors", Config.GetValue<int>(ConfigValues.PowerClientAutoAdjustMemorySpicePerMonitorReserve), vm.num_of_monitors);
                }
                // The reserve grows linearly with the VM's monitor count, e.g. 2 monitors at 16 MB
                // each removes 32 MB.
                vdsVmUsableMemory -= Config.GetValue<int>(ConfigValues.PowerClientAutoAdjustMemorySpicePerMonitorReserve) * vm.num_of_monitors;
            }


            // Before modulus, we now need to ensure the result is lower than the maximum allowed memory size for VM
            int maxAllowedMemory = Config.GetValue<int>(ConfigValues.PowerClientAutoAdjustMemoryMaxMemory);
            // The cap is compared directly to the MB total; the configured value is in MB.
            if (vdsVmUsableMemory > maxAllowedMemory)
            {
                if (Config.GetValue<bool>(ConfigValues.PowerClientAutoAdjustMemoryLog))
                {
                    QLogger.Instance.DebugFormat(
                         "VdcBll.RunVmCommand.AutoMemoryAdjust - VM memory fixed to max allowed memory: {0}", maxAllowedMemory);
                }
                // Capping happens before rounding, so a cap that is not a multiple of the modulus
                // is itself rounded down next.
                vdsVmUsableMemory = maxAllowedMemory;
            }

            // Before setting the value we need to verify the labile is dividable by Config.GetValue<int>(ConfigValues.PowerClientAutoAdjustMemoryModulus):   
            int modulusValue = Config.GetValue<int>(ConfigValues.PowerClientAutoAdjustMemoryModulus);
            // Integer division truncates, so a positive total rounds down to a multiple of the
            // modulus, e.g. 6880 with modulus 256 gives 26*256 = 6656; a modulus of zero throws
            // DivideByZeroException.
            int adjustedVdsVmUsableMemory = (vdsVmUsableMemory / modulusValue) * modulusValue;
            if (adjustedVdsVmUsableMemory != vdsVmUsableMemory)
            {
                if (Config.GetValue<bool>(ConfigValues.PowerClientAutoAdjustMemoryLog))
                {
                    QLogger.Instance.DebugFormat(
                         "VdcBll.RunVmCommand.AutoMemoryAdjust - VM memory adjusted to modulus {0}: {1}",
                         modulusValue, adjustedVdsVmUsableMemory);
                }
                vdsVmUsableMemory = adjustedVdsVmUsableMemory;
            }

            // Never go below the original VM template memory
            if (vdsVmUsableMemory < vm.StaticData.mem_size_mb)
            {
                if (Config.GetValue<bool>(ConfigValues.PowerClientAutoAdjustMemoryLog))
                {
                    QLogger.Instance.DebugFormat(
                         "VdcBll.RunVmCommand.AutoMemoryAdjust - VM memory adjusted to oriignal value as the result was lower than predefined value: {0}",
                         vm.StaticData.mem_size_mb);
                }
                // This floor also absorbs a total pushed to zero or below by large reserves, so
                // the VM's memory never ends up smaller than before.
                vdsVmUsableMemory = vm.StaticData.mem_size_mb;
            }


            if (Config.GetValue<bool>(ConfigValues.PowerClientAutoAdjustMemoryLog))
            {
                QLogger.Instance.DebugFormat(
                     "VdcBll.RunVmCommand.AutoMemoryAdjust - VM memory will be: {0}", vdsVmUsableMemory);
            }

            // Finally, we have reserved the proper memory, thus we can set the new value in the VM:
            vm.StaticData.mem_size_mb = vdsVmUsableMemory;
        }
    }
}
