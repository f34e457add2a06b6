/*
 * Creates nothing for local users and always reports failure.
 */
namespace VdcDAL.AdBroker
{
    internal class LUCreateComputerAccountCommand : LUBrokerCommandBase
    {
        internal LUCreateComputerAccountCommand(AdCreateComputerAccountParameters parameters) : base(parameters) { }

        protected override void ExecuteQuery()
        {
            Succeeded = false;
        }
    }
}
