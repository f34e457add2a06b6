/*
 * Asks the IRS proxy to grow one volume, named by domain, pool, image group and image ids, to
 * NewSize. The reply is stored in the inherited status field and handed to
 * ProceedProxyReturnValue, and no ReturnValue is set.
 */
using CookComputing.XmlRpc;

using VdcDAL;
using VdcCommon;
using VdcCommon.VDSCommands;
using VdcUtils;

using VdcCommon.VdcQueries;
using VdcCommon.Errors;
using VdcCommon.AsyncTasks;

namespace VdsBroker
{
    internal class ExtendVolumeVDSCommand : IrsBrokerCommand
    {
        internal ExtendVolumeVDSCommand(ExtendVolumeVDSCommandParameters parameters)
            : base(parameters) { }

        private ExtendVolumeVDSCommandParameters ExtendParameters
        {
            get
            {
                return Parameters as ExtendVolumeVDSCommandParameters;
            }
        }

        protected override void ExecuteIrsBrokerCommand()
        {
            status = IrsProxy.extendVolume(ExtendParameters.StorageDomainId.ToString(),
                ExtendParameters.StoragePoolId.ToString(),
                ExtendParameters.ImageGroupId.ToString(),
                ExtendParameters.ImageId.ToString(),
                ExtendParameters.NewSize);

            ProceedProxyReturnValue();
        }
    }
}
