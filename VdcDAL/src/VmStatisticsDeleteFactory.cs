/*
 * Exposes VmStatisticsBaseFactory's delete command under a delete-specific class name.
 */
using System.Data.Common;

namespace VdcDAL
{
    internal class VmStatisticsDeleteFactory : VmStatisticsBaseFactory
    {
    }
}
