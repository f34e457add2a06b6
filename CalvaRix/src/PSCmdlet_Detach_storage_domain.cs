/*
 * Detaches a storage domain from a data center by running DetachStorageDomainFromPool with a
 * DetachStorageDomainFromPoolParameters built from the two ids. On success, the domain is written
 * by its id alone. The attach and activate cmdlets, by contrast, write it together with the data
 * center id.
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
    [Cmdlet("Detach", "StorageDomain", DefaultParameterSetName = "details")]
    public class PSCmdlet_Detach_storage_domain : PSStorage
    {
        #region Parameters
        [Parameter(Position = 0, ParameterSetName = "details", Mandatory = true, ValueFromPipelineByPropertyName = true, HelpMessage = "Storage Id")]
        public Guid StorageDomainId { get; set; }

        [Parameter(Position = 1, ParameterSetName = "details", Mandatory = true, ValueFromPipelineByPropertyName = true, HelpMessage = "Data Center Id")]
        public Guid DataCenterId { get; set; }
        #endregion

        protected override string getErrorType()
        {
            return "UnableToDetachStorageDomain";
        }

        protected override void QProcessRecord()
        {
            switch (ParameterSetName)
            {
                case "details":
                case "object":
                    break;
                default:
                    ThrowErrorInvalidParameterSet(); return;
            }

            // This action takes its own parameter type rather than
            // StorageDomainPoolParametersBase, although the inputs are the same two ids.
            var returnValue = RunAction(VdcActionType.DetachStorageDomainFromPool, new DetachStorageDomainFromPoolParameters(StorageDomainId, DataCenterId));

            if (returnValue != null && returnValue.Succeeded)
            {
                WriteStorageDomainById(StorageDomainId, true);
            }
        }
    }
}
