/*
 * Answers whether a VM template with the given name already exists by handing the parameter's Name
 * to VmTemplateCommand and returning its result.
 */
using VdcBLL;
using VdcDAL.DbBroker;
using VdcCommon.VdcQueries;

namespace VdcBLL
{
    internal class IsVmTemlateWithSameNameExistQuery : QueriesCommandBase
    {
        internal IsVmTemlateWithSameNameExistQuery(IsVmTemlateWithSameNameExistParameters parameters)
            : base(parameters)
        {
        }

        protected override void ExecuteQueryCommand()
        {
            QueryReturnValue.ReturnValue = VmTemplateCommand.isVmTemlateWithSameNameExist(((IsVmTemlateWithSameNameExistParameters)Parameters).Name);
        }
    }
}
