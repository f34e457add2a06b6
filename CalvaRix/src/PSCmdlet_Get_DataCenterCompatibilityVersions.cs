/*
 * Writes the compatibility versions for a data center by passing the optional DataCenterId
 * straight to WriteDataCenterCompatibilityVersions; when the parameter is not bound, that call
 * receives null.
 */
using System;
using System.Management.Automation;
using CalvaRix.Extentions.Validation.General;
using VdcUtils;
using VdcCommon.VdcQueries;
using VdcDAL;

namespace CalvaRix
{
    [Cmdlet(VerbsCommon.Get, "DataCenterCompatibilityVersions", DefaultParameterSetName = "details")]
    public class PSCmdlet_Get_DataCenterCompatibilityVersions : PSStorage
    {
        #region Parameters

        /// <summary>
        /// Nullable, so an unbound parameter reaches the write call as null rather than Guid.Empty;
        /// ValidateNotNull rejects only an explicitly passed null.
        /// </summary>
        [ValidateNotNull]
        [Parameter(Position = 0, ParameterSetName = "DataCenterId", Mandatory = false, ValueFromPipelineByPropertyName = true, ValueFromPipeline=true, HelpMessage = "Data Center id")]
        public Guid? DataCenterId { get; set; }

        #endregion


        protected override string getErrorType()
        {
            return "UnableToGet_CompatibilityVersions";
        }

        protected override void QProcessRecord()
        {
            WriteDataCenterCompatibilityVersions(DataCenterId, true);
        }
    }
}
