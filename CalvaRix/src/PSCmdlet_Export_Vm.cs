/*
 * Export-Vm cmdlet: moves a VM to an export storage domain by running the MoveVm action,
 * optionally with per-disk settings taken from CLIImage objects. Each CLIImage becomes a backend
 * disk record keyed by its drive mapping, and the switches are copied onto the action parameters.
 * When the action succeeds, the VM is looked up again by id and written to the pipeline. A failed
 * or null result writes nothing.
 */
#region Using Directives
using System.Management.Automation;
using System;
using VdcDAL;
using CalvaRix.Extentions.Validation.General;
using VdcCommon;
using VdcCommon.VdcAction;
using System.Collections.Generic;
#endregion
namespace CalvaRix
{
    [Cmdlet(VerbsData.Export, "Vm", DefaultParameterSetName = "details")]
    public class PSCmdlet_Export_Vm : CLIImprtExportCmdlet
    {
        [Parameter(Position = 0, ParameterSetName = "details", Mandatory = true, ValueFromPipelineByPropertyName = true, HelpMessage = "Storage Id")]
        public Guid StorageDomainId { get; set; }
        
        [Parameter(Position = 1, ParameterSetName = "details", Mandatory = true, ValueFromPipelineByPropertyName = true, HelpMessage = "VmId")]
        public Guid VmId { get; set; }

        [Parameter( ParameterSetName = "details", Mandatory = false, HelpMessage = "Collapse Copy")]
        public SwitchParameter CopyCollapse { get; set; }

        [Parameter(ParameterSetName = "details", Mandatory = false, ValueFromPipelineByPropertyName = true)]
        public List<CLIImage> DisksListObjects { get; set; }

        [Parameter(ParameterSetName = "details", Mandatory = false, ValueFromPipelineByPropertyName = true)]
        public SwitchParameter ForceOverride { get; set; }

        [Parameter(ParameterSetName = "details", Mandatory = false, ValueFromPipelineByPropertyName = true)]
        public SwitchParameter TemplateMustExist { get; set; }

        /// <summary>
        /// Returns the error category name. The import, candidate and remove cmdlets return the
        /// same string.
        /// </summary>
        protected override string getErrorType()
        {
            return "UnableToGetStorageDevices";
        }

        /// <summary>
        /// Only one parameter set, details, is declared here, so every record reaches ExportVm.
        /// </summary>
        protected override void QProcessRecord()
        {
            switch (ParameterSetName)
            {
                case "details":
                    ExportVm();
                    break;
            }
        }


        private void ExportVm()
        {
            // This is left empty, not null, when no disks are passed, so MoveVm always receives a
            // dictionary.
            Dictionary<string,DiskImageBase> ImagesToExport = new Dictionary<string,DiskImageBase>();

            if (DisksListObjects != null)
            {
                DiskImageBase img;
                foreach (CLIImage d in DisksListObjects)
                {
                    img = CLIImage.Create(d);
                    // The key is the drive mapping, so two disks with the same mapping make Add
                    // throw. Create also throws if a disk's interface string does not parse as a
                    // DiskInterface.
                    ImagesToExport.Add(img.internal_drive_mapping,img);
                }
            }
            VdcReturnValueBase exportRes = this.RunAction(VdcActionType.MoveVm, new MoveVmParameters(VmId, StorageDomainId) 
                                                                                    {
                                                                                        CopyCollapse = CopyCollapse,
                                                                                        DiskInfoList = ImagesToExport,
                                                                                        TemplateMustExists = TemplateMustExist,
                                                                                        ForceOverride = ForceOverride
                                                                                    
                                                                                    });
            if (exportRes != null)
            {
                if (exportRes.Succeeded)
                {
                    // The VM is looked up again by id rather than echoed from the input, so the
                    // written object comes from a fresh lookup.
                    WriteObject(new CLIVm(CLIVmCmdlet.GetVmById(VmId, true)));
                }
            }
        }
    }
}
