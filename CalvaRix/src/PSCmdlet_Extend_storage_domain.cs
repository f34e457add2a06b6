/*
 * Extends a SAN storage domain with more LUNs. The domain id and LUN id list go into
 * ExtendSANStorageDomainParameters for the ExtendSANStorageDomain action, and the domain is
 * written by id after success. No parameter set is checked, because neither parameter belongs to a
 * named set.
 */
using System;
using System.Collections.Generic;
using System.Management.Automation;
using static CalvaRix.Infrastructure.Providers;
using CalvaRix.Extentions.Validation.General;
using CalvaRix.Extentions.Linq;
using VdcUtils;
using VdcCommon.VdcAction;
using VdcDAL;

namespace CalvaRix
{
    [Cmdlet("Extend", "StorageDomain", DefaultParameterSetName = "details1")]
    public class PSCmdlet_Extend_storage_domain : PSStorage
    {
        #region Parameters
        [Parameter(Mandatory = true, ValueFromPipelineByPropertyName = true, HelpMessage = "Storage Id")]
        public Guid StorageDomainId { get; set; }

        [Parameter(Mandatory = true, ValueFromPipelineByPropertyName = true, HelpMessage = "LUN ID List")]
        public List<string> LunIdList { get; set; }

        #endregion

        protected override string getErrorType()
        {
            return "UnableToExtendStorageDomain";
        }

        protected override void QProcessRecord()
        {
            // LunIdList is passed as bound; its entries are not checked here for emptiness or
            // duplicates.
            var returnValue = RunAction(VdcActionType.ExtendSANStorageDomain, new ExtendSANStorageDomainParameters(StorageDomainId, LunIdList));

            if (returnValue != null && returnValue.Succeeded)
            {
                WriteStorageDomainById(StorageDomainId, true);
            }
        }
    }
}
