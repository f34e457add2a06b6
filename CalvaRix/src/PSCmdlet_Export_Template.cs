/*
 * Runs the backend MoveOrCopyTemplate action for one template and one storage domain, then, if the
 * action succeeds, reads the template again from the backend and writes it to the pipeline.
 * QProcessRecord sends the single "details" parameter set to ExportTemplate. Nothing is written
 * when the action returns null or fails.
 */
#region Using Directives
using System.Management.Automation;
using System;
using CalvaRix.Extentions.Validation.General;
using VdcCommon;
using VdcCommon.VdcAction;
#endregion
namespace CalvaRix
{
    [Cmdlet(VerbsData.Export, "Template", DefaultParameterSetName = "details")]
    public class PSCmdlet_Export_Template : CLIImprtExportCmdlet
    {
        [Parameter(Position = 0, ParameterSetName = "details", Mandatory = true, ValueFromPipelineByPropertyName = true, HelpMessage = "Storage Id")]
        public Guid StorageDomainId { get; set; }

        [Parameter(Position = 1, ParameterSetName = "details", Mandatory = true, ValueFromPipelineByPropertyName = true, HelpMessage = "CandidateId")]
        public Guid TemplateId { get; set; }

        /// <summary>
        /// When the switch is absent its value is false, and that value is passed as ForceOverride
        /// on the action parameters.
        /// </summary>
        [Parameter(ParameterSetName = "details", Mandatory = false, ValueFromPipelineByPropertyName = true)]
        public SwitchParameter ForceOverride { get; set; }

        protected override string getErrorType()
        {
            return "UnableToGetStorageDevices";
        }

        protected override void QProcessRecord()
        {
            // Every parameter belongs to "details", which is also the default set, so this is the
            // only case that runs.
            switch (ParameterSetName)
            {
                case "details":
                    ExportTemplate();
                    break;
            }
        }


        private void ExportTemplate()
        {
        
            // Templates reuse MoveVmParameters, with the template id in the VM id position.
            VdcReturnValueBase vmEx = this.RunAction(VdcActionType.MoveOrCopyTemplate, new MoveVmParameters(TemplateId, StorageDomainId) 
                                                                                    {
                                                                                        ForceOverride = ForceOverride
                                                                                    
                                                                                    });
            if (vmEx != null)
            {
                if (vmEx.Succeeded)
                {
                    // The template is fetched after the action has run, so the written object
                    // shows its state after the action rather than before it.
                    WriteObject(new CLITemplate(PSTemplateCmdlet.GetTemplateById(TemplateId, true)));
                }
            }
        }
    }
}
