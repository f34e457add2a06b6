/*
 * Remove-VmFromExportDomain cmdlet: deletes a VM from an export storage domain. It lists the
 * domain's VMs, finds the one matching VmId, and runs the RemoveVmFromImportExport action with
 * that record. On success it writes the removed VM's record to the pipeline.
 */
#region Using Directives
using System.Management.Automation;
using System;
using System.Linq;
using CalvaRix;
using CalvaRix.Extentions.Validation.General;
using VdcCommon.VdcQueries;
using VdcDAL;
using System.Collections.Generic;
using VdcCommon;
using VdcCommon.VdcAction;
#endregion
namespace CalvaRix
{
    [Cmdlet(VerbsCommon.Remove, "VmFromExportDomain", DefaultParameterSetName = "details")]
    public class PSCmdlet_Remove_VmFromExportDomain : CLIImprtExportCmdlet
    {
        [Parameter(Position = 0, ParameterSetName = "details", Mandatory = true, ValueFromPipelineByPropertyName = true, HelpMessage = "Storage Id")]
        public Guid StorageDomainId { get; set; }

        [Parameter(Position = 1, ParameterSetName = "details", Mandatory = true, ValueFromPipelineByPropertyName = true, HelpMessage = "Data Center Id")]
        public Guid DataCenterId { get; set; }

        [Parameter(Position = 2, ParameterSetName = "details", Mandatory = true, ValueFromPipelineByPropertyName = true, HelpMessage = "Vm Id")]
        public Guid VmId { get; set; }

        protected override string getErrorType()
        {
            return "UnableToGetStorageDevices";
        }

        protected override void QProcessRecord()
        {
            switch (ParameterSetName)
            {
                case "details":
                    RemoveVm();
                    break;
            }
        }

        private void RemoveVm()
        {
            // Passes the data center and storage domain in the helper's order. The remove
            // parameters below take them the other way round.
            VdcQueryReturnValue vm = this.GetFromExportDomain(VdcQueryType.GetVmsFromExportDomain, DataCenterId, StorageDomainId, true);
            if (vm != null)
            {
                // A null or failed query writes nothing and raises no error.
                if (vm.Succeeded)
                {
                    List<VM> tmp = vm.ReturnValue as List<VM>;
                    VM vmToRemove = tmp.FirstOrDefault(v => v.vm_guid == VmId);
                    if (vmToRemove != null)
                    {
                        // Passes the full VM record found in the domain, not just its id.
                        VdcReturnValueBase remRes = this.RunAction(VdcActionType.RemoveVmFromImportExport, new RemoveVmFromImportExportParamenters(vmToRemove, StorageDomainId, DataCenterId));
                        if (remRes != null)
                        {
                            if (remRes.Succeeded)
                            {
                                // This object comes from the listing made before removal, so it
                                // still describes the removed VM.
                                WriteObject(new CLIVm(vmToRemove));
                            }
                        }
                    }
                    else
                    {
                        // Reached only when the listing succeeded but no VM has the requested id.
                        ThrowErrorInvalidInput("Vm guid is not exists in storage domain", VmId);
                    }
                }
            }
        }

    }
}
