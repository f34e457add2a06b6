using System.ServiceModel;
using VdcCommon;
using VdcCommon.Errors;

namespace VdcCommon.Interfaces
{
    /// <summary>
    /// Contract for image maintenance operations.
    /// </summary>
    [ServiceContract]
    public interface IImagesHandler
    {
        /// <summary>
        /// Initiating: a client may open a session with this call; no other operation
        /// in this contract can start one.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(VdcFault))]
        void MigrateIrsSnapshotsToVdc();
    }
}
