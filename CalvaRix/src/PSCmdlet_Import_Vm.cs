/*
 * Import-Vm cmdlet: copies a VM from an export domain into a destination domain and cluster. It
 * reads the VMs in the source export domain, picks the one whose id matches VmId, optionally
 * builds per-disk settings from CLIImage objects, and runs the ImportVm action. On success it
 * writes the VM record that was read from the export domain.
 */
#region Using Directives
using System.Management.Automation;
using System;
using System.Linq;
using CalvaRix;
using CalvaRix.Extentions.Validation.General;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcDAL;
using System.Collections.Generic;

#endregion
namespace CalvaRix
{
    [Cmdlet(VerbsData.Import, "Vm", DefaultParameterSetName = "details")]
    public class PSCmdlet_Import_Vm : CLIImprtExportCmdlet
    {
        [Parameter(Position = 0, ParameterSetName = "details", Mandatory = true, ValueFromPipelineByPropertyName = true, HelpMessage = "Data Center Id")]
        public Guid DataCenterId { get; set; }

        [Parameter(Position = 1, ParameterSetName = "details", Mandatory = true, ValueFromPipelineByPropertyName = true, HelpMessage = "From Domain Id")]
        public Guid SourceDomainId { get; set; }

        [Parameter(Position = 2, ParameterSetName = "details", Mandatory = true, ValueFromPipelineByPropertyName = true, HelpMessage = "To Storage Id")]
        public Guid DestDomainId { get; set; }

        [Parameter(Position = 3, ParameterSetName = "details", Mandatory = true, ValueFromPipelineByPropertyName = true, HelpMessage = "Cluster Id")]
        public int ClusterId { get; set; }

        [Parameter(Position = 4, ParameterSetName = "details", Mandatory = true, ValueFromPipelineByPropertyName = true, HelpMessage = "Vm Id")]
        public Guid VmId { get; set; }

        [Parameter(ParameterSetName = "details", Mandatory = false, HelpMessage = "Collapse Copy")]
        public SwitchParameter CopyCollapse { get; set; }

        [Parameter(ParameterSetName = "details", Mandatory = false, ValueFromPipelineByPropertyName = true)]
        public List<CLIImage> DisksListObjects { get; set; }

        protected override string getErrorType()
        {
            return "UnableToGetStorageDevices";
        }

        protected override void QProcessRecord()
        {
            switch (ParameterSetName)
            {
                case "details":
                    ImportVm();
                    break;
            }
        }

    
        private void ImportVm()
        {
            // Passes true for the all flag, unlike Get-VmImportCandidates, where the flag follows
            // ShowAll.
            VdcQueryReturnValue vm = this.GetFromExportDomain(VdcQueryType.GetVmsFromExportDomain, DataCenterId,SourceDomainId, true);
            if (vm != null)
            {
                // A null or failed query ends the cmdlet silently. Only a missing VM id raises an
                // error.
                if (vm.Succeeded)
                {
                    // This stays null when no disk list is given, so the action then receives null
                    // rather than the empty dictionary Export-Vm sends.
                    Dictionary<string, DiskImageBase> ImagesToImport = null;
                    
                    List<VM> tmp = vm.ReturnValue as List<VM>;
                    // Matches on vm_guid, and the first VM with that id is the one imported.
                    VM vmToImport = tmp.FirstOrDefault(v => v.vm_guid == VmId);
                    if (vmToImport != null)
                    {

                        if (DisksListObjects != null)
                        {
                            ImagesToImport = new Dictionary<string, DiskImageBase>();
                            DiskImageBase img;
                            foreach (CLIImage d in DisksListObjects)
                            {
                                img = CLIImage.Create(d);
                                // Keyed the same way as in Export-Vm: a repeated drive mapping
                                // makes Add throw before the action runs, and Create throws on an
                                // interface string that does not parse.
                                ImagesToImport.Add(img.internal_drive_mapping, img);
                            }
                        }
                        VdcReturnValueBase impRes = this.RunAction(VdcActionType.ImportVm, new ImportVmParameters(vmToImport, SourceDomainId, DestDomainId, DataCenterId, ClusterId) 
                                                                                        {
                                                                                            CopyCollapse = CopyCollapse,
                                                                                            DiskInfoList = ImagesToImport,
                                                                                        });
                        if (impRes != null)
                        {
                            if (impRes.Succeeded)
                            {
                                // Writes the record read from the export domain before the import,
                                // not a fresh lookup of the imported VM.
                                WriteObject(new CLIVm(vmToImport));
                            }
                        }
                    }
                    else
                    {
                        // Raised only when the query succeeded but no VM in the domain has the
                        // requested id.
                        ThrowErrorInvalidInput("Vm guid is not exists in storage domain", VmId);
                    }
                }
            }
        }

    }
}
