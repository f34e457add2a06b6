/*
 * Get-VmImportCandidates cmdlet: lists the VMs held in an export storage domain. It first checks
 * that the storage domain belongs to the given data center. It then runs the
 * GetVmsFromExportDomain query with ShowAll as the all flag and writes each returned VM, with its
 * disk map, as a CLIVm.
 */
#region Using Directives
using System.Management.Automation;
using CalvaRix.Extentions.Validation.General;
using System;
using CalvaRix;
using System.Collections.Generic;
using VdcCommon.VdcQueries;
using VdcDAL;
#endregion
namespace CalvaRix
{
    [Cmdlet(VerbsCommon.Get, "VmImportCandidates", DefaultParameterSetName = "details")]
    public class PSCmdlet_Get_VmImportCandidates : CLIImprtExportCmdlet
    {
        [Parameter(Position = 0, ParameterSetName = "details", Mandatory = true, ValueFromPipelineByPropertyName = true, HelpMessage = "Storage Id")]
        public Guid StorageDomainId { get; set; }
        
        [Parameter(Position = 1, ParameterSetName = "details", Mandatory = true, ValueFromPipelineByPropertyName = true, HelpMessage = "Data Center Id")]
        [ValidateDataCenterId]
        public Guid DataCenterId { get; set; }

        [Parameter(Position = 3, ParameterSetName = "details", Mandatory = false, HelpMessage = "Show existing Vm as well")]
        public SwitchParameter ShowAll { get; set; }

        protected override string getErrorType()
        {
            return "UnableToGetStorageDevices";
        }

        protected override void QProcessRecord()
        {
            switch (ParameterSetName)
            {
                case "details":
                    GetVms();
                break;
            }
        }
        private void GetVms()
        {
            // If the domain is not in the data center, or the query fails or returns nothing, the
            // cmdlet writes nothing and raises no error here.
            if (Validator.ValidateStorageDomainInDataCenter(StorageDomainId, DataCenterId))
            {
                VdcQueryReturnValue vm = this.GetFromExportDomain(VdcQueryType.GetVmsFromExportDomain, DataCenterId, StorageDomainId, ShowAll);
                if (vm != null)
                {
                    if (vm.Succeeded && vm.ReturnValue != null)
                    {
                        // The return value is cast directly to a list of VMs. Each VM is written
                        // separately, so the pipeline receives them one at a time.
                        foreach (VM t in (List<VM>)vm.ReturnValue)
                        {
                            WriteObject(new CLIVm(t, t.DiskMap));
                        }
                    }
                }
            }
        }
    }
}
