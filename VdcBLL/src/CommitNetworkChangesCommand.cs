using System.Linq;
using VdcCommon.VDSCommands;
using VdcCommon.VdcAction;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcBLL;
using VdcCommon.VdcQueries;
using System.ServiceModel;
using System.Management.Automation;


namespace VdcBLL
{
    /// <summary>
    /// Underlying command for Commit Network Changes operation.
    /// The command is responsible for committing the network configuration on specific Host (VDS).
    /// Part of Networking BE implementation.
    /// </summary>
    internal class CommitNetworkChangesCommand : VdsCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CommitNetworkChangesCommand"/> class.
        /// Internal constructor - This class should not be used directly.
        /// use VdsHandler instead.
        /// </summary>
        /// <param name="param">The parameters which should be received from request
        /// resource.</param>
        internal CommitNetworkChangesCommand(VdsActionParameters param)
            : base(param)
        {

        }

        /// <summary>
        /// The actual code implementation for executing the command.
        /// </summary>
        protected override void ExecuteCommand()
        {
            // No checks are made; the host agent alone decides success.
            VDSReturnValue retVal = Backend.Instance.ResourceManager.RunVdsCommand(
                        VDSCommandType.SetSafeNetworkConfig, new VdsIdVDSCommandParametersBase((Parameters as VdsActionParameters).VdsId));
            Succeeded = retVal.Succeeded;
        }


        /// <summary>
        /// Determines whether the current action could run.
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if this action can run; otherwise, <c>false</c>.
        /// </returns>
        protected override bool CanDoAction()
        {
            return true;
        }

        /// <summary>
        /// Returns the audit log type for the action run status
        /// </summary>
        /// <value></value>
        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                return Succeeded ? AuditLogType.NETWORK_COMMINT_NETWORK_CHANGES : AuditLogType.NETWORK_COMMINT_NETWORK_CHANGES_FAILED;
            }
        }
   }
}
