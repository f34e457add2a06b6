/*
 * Restarts highly available VMs in a cluster when a VM goes down or a host comes up. Both entry
 * points resolve a cluster name from the VM or host and pass it to TryRunHighAvailableVm. That
 * method searches the cluster's down VMs, keeps the auto-start ones that did not exit normally,
 * and runs each through the RunVm action.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VdcDAL;
using VdcCommon.Interfaces;
using VdcCommon.VdcQueries;
using VdcDAL.DbBroker;
using VdcCommon.VdcAction;

namespace VdcBLL
{
    static class HighAvailableVmsDirector
    {
        internal static void TryRunHighAvailableVmsOnVmDown(Guid vmId)
        {
            VM vm = DbFacade.Instance.GetvmsBy_vm_guid(vmId);
            TryRunHighAvailableVm(vm.vds_group_name);
        }

        internal static void TryRunHighAvailableVdsUp(int vdsId)
        {
            VDS vds = DbFacade.Instance.GetVdsByVdsId(vdsId);
            TryRunHighAvailableVm(vds.vds_group_name);
        }

        private static void TryRunHighAvailableVm(string vdsGroupName)
        {
            string query = string.Format("Vms: status=down and cluster ={0}", vdsGroupName);
            SearchParameters spm = new SearchParameters(query, SearchType.VM);
            spm.MaxCount = Int32.MaxValue;
            // MaxCount is Int32.MaxValue so no down VM of the cluster is left out of the search.
            List<IVdcQueryable> vms = (List<IVdcQueryable>)Backend.Instance.RunQuery(VdcQueryType.Search, spm).ReturnValue;

            if(vms != null && vms.Count != 0)
            {
                List<VM> vmsThatFailedToRun = new List<VM>();

                foreach(IVdcQueryable q in vms)
                {
                    VM vm = q as VM;
                    // VMs that exited normally are not restarted; only auto_startup VMs whose exit
                    // status is something other than Normal qualify.
                    if(vm != null && vm.auto_startup == true && vm.ExitStatus != VmExitStatus.Normal)
                    {
                        vmsThatFailedToRun.Add(vm);
                    }
                }

                // The VMs are run in the reverse of the order VmsComparer defines.
                vmsThatFailedToRun.Sort(new VmsComparer());
                vmsThatFailedToRun.Reverse();

                foreach(VM vm in vmsThatFailedToRun)
                {
                    VdcReturnValueBase returnValue = Backend.Instance.RunAction(VdcActionType.RunVm, new RunVmParams(vm.vm_guid));

                    // a VM that failed to start does not keep the remaining ones from being tried
                    if(!returnValue.Succeeded)
                    {
                        continue;
                    }
                }
            }
        }
    }
}
