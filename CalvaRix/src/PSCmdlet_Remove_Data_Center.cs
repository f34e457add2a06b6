/*
 * Removes a data center, given its id or a piped CLIDataCenter. The pool is queried by id before
 * removal, so the object written after RemoveStoragePool succeeds reflects the pool as it was
 * before the action ran.
 */
using System;
using System.Collections.Generic;
using System.Management.Automation;
using CalvaRix.Extentions.Validation.General;
using VdcUtils;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcDAL;

namespace CalvaRix
{
    [Cmdlet(VerbsCommon.Remove, "DataCenter", DefaultParameterSetName = "details")]
    public class PSCmdlet_Remove_Data_Center :PSStorage
    {
        #region Parameters

        [Parameter(Position = 0, ParameterSetName = "details", Mandatory = true, ValueFromPipelineByPropertyName = true, HelpMessage = "Data Center Id")]
        public Guid DataCenterId { get; set; }

        [Parameter(Position = 0, ParameterSetName = "object", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true, HelpMessage = "Data Center Object")]
        public CLIDataCenter DataCenterObject { get; set; }

        #endregion

        protected override string getErrorType()
        {
            return "UnableToRemoveDataCenter";
        }

        protected override void QProcessRecord()
        {

            switch (ParameterSetName)
            {
                case "details": break;
                // The object carries its id as a string, which is parsed into a Guid here.
                case "object": DataCenterId = new Guid(DataCenterObject.DataCenterId); break;
                default: ThrowErrorInvalidParameterSet(); return;
            }

            // Queried directly through VdcFrontend.Frontend.RunQuery rather than through a
            // base-class helper; a failed or null query result leaves cliDataCenter null.
            var returnDataCenterById = VdcFrontend.Frontend.RunQuery(VdcQueryType.GetStoragePoolById, new StoragePoolQueryParametersBase(DataCenterId));

            CLIDataCenter cliDataCenter = null;

            if (returnDataCenterById != null && returnDataCenterById.Succeeded)
            {
                cliDataCenter = new CLIDataCenter((storage_pool)returnDataCenterById.ReturnValue);
            }

            var result = RunAction(VdcActionType.RemoveStoragePool, new StoragePoolParametersBase(DataCenterId));

            if (result != null && result.Succeeded) 
            { 
                WriteObject(cliDataCenter); 
            }
        }
    }
}
