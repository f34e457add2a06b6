/*
 * Answers whether a host with the given IP address already exists, passing the address to
 * VdsHandler and returning its result unchanged.
 */
namespace VdcBLL
{
    internal class IsVdsWithSameIpExistsQuery : QueriesCommandBase
    {
        internal IsVdsWithSameIpExistsQuery(VdcCommon.VdcQueries.IsVdsWithSameIpExistsParameters parameters)
            : base(parameters)
        {
        }

        protected override void ExecuteQueryCommand()
        {
            QueryReturnValue.ReturnValue = VdcBLL.VdsHandler.isVdsWithSameIpExistsStatic(((VdcCommon.VdcQueries.IsVdsWithSameIpExistsParameters)(Parameters)).IpAddress);
        }
    }
}
