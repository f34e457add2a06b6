/*
 * Deactivates a storage domain within a data center. The ids come directly as Guids in the details
 * set, or are parsed from a piped CLIStorageDomain in the object set, and are then run as the
 * DeactivateStorageDomain action. The domain is written out again, scoped to the data center, only
 * after a non-null, successful result.
 */
using System;
using System.Management.Automation;
using static CalvaRix.Infrastructure.Providers;
using CalvaRix.Extentions.Validation.General;
using CalvaRix.Extentions.Linq;
using VdcUtils;
using VdcCommon.VdcAction;
using VdcDAL;

namespace CalvaRix
{
    [Cmdlet("Deactivate", "StorageDomain", DefaultParameterSetName = "details")]
    public class PSCmdlet_Dectivate_storage_domain : PSStorage
    {
        #region Parameters
        [Parameter(Position = 0, ParameterSetName = "details", Mandatory = true, ValueFromPipelineByPropertyName = true, HelpMessage = "Storage Id")]
        public Guid StorageDomainId { get; set; }

        /// <summary>
        /// Shared by both parameter sets; in the object set, the value parsed from
        /// StorageDomainObject replaces whatever was bound here.
        /// </summary>
        [Parameter(Mandatory = true, ValueFromPipelineByPropertyName = true, HelpMessage = "Data Center Id")]
        public Guid DataCenterId { get; set; }

        [Parameter(Position = 0, ParameterSetName = "object", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true, HelpMessage = "Storage domain")]
        public CLIStorageDomain StorageDomainObject { get; set; }
        #endregion

        protected override string getErrorType()
        {
            return "UnableToDeactivateStorageDomain";
        }

        protected override void QProcessRecord()
        {
            switch (ParameterSetName)
            {
                case "details": break;
                // Both Guid constructors throw FormatException if the object's id strings are not
                // valid Guid text.
                case "object": StorageDomainId = new Guid(StorageDomainObject.StorageDomainId); DataCenterId = new Guid(StorageDomainObject.DataCenterId); break;
                default: ThrowErrorInvalidParameterSet(); return;
            }

            var returnValue = RunAction(VdcActionType.DeactivateStorageDomain, new StorageDomainPoolParametersBase(StorageDomainId, DataCenterId));

            if (returnValue != null && returnValue.Succeeded)
            {
                WriteStorageDomain(StorageDomainId, DataCenterId, true);
            }
        }
    }
}
