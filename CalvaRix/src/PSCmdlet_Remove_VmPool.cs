/*
 * Finds a VM pool by name among all pools and removes it, writing the removed pool as a CLIVmPool
 * on success. The name comparison is exact ordinal string equality, and the first match in the
 * list wins.
 */
using System.Collections.Generic;
using Microsoft.Win32;
using System.Management.Automation;
using VdcCommon.VdcQueries;
using VdcCommon.VdcAction;
using VdcFrontend;
using VdcDAL;
using VdcCommon;

namespace CalvaRix
{
	[Cmdlet(VerbsCommon.Remove, "VmPool", DefaultParameterSetName = "details")]
    public class PSCmdlet_Remove_VmPool : CLIVmPoolCmdlet
    {
        private string _name;

   		[ValidateNotNullOrEmpty]
	    [Parameter(Position = 0, ParameterSetName = "details", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
	    public string Name
	    {
			get { return _name; }
			set { _name = value; }
		}

        protected override string getErrorType()
        {
            return "UnableToRemoveVmPool";
        }

        protected override void QProcessRecord()
        {
            bool found = false;
            VdcQueryReturnValue returnValue = Frontend.RunQuery(VdcQueryType.GetAllVmPools, new VdcQueryParametersBase());
            // A null reply gives an empty list, which ends in "There is no pool with name". A null
            // ReturnValue casts to null, which ends in "No pools found".
            var res = returnValue!=null?((List<vm_pools>)returnValue.ReturnValue):new List<vm_pools>();
            vm_pools conError = null;

            if (res == null)
            {
                ThrowErrorInvalidArgument("No pools found", null);
            }
            else
            {
                foreach (vm_pools line in res)
                {
                    if (line.vm_pool_name == this._name)
                    {
                        conError = line;
                        found = true;
                        break;
                    }
                }
            }

            if (found)
            {
                VdcReturnValueBase rVrb = RunAction(VdcActionType.RemoveVmPool, new VmPoolParametersBase(conError.vm_pool_id));

                if (rVrb != null && rVrb.Succeeded)
                {
                    // Writes the record captured from the list before removal; it is not re-read
                    // afterwards.
                    WriteObject(new CLIVmPool(conError, false));
                }
            }
            else
            {
                ThrowErrorInvalidArgument("There is no pool with name: ", _name);
            }
        }
        }
}
