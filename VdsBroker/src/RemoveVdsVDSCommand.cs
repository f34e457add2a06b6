namespace VdsBroker
{
    using VdcCommon.VDSCommands;
    using VdcDAL.DbBroker;

    /// <summary>
    /// The RemoveVdsVDSCommand class.
    /// </summary>
    internal class RemoveVdsVDSCommand : VdsIdVDSCommandBase
    {

        /// <summary>
        /// Initializes a new instance of the RemoveVdsVDSCommand class.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        internal RemoveVdsVDSCommand(RemoveVdsVDSCommandParameters parameters)
            : base(parameters)
        {
        }

        /// <summary>
        /// Executes the VDSCommand.
        /// </summary>
        protected override void ExecuteVdsIdCommand()
        {
            // Runs under the host's lock when its manager exists. Otherwise it runs
            // unsynchronized.
            ResourceManager.Instance.RemoveVds(VdsId);
        }
    }
}
