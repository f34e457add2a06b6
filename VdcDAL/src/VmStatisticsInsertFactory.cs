/*
 * Uses VmStatisticsBaseFactory's insert command and parameter binding without changes.
 */
using System.Data.Common;

namespace VdcDAL
{
    internal class VmStatisticsInsertFactory : VmStatisticsBaseFactory
    {
    }
}
