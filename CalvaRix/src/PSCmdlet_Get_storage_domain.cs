/*
 * Writes storage domains, chosen by which optional ids are given. QProcessRecord picks one
 * base-class writer. Both ids select one domain within a data center; DataCenterId alone lists
 * that data center's domains; StorageDomainId alone looks up one domain; neither lists all
 * domains.
 */
using System;
using System.Management.Automation;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcCommon.VdcAction;

namespace CalvaRix
{
    [Cmdlet(VerbsCommon.Get,"StorageDomain",DefaultParameterSetName="details")]
    public class PSCmdlet_Get_storage_domain : PSStorage
    {
        #region Public Properties
        [Parameter(Position = 0, ParameterSetName = "details", Mandatory = false, ValueFromPipelineByPropertyName = true)]
        [ValidateNotNullOrEmpty()]
        public Guid? StorageDomainId { get; set; }
        [Parameter(Position = 1, ParameterSetName = "details", Mandatory = false, ValueFromPipelineByPropertyName = true)]
        [ValidateNotNullOrEmpty()]
        public Guid? DataCenterId { get; set; }
        #endregion

        protected override string getErrorType()
        {
            return "UnableToGetStorageDomain";
        }

        protected override void QProcessRecord()
        {
            // The both-ids test must come first, or a call with both ids would fall into the
            // data-center-only branch and ignore StorageDomainId.
            if (StorageDomainId != null && DataCenterId != null)
            {
                WriteStorageDomain((Guid)StorageDomainId, (Guid)DataCenterId, true);
            }
            else if (DataCenterId != null)
            {
                WriteStorageDomainByDataCenterId((Guid)DataCenterId, true);
            }
            else if (StorageDomainId != null)
            {
                WriteStorageDomainById((Guid)StorageDomainId, true);
            }
            else
            {
                WriteAllStorageDomains();
            }
        }
    }
}
