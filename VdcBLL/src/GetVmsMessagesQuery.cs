/*
 * Defines a query command that passes GetVmsMessagesParameters to its base; its
 * ExecuteQueryCommand override is empty.
 */
using VdcCommon.VdcQueries;

namespace VdcBLL
{
    internal class GetVmsMessagesQuery : QueriesCommandBase
    {
        internal GetVmsMessagesQuery(GetVmsMessagesParameters parameters)
            : base(parameters)
        {
        }
        
        protected override void ExecuteQueryCommand()
        {
        }
    }
}
