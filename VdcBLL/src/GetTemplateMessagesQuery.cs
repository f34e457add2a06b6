/*
 * Defines a query command that passes GetTemplateMessagesParameters to its base; its
 * ExecuteQueryCommand override has an empty body.
 */
using VdcCommon.VdcQueries;

namespace VdcBLL
{
    internal class GetTemplateMessagesQuery : QueriesCommandBase
    {
        internal GetTemplateMessagesQuery(GetTemplateMessagesParameters parameters)
            : base(parameters)
        {
        }
        
        protected override void ExecuteQueryCommand()
        {
        }
    }
}
