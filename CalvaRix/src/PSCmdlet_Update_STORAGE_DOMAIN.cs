/*
 * Updates a storage domain from a piped CLIStorageDomain. A fresh storage_domain_static is filled
 * from the object and sent as UpdateStorageDomain inside a StorageDomainManagementParameter. On
 * success, the domain is reread and written by its id.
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
    [Cmdlet(VerbsData.Update, "StorageDomain", DefaultParameterSetName = "object")]
    public class PSCmdlet_Update_storage_domain : PSStorage
    {
        #region Parameters

        [Parameter(Position = 0, ParameterSetName = "object", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true, HelpMessage = "Storage Domain Object")]
        public CLIStorageDomain StorageDomainObject { get; set; }

        #endregion

        protected override string getErrorType()
        {
            return "UnableToUpdateStorageDomain";
        }

        protected override void QProcessRecord()
        {
            // Both variables stay null unless the object parameter set matched, so in any other
            // set the success check below is skipped.
            storage_domain_static param = null;
            VdcReturnValueBase returnValue = null;

            switch (ParameterSetName)
            {
                case "object":
                    // The object's VGId becomes the storage value, its DomainType string is
                    // converted with StringToEnum, and its string id is parsed into a Guid.
                    param = new storage_domain_static()
                    {
                        id = new Guid(StorageDomainObject.StorageDomainId),
                        storage = StorageDomainObject.VGId,
                        storage_domain_type = StorageDomainObject.DomainType.StringToEnum<StorageDomainType>(),
                        storage_name = StorageDomainObject.Name,
                        storage_type = StorageDomainObject.Type,
                    };
                    returnValue = RunAction(VdcActionType.UpdateStorageDomain, new StorageDomainManagementParameter(param));
                    break;
                default:
                    ThrowErrorInvalidParameterSet(); break;
            }

            if (returnValue != null && returnValue.Succeeded)
            {
                WriteStorageDomainById(new Guid(StorageDomainObject.StorageDomainId), true);
            }
        }
    }
}
