/*
 * Import-Template cmdlet. It reads the templates held in a source export domain of a data center
 * and picks the one whose id equals TemplateId. It then runs the ImportVmTemplate action with the
 * source, destination and cluster ids, and on success writes a CLITemplate for that template. A
 * missing template raises an invalid-input error, while a failed query or failed import writes
 * nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management.Automation;
using System.ServiceModel;
using VdcAction = VdcCommon.VdcAction;
using VdcActions = VdcFrontend.Frontend;
using VdcQueries = VdcCommon.VdcQueries;

namespace CalvaRix
{
    [System.Management.Automation.Cmdlet(VerbsData.Import, "Template", DefaultParameterSetName = "details")]
    public class PSCmdlet_Import_Template : CLIImprtExportCmdlet
    {
        #region Parameters
        [Parameter(
            Position = 0,
            ParameterSetName = "details",
            Mandatory = true,
            ValueFromPipelineByPropertyName = true,
            HelpMessage = "Data Center Id"
            )]
        public Guid DataCenterId
        {
            get;
            set;
        }

        [Parameter(
           Position = 1,
           ParameterSetName = "details",
           Mandatory = true,
           ValueFromPipelineByPropertyName = true,
           HelpMessage = "From Domain Id"
           )]
        public Guid SourceDomainId
        {
            get;
            set;
        }

        [Parameter(
           Position = 2,
           ParameterSetName = "details",
           Mandatory = true,
           ValueFromPipelineByPropertyName = true,
           HelpMessage = "To Storage Id"
           )]
        public Guid DestDomainId
        {
            get;
            set;
        }

        [Parameter(
          Position = 3,
          ParameterSetName = "details",
          Mandatory = true,
          ValueFromPipelineByPropertyName = true,
          HelpMessage = "Cluster Id"
          )]
        public int ClusterId
        {
            get;
            set;
        }

        [Parameter(
          Position = 4,
          ParameterSetName = "details",
          Mandatory = true,
          ValueFromPipelineByPropertyName = true,
          HelpMessage = "Template Id"
          )]
        public Guid TemplateId
        {
            get;
            set;
        }
        #endregion

        protected override string getErrorType()
        {
            return "UnableToGetStorageDevices";
        }

        protected override void QProcessRecord()
        {
            switch (ParameterSetName)
            {
                case "details":
                    ImportTemplate();
                    break;
                // Any other parameter set does nothing and reports no error.
                default:
                    break;
            }
        }

        private void ImportTemplate()
        {
            // Lists the templates in the source export domain for this data center; a null or
            // failed result ends the import silently.
            VdcQueries.VdcQueryReturnValue vdcRetVal = GetFromExportDomain(VdcQueries.VdcQueryType.GetTemplatesFromExportDomain, DataCenterId, SourceDomainId, true);
            if (vdcRetVal != null && vdcRetVal.Succeeded)
            {
                // Each key is a template and each value its disk images; only the keys are used
                // here.
                var templates = (Dictionary<VdcDAL.VmTemplate, List<VdcDAL.DiskImage>>)vdcRetVal.ReturnValue;
                // With no match, FirstOrDefault yields a default pair whose Key is null, which
                // leads to the error branch below.
                VdcDAL.VmTemplate template = templates.FirstOrDefault(t => t.Key.vmt_guid == TemplateId).Key;
                if (template != null)
                {
                    // The template object found in the export domain is passed as it is, together
                    // with the four ids from the parameters.
                    VdcAction.VdcReturnValueBase vdcReturn = RunAction(VdcAction.VdcActionType.ImportVmTemplate, new VdcAction.ImprotVmTemplateParameters(DataCenterId, SourceDomainId, DestDomainId, ClusterId, template));
                    // A null or failed action result writes nothing.
                    if (vdcReturn != null && vdcReturn.Succeeded)
                    {
                        WriteObject(new CLITemplate(template));
                    }
                }
                else
                {
                    ThrowErrorInvalidInput("Template guid is not exists in storage domain", TemplateId);
                }
            }
        }
    }

}
