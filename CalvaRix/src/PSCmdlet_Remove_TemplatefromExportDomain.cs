/*
 * Removes one template from a storage domain by running the RemoveVmTemplateFromImportExport
 * action with the template, storage domain and data center ids. QProcessRecord first looks the
 * template up by id and keeps it in VmTemplateToRemove, then calls RemoveTemplate. RemoveTemplate
 * writes the saved template to the pipeline only when the action succeeds.
 */
#region Using Directives
using System;
using System.Management.Automation;
using CalvaRix.Extentions.Validation.General;
using VdcCommon;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcDAL;
#endregion
namespace CalvaRix
{
    [Cmdlet(VerbsCommon.Remove, "TemplatefromExportDomain", DefaultParameterSetName = "details")]
    public class PSCmdlet_Remove_TemplatefromExportDomain : CLIImprtExportCmdlet
    {
        [Parameter(Position = 0, ParameterSetName = "details", Mandatory = true, ValueFromPipelineByPropertyName = true, HelpMessage = "Storage Id")]
        public Guid StorageDomainId { get; set; }

        [Parameter(Position = 1, ParameterSetName = "details", Mandatory = true, ValueFromPipelineByPropertyName = true, HelpMessage = "Data Center Id")]
        public Guid DataCenterId { get; set; }

        [Parameter(Position = 2, ParameterSetName = "details", Mandatory = true, ValueFromPipelineByPropertyName = true, HelpMessage = "Template Id")]
        public Guid TemplateId { get; set; }
        
        /// <summary>
        /// This field is set in QProcessRecord and read in RemoveTemplate, so RemoveTemplate relies
        /// on the lookup having run first.
        /// </summary>
        private VmTemplate VmTemplateToRemove;
              
        protected override string getErrorType()
        {
            return "UnableToGetStorageDevices";
        }

        protected override void QProcessRecord()
        {
            switch (ParameterSetName)
            {
                case "details":
                    // The template is fetched before removal, because it may no longer be
                    // retrievable afterwards.
                    this.VmTemplateToRemove = PSTemplateCmdlet.GetTemplateById(TemplateId, true);
                    RemoveTemplate();
                    break;
            }
        }
        
        private void RemoveTemplate()
        {
            // The three ids are passed to the action as given. Unlike the candidates cmdlet, this
            // one does not check here that the storage domain belongs to the data center.
            VdcReturnValueBase remRes = this.RunAction(VdcActionType.RemoveVmTemplateFromImportExport, new VmTemplateImportExportParameters(TemplateId, StorageDomainId, DataCenterId));
            // A null result or a failed action writes nothing and raises no error in this method.
            if (remRes != null)
            {
                if (remRes.Succeeded)
                {
                    // If the template was not found, a successful removal still writes nothing.
                    if(VmTemplateToRemove != null)
                    WriteObject(new CLITemplate(VmTemplateToRemove));
                }
            }
        }
    }
}
