/*
 * Picks the runner that applies one action type to a list of parameter sets. Attaching and
 * deactivating storage domains get dedicated runners.
 */
using System.Collections.Generic;
using VdcCommon.VdcAction;

namespace VdcBLL
{
    internal static class MultipleActionsRunnersFactory
    {
        internal static MultipleActionsRunner CreateMultipleActionsRunner(VdcActionType actionType, List<VdcActionParametersBase> parameters)
        {
            switch (actionType)
            {
                case VdcActionType.AttachStorageDomainToPool:
                    return new AttachStorageDomainsMultipleActionRunner(actionType, parameters);

                case VdcActionType.DeactivateStorageDomain:
                    return new DeactivateStorageDomainsMultipleActionRunner(actionType, parameters);

                // Every other action type, including ones added later, uses the generic runner.
                default:
                    return new MultipleActionsRunner(actionType, parameters);

            }
        }
    }
}
