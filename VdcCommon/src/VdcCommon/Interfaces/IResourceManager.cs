/*
 * Session-required contract for running host commands and pushing VM and host dynamic data.
 * IVdsEventListener is its callback contract, so the service can call back to the connected
 * client.
 */
using System.ServiceModel;
using VdcCommon;
using VdcCommon.Errors;
using VdcCommon.VDSCommands;
using VdcDAL;
using VdcDAL.Business_Entities;

namespace VdcCommon.Interfaces
{
    [ServiceContract(SessionMode = SessionMode.Required, CallbackContract = typeof(IVdsEventListener))]
    public interface IResourceManager
    {
        [OperationContract]
        VDSReturnValue RunVdsCommand(VDSCommandType commandType, VDSParametersBase parameters);
        [OperationContract]
        void VmUpdated(VmDynamic vm);
        [OperationContract]
        void VdsUpdated(VdsDynamic vds);
        /// <summary>
        /// Having no OperationContract, this property is not part of the WCF contract; it is used
        /// only on the implementing object directly.
        /// </summary>
        IVdsEventListener EventListener { get; set; }
    }
}
