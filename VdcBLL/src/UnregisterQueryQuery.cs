/*
 * Unregisters the query whose QueryID is in the parameters from BackendCallBacksDirector.Instance
 * and sets no return value.
 */
using VdcCommon.VdcQueries;

namespace VdcBLL
{
    internal class UnregisterQueryQuery : QueriesCommandBase
    {
        internal UnregisterQueryQuery(UnregisterQueryParameters parameters)
            : base(parameters)
        {
        }

        protected override void ExecuteQueryCommand()
        {
            BackendCallBacksDirector.Instance.UnregisterQuery((Parameters as UnregisterQueryParameters).QueryID);
        }

        /// <summary>
        /// Does the same unregister as ExecuteQueryCommand and ignores its stateInfo argument.
        /// </summary>
        private void Run(object stateInfo)
        {
            BackendCallBacksDirector.Instance.UnregisterQuery((Parameters as UnregisterQueryParameters).QueryID);
        }
    }

}
