/*
 * Answers whether a host with the given name exists, passing the parameters' VmName value to
 * VdsHandler's name check and returning its result.
 */
namespace VdcBLL
{
    internal class IsVdsWithSameNameExistQuery : QueriesCommandBase
    {
        internal IsVdsWithSameNameExistQuery(VdcCommon.VdcQueries.IsVdsWithSameNameExistParameters parameters)
            : base(parameters)
        {
        }

        protected override void ExecuteQueryCommand()
        {
            QueryReturnValue.ReturnValue = VdcBLL.VdsHandler.isVdsWithSameNameExistStatic(((VdcCommon.VdcQueries.IsVdsWithSameNameExistParameters)(Parameters)).VmName);
        }
    }
}
