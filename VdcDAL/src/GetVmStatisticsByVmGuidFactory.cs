/*
 * Reads one VM's statistics rows through the inherited VmStatisticsBaseFactory column mapping.
 */
namespace VdcDAL
{
    internal class GetVmStatisticsByVmGuidFactory : VmStatisticsBaseFactory
    {
    }
}
