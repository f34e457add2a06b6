/*
 * Defines a query command that passes GetUserMessagesParameters to its base; its
 * ExecuteQueryCommand override is empty.
 */
using VdcCommon.VdcQueries;

namespace VdcBLL
{
    internal class GetUserMessagesQuery : QueriesCommandBase
    {
        internal GetUserMessagesQuery(GetUserMessagesParameters parameters)
            : base(parameters)
        {
        }
        
        protected override void ExecuteQueryCommand()
        {
        }
    }
}
