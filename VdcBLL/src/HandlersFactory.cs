/*
 * Static factory that returns a new query handler, VM pool handler, tags handler or public
 * services object on every call. Nothing is cached, so callers never share an instance through it.
 */
using VdcCommon;
using VdcCommon.Interfaces;

namespace VdcBLL
{
    internal static class HandlersFactory
    {
        internal static IQueriesHandler createQueriesHandler()
        {
            return new QueriesHandler();
        }

        internal static VmPoolHandler createVmPoolHandler()
        {
            return new VmPoolHandler();
        }

        internal static ITagsHandler createTagsHandler()
        {
            return new TagsHandler();
        }

        internal static IPublicServices createPublicServices()
        {
            return new PublicServices();
        }
    }
}
