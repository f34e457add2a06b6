/*
 * Defines a query command that passes GetEventMessagesParameters to its base; its
 * ExecuteQueryCommand override has an empty body.
 */
using VdcCommon.VdcQueries;
using VdcDAL.DbBroker;

namespace VdcBLL
{
    internal class GetEventMessagesQuery : QueriesCommandBase
    {
        internal GetEventMessagesQuery(GetEventMessagesParameters parameters)
            : base(parameters)
        {
        }

        protected override void ExecuteQueryCommand()
        {   
        }
    }
}
