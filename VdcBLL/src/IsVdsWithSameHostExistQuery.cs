/*
 * Answers whether a host with the given host name already exists, passing the name to VdsHandler
 * and returning its result as is.
 */
namespace VdcBLL
{
    internal class IsVdsWithSameHostExistQuery : QueriesCommandBase
    {
        internal IsVdsWithSameHostExistQuery(VdcCommon.VdcQueries.IsVdsWithSameHostExistParameters parameters)
            : base(parameters)
        {
        }
        protected override void ExecuteQueryCommand()
        {
            QueryReturnValue.ReturnValue = VdcBLL.VdsHandler.isVdsWithSameHostExistStatic(((VdcCommon.VdcQueries.IsVdsWithSameHostExistParameters)(Parameters)).HostName);
        }
    }
}
