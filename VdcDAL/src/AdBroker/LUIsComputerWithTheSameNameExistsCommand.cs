/*
 * Reports failure for every request; no computer names are checked for local users.
 */
namespace VdcDAL.AdBroker
{
    internal class LUIsComputerWithTheSameNameExistsCommand : LUBrokerCommandBase
    {
        internal LUIsComputerWithTheSameNameExistsCommand(AdIsComputerWithSameNameExistsParameters parameters) : base(parameters) { }

        protected override void ExecuteQuery()
        {
            Succeeded = false;
        }
    }
}
