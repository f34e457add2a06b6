/*
 * Destroys a storage pool through the IRS proxy, using the SPM id of the host that the proxy data
 * currently points at, and then discards the proxy.
 */
using VdcDAL;
using VdcDAL.DbBroker;
using VdcUtils;
using VdcCommon.VDSCommands;

namespace VdsBroker
{
    internal class DestroyStoragePoolVDSCommand : IrsBrokerCommand
    {
        internal DestroyStoragePoolVDSCommand(IrsBaseVDSCommandParameters parameters)
            : base(parameters)
        {
        }

        protected override void ExecuteIrsBrokerCommand()
        {
            VDS vds = DbFacade.Instance.GetVdsByVdsId(CurrentIrsProxyData.CurrentVdsId);

            // vds_spm_id must hold a value, because reading Value on an empty nullable throws
            // InvalidOperationException.
            status = IrsProxy.destroyStoragePool(IrsBaseVDSCommandParametersValue.StoragePoolId.ToString(), vds.vds_spm_id.Value, IrsBaseVDSCommandParametersValue.StoragePoolId.ToString());
            ProceedProxyReturnValue();
            RemoveIrsProxy();
        }
    }

}
