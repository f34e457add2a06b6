/*
 * Updates an existing VM pool from a CLIVmPool passed in. The pool is re-read by id to get the
 * stored assigned count. The first VM in the pool map then serves as the model for the VmStatic
 * sent with the update, and its OS decides which name rules apply. UpdateVmPoolWithVms receives
 * the passed pool record and the difference in assigned VM count, and the updated pool is written
 * afterwards. An empty pool raises an error, while a failed query or action writes nothing.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using System.Management.Automation;
using static CalvaRix.Infrastructure.Providers;
using CalvaRix.Extentions.Validation.General;
using CalvaRix.Extentions.Validation;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcCommon.VdcAction;
using VdcFrontend;

namespace CalvaRix
{
	[Cmdlet(VerbsData.Update, "VmPool", DefaultParameterSetName = "Object")]
    public class PSCmdlet_Update_VmPool : CLIVmPoolCmdlet
    {
        private CLIVmPool _vmPoolObject;
        [Parameter(Position = 0, ParameterSetName = "Object", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        [ValidateNotNullOrEmpty]
        public CLIVmPool VmPoolObject
        {
            get { return _vmPoolObject; }
            set { _vmPoolObject = value; }
        }

        protected override string getErrorType()
        {
            return "UnableToUpdateVmPool";
        }

        protected override void QProcessRecord()
        {
            if (VmPoolObject != null)
            {
                VdcQueryReturnValue r = Frontend.RunQuery(VdcQueryType.GetVmPoolById, new GetVmPoolByIdParameters(
                    _vmPoolObject._pool.vm_pool_id));

                if (r != null && r.ReturnValue != null)
                {
                    vm_pools p = (vm_pools)r.ReturnValue;
                    // Stored assigned count, used as the baseline for how many VMs to add.
                    int originalNum = p.vm_assigned_count;
                    r = Frontend.RunQuery(VdcQueryType.GetVmPoolsMapByVmPoolId, new GetVmPoolsMapByVmPoolIdParameters(_vmPoolObject._pool.vm_pool_id));
                    if (r != null && r.ReturnValue != null)
                    {
                        List<vm_pool_map> pvm = (List<vm_pool_map>)r.ReturnValue;
                        if (pvm.Count > 0)
                        {
                            // Only the first mapped VM is read; its settings stand in for every VM
                            // in the pool.
                            r = Frontend.RunQuery(VdcQueryType.GetVmByVmId, new GetVmByVmIdParameters(pvm[0].vm_guid));
                            if (r != null && r.ReturnValue != null)
                            {
                                VM vm = (VM)r.ReturnValue;
                                // The name from the passed object is validated, but vm_name below
                                // takes the stored pool name.
                                if (Validator.ValidatePoolName(VmPoolObject.Name, "Name", vm.isWindows()))
                                {
                                    VmStatic vs =
                                    new VmStatic()
                                    {
                                        vmt_guid = vm.vmt_guid,
                                        vm_name = p.vm_pool_name,
                                        mem_size_mb = vm.vm_mem_size_mb,
                                        num_of_monitors = vm.num_of_monitors,
                                        time_zone = vm.time_zone,
                                        os = vm.vm_os,
                                        domain = vm.vm_domain,
                                        vds_group_id = vm.vds_group_id,
                                        usb_policy = vm.usb_policy,
                                        is_auto_suspend = vm.is_auto_suspend
                                    };

                                    // The VM count is the passed count minus the stored one; for
                                    // example, stored 5 and passed 8 sends 3. The disk size is
                                    // sent as 0.
                                    VdcReturnValueBase rVrb = RunAction(VdcActionType.UpdateVmPoolWithVms,
                                        new AddVmPoolWithVmsParameters(_vmPoolObject._pool, vs, _vmPoolObject._pool.vm_assigned_count - originalNum, 0));
                                    if (rVrb != null && rVrb.Succeeded)
                                    {
                                        this.WriteVmPoolById(this.VmPoolObject.VmPoolId, true);
                                    }
                                }
                            }
                        }
                        else
                        {
                            ThrowErrorInvalidOperation("Cannot update an empty VM pool.", _vmPoolObject);
                        }

                    }
                }
            }
        }
    }
}
