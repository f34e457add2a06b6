/*
 * Handles a failed storage domain. It marks the parameters as internal, then branches on domain
 * type: a master domain triggers ReconstructMasterDomain for its pool, and any other domain is
 * deactivated through DeactivateStorageDomain.
 */
using System.Transactions;
using VdcDAL;
using VdcCommon;
using VdcCommon.VdcAction;

namespace VdcBLL
{
    internal class HandleFailedStorageDomainCommand : StorageDomainCommandBase
    {
        internal HandleFailedStorageDomainCommand(StorageDomainPoolParametersBase parameters)
            : base(parameters)
        {
        }

        protected override void ExecuteCommand()
        {
            ((StorageDomainParametersBase)Parameters).IsInternal = true;
            if (StorageDomain.storage_domain_type == StorageDomainType.Master)
            {
                Parameters.TransactionScopeOption = TransactionScopeOption.RequiresNew;
                Backend.Instance.RunAction(VdcActionType.ReconstructMasterDomain,
                                           new ReconstructMasterParameters(((StorageDomainPoolParametersBase)Parameters).StoragePoolId,
                                                                           ((StorageDomainPoolParametersBase)Parameters).StorageDomainId, true));
                // Success is set no matter what happens in the reconstruction, because the result
                // of the RunAction call above is never read.
                Succeeded = true;
            }
            else
            {
                // The same parameters object is passed on, so the IsInternal flag set above
                // reaches the deactivation, and this command's outcome is that action's Succeeded
                // value.
                Succeeded = Backend.Instance.RunAction(VdcActionType.DeactivateStorageDomain,
                                                        ((StorageDomainPoolParametersBase)Parameters)).Succeeded;
            }
        }
    }
}
