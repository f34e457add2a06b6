/*
 * Fetches VMs in one of three ways, chosen by parameter set: a single VM by id, every VM in a
 * pool, or the VMs that the GetTopSizeVmsFromStorageDomain query returns for a storage domain.
 * Each path runs a backend query through VdcBLL.RunQuery and casts ReturnValue to the expected VM
 * or list type. Each VM is wrapped in a CLIVm and written. Empty results are reported as errors
 * rather than silently writing nothing. The pool path searches all VMs and filters by pool id
 * locally.
 */
namespace CalvaRix
{
    using System;
    using System.Collections.Generic;
    using System.Management.Automation;

    using global::CalvaRix.Extentions.Validation.General;

    using VdcBLL = VdcFrontend.Frontend;
    using VdcCommon;
    using VdcCommon.VdcQueries;
    using VdcDAL;

    [Cmdlet(VerbsCommon.Get, CMDLET_NOUN, DefaultParameterSetName = DEFAULT_PARAM_SET)]
    public class PSCmdlet_Get_Vm : CLIVmCmdlet
    {
        private Guid _vmId;

        [ValidateNotNullOrEmpty]
        [Parameter(Position = 0, ParameterSetName = DEFAULT_PARAM_SET, Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public Guid VmId
        {
            get { return _vmId; }
            set { _vmId = value; }
        }

        [ValidateNotNullOrEmpty]
        [ValidateVmPoollId]        
        [Parameter(Position = 0, ParameterSetName = "pool vms", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public int PoolId
        {
            get; set;
        }

        [Parameter(Position = 0, ParameterSetName = "TopSizeVmsByStorageDomainId", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public Guid StorageDomainId
        {
            get; set;
        }

        #region CmdletBase<CLITemplate> Implementation

        protected override string getErrorType()
        {
            return "UnableToGetVm";
        }

        protected override void QProcessRecord()
        {
            switch (ParameterSetName)
            {
                case DEFAULT_PARAM_SET:
                    GetVM();
                    break;
                case "pool vms":
                    GetVmsAttachedToPool(PoolId);
                    break;
                case "TopSizeVmsByStorageDomainId":
                    GetTopSizeVmsByStorageDomainId(StorageDomainId);
                    break;
                default:
                    ThrowErrorInvalidParameterSet();
                        break;
            }
        }
        private void GetTopSizeVmsByStorageDomainId(Guid StorageDomainId)
        {
            // The query runs only when the validator accepts the storage domain id; otherwise this
            // method writes nothing.
            if (Validator.ValidateStorageDomainId(StorageDomainId))
            {
                VdcQueryReturnValue retVal = VdcBLL.RunQuery(VdcQueryType.GetTopSizeVmsFromStorageDomain, new StorageDomainQueryParametersBase(StorageDomainId));
                if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null && ((List<VM>)retVal.ReturnValue).Count > 0)
                {
                    foreach (VM vm in ((List<VM>)retVal.ReturnValue))
                    {
                        // VMs from this query are wrapped together with their DiskMap, unlike the
                        // other two paths.
                        WriteObject(new CLIVm(vm, vm.DiskMap));
                    }
                }
                else if (retVal != null && retVal.Succeeded && ((retVal.ReturnValue == null) || (((List<VM>)retVal.ReturnValue).Count == 0)))
                {
                        ThrowError(string.Format("There is no Vm/s in StorageDomain {0}.", StorageDomainId), ErrorCategory.ObjectNotFound);
                }
            }
        }

        private void GetVM()
        {
            VdcQueryReturnValue retVal = VdcBLL.RunQuery(VdcQueryType.GetVmByVmId,new GetVmByVmIdParameters(VmId));

            VM vm = null;
            // A null query result and a null ReturnValue both leave vm null and lead to the "No
            // such vm" error below.
            if (retVal != null && retVal.ReturnValue != null)
                 vm = (VM)retVal.ReturnValue;

            if (vm != null)
                WriteObject(new CLIVm(vm));
            else
                ThrowErrorInvalidArgument("No such vm", VmId);
        }

        private void GetVmsAttachedToPool(int poolId)
        {
            List<VM> vms = new List<VM>();
            // The "Vms:" text carries no filter, so every VM is fetched and the pool match happens
            // client-side; the work grows with the total number of VMs.
            SearchParameters param = new SearchParameters("Vms:", VdcCommon.Interfaces.SearchType.VM);
            VdcQueryReturnValue retVal = VdcBLL.RunQuery(VdcQueryType.Search, param);
            if (retVal != null && retVal.ReturnValue != null)
            {
                VM vm;
                foreach(IVdcQueryable ivq in  (List<IVdcQueryable>)retVal.ReturnValue){
                    // Each result is cast to VM, so a result of another type would throw
                    // InvalidCastException.
                    vm = (VM)ivq;
                    // Only VMs whose pool id equals poolId are kept; VMs with no pool are left
                    // out.
                    if (vm.VmPoolId==poolId && vm.VmPoolId!=null)
                        vms.Add(vm);
                }
            }
            if (vms.Count > 0)
            {
                foreach(VM vm in vms){
                    WriteObject(new CLIVm(vm)); 
                }
            }
            else
            {
                // Raised both when the search returned nothing and when no VM matched the pool.
                ThrowError(string.Format("There is no Vm/s in pool {0}.", poolId), ErrorCategory.ObjectNotFound);
            }
        }
        #endregion
    }
}
