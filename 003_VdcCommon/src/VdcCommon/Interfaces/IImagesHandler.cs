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
        /// Not initiating: a client cannot open a session with this call and must start one with
        /// another operation first.
        /// </summary>
        [OperationContract(IsInitiating = false)]
        [FaultContract(typeof(VdcFault))]
        void MigrateIrsSnapshotsToVdc();
    }
}
