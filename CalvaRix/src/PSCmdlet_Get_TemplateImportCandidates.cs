/*
 * Lists the templates found on a storage domain for a data center. It first checks that the domain
 * belongs to the data center, then runs the GetTemplatesFromExportDomain query through
 * GetFromExportDomain and writes one CLITemplate for each template returned. ShowAll is passed
 * along with the query. A null result, a failed query or a null return value produces no output.
 */
#region Using Directives
using System.Management.Automation;
using System;
using VdcCommon.VdcQueries;
using VdcCommon;
using VdcDAL;
using System.Collections.Generic;
using CalvaRix.Extentions.Validation.General;
#endregion
namespace CalvaRix
{
    [Cmdlet(VerbsCommon.Get, "TemplateImportCandidates", DefaultParameterSetName = "details")]
    public class PSCmdlet_Get_TemplateImportCandidates : CLIImprtExportCmdlet
    {
        [Parameter(Position = 0, ParameterSetName = "details", Mandatory = true, ValueFromPipelineByPropertyName = true, HelpMessage = "Storage Id")]
        public Guid StorageDomainId { get; set; }
        
        
        [Parameter(Position = 1, ParameterSetName = "details", Mandatory = true, ValueFromPipelineByPropertyName = true, HelpMessage = "Data Center Id")]
        [ValidateDataCenterId]
        public Guid DataCenterId { get; set; }
        /// <summary>
        /// When omitted, the switch is false, and that value is passed unchanged as the last
        /// argument of the query.
        /// </summary>
        [Parameter(Position = 3, ParameterSetName = "details", Mandatory = false, HelpMessage = "Show existing Templates as well")]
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
                    GetTemplates();
                    break;
            }
        }
        private void GetTemplates()
        {
            // Writes nothing and raises no error when the storage domain does not belong to the
            // data center.
            if (Validator.ValidateStorageDomainInDataCenter(StorageDomainId, DataCenterId)) 
            {
                VdcQueryReturnValue template = this.GetFromExportDomain(VdcQueryType.GetTemplatesFromExportDomain, DataCenterId, StorageDomainId, ShowAll);
                if (template != null)
                {
                    // Both checks must pass before the cast below, because a null ReturnValue
                    // would make the foreach throw.
                    if (template.Succeeded && template.ReturnValue != null)
                    {
                        // The backend returns each template keyed to its disk images, and both are
                        // handed to CLITemplate.
                        foreach (KeyValuePair<VmTemplate, List<DiskImage>> t in (Dictionary<VmTemplate, List<DiskImage>>)template.ReturnValue)
                        {
                            // One object is written per template, so the pipeline receives them as
                            // separate records, and an empty dictionary writes nothing.
                            WriteObject(new CLITemplate(t.Key, t.Value));
                        }
                    }
                }
            }
        }
    }
}
