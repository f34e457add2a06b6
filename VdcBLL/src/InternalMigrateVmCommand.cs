using VdcCommon.VdcAction;

namespace VdcBLL
{
    /// <summary>
    /// Represents a command which performs migration of VM upon internal LB request.
    /// </summary>
    [InternalCommand]
    internal class InternalMigrateVmCommand : MigrateVmCommand
    {
        internal InternalMigrateVmCommand(VmOperationParameterBase parameters)
            : base(parameters)
        { }

        protected override void ExecuteCommand()
        {
            try
            {
                // Any failure is caught and reported only through ActionReturnValue = false, so
                // the load balancer is not interrupted by the exception.
                base.ExecuteCommand();
                ActionReturnValue = true;
                Succeeded = true;
            }
            catch
            {
                ActionReturnValue = false;
            }
        }
    }
}
