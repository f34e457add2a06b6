/*
 * Uses VmStatisticsBaseFactory's update command and parameter binding without changes.
 */
using System.Data.Common;


namespace VdcDAL
{
    internal class VmStatisticsUpdateFactory : VmStatisticsBaseFactory
    {
    }
}
