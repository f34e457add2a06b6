/*
 * Implements IQueriesHandler and declares only a public parameterless constructor.
 */
using VdcCommon.Interfaces;

namespace VdcBLL
{
    internal class QueriesHandler : IQueriesHandler
    {
        public QueriesHandler()
        {
        }
    }
}
