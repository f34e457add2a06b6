/*
 * Accepts GetVdsMessagesParameters; its ExecuteQueryCommand body is empty and sets no return
 * value.
 */
using VdcCommon.VdcQueries;

namespace VdcBLL
{
    internal class GetVdsMessagesQuery : QueriesCommandBase
    {
        internal GetVdsMessagesQuery(GetVdsMessagesParameters parameters)
            : base(parameters)
        {
        }

        protected override void ExecuteQueryCommand()
        {
        }
    }
}
