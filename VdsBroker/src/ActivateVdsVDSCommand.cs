using VdcCommon.VDSCommands;

namespace VdsBroker
{
    /// <summary>
    /// The ActivateVdsVDSCommand class.
    /// </summary>
    internal class ActivateVdsVDSCommand : VdsIdVDSCommandBase
    {

        /// <summary>
        /// Initializes a new instance of the ActivateVdsVDSCommand class.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        internal ActivateVdsVDSCommand(ActivateVdsVDSCommandParameters parameters)
            : base(parameters)
        {
        }

        /// <summary>
        /// Executes the VDSCommand.
        /// </summary>
        protected override void ExecuteVdsIdCommand()
        {
            // With no manager for this host, nothing is activated and the command reports failure.
            if (_vdsManager != null)
            {
                _vdsManager.activate();
            }
            else
            {
                VDSReturnValue.Succeeded = false;
            }
        }
    }
}
