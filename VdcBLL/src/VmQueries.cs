/*
 * Answers whether a VM with a given name exists by passing the parameters' VmName to VmHandler and
 * returning its result; VmQuery declares no members.
 */
using VdcCommon.VdcQueries;
using VdcDAL.DbBroker;

namespace VdcBLL
{
    class VmQuery
    {
    }

    class IsVmWithSameNameExistQuery : QueriesCommandBase
    {
        internal IsVmWithSameNameExistQuery(IsVmWithSameNameExistParameters parameters)
          : base(parameters)
        {
        }

        protected override void ExecuteQueryCommand()
        {
            QueryReturnValue.ReturnValue = VmHandler.isVmWithSameNameExistStatic(((IsVmWithSameNameExistParameters)Parameters).VmName);
        }
    }
}
