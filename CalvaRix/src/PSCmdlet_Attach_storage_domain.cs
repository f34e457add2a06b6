/*
 * Attaches an existing storage domain to a data center by running the AttachStorageDomainToPool
 * action with both ids wrapped in StorageDomainPoolParametersBase. When the action result is
 * non-null and succeeded, the storage domain is written back in the context of that data center.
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
    [Cmdlet("Attach", "StorageDomain", DefaultParameterSetName = "details")]
    public class PSCmdlet_Attach_storage_domain : PSStorage
    {
        #region Parameters
        [Parameter(Position = 0, ParameterSetName = "details", Mandatory = true, ValueFromPipelineByPropertyName = true, HelpMessage = "Storage Id")]
        public Guid StorageDomainId { get; set; }

        [Parameter(Position = 1, ParameterSetName = "details", Mandatory = true, ValueFromPipelineByPropertyName = true, HelpMessage = "Data Center Id")]
        public Guid DataCenterId { get; set; }
        #endregion

        protected override string getErrorType()
        {
            return "UnableToAttachStorageDomain";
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

            // Both ids come straight from the bound parameters; no lookup is made before the
            // action runs.
            var returnValue = RunAction(VdcActionType.AttachStorageDomainToPool, new StorageDomainPoolParametersBase(StorageDomainId, DataCenterId));

            // A null result and a failed result are treated alike: nothing is written.
            if (returnValue != null && returnValue.Succeeded)
            {
                WriteStorageDomain(StorageDomainId, DataCenterId, true);
            }
        }
    }
}
