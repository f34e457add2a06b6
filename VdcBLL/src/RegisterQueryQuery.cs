/*
 * Registers a query with BackendCallBacksDirector.Instance, passing the whole
 * RegisterQueryParameters object, and sets no return value.
 */
using VdcCommon.VdcQueries;

namespace VdcBLL
{
    internal class RegisterQueryQuery : QueriesCommandBase
    {
        internal RegisterQueryQuery(RegisterQueryParameters parameters)
            : base(parameters)
        {
        }

        private RegisterQueryParameters RegisterQueryParameters
        {
            get { return Parameters as RegisterQueryParameters; }
        }

        protected override void ExecuteQueryCommand()
        {
            BackendCallBacksDirector.Instance.RegisterQuery(RegisterQueryParameters);
        }
    }
}
