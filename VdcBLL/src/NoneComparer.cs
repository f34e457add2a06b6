/*
 * Adds nothing, so hosts are ranked by EvenlyDistributeComparer's projected CPU load.
 */
namespace VdcBLL
{
    internal class NoneComparer : EvenlyDistributeComparer
    {
    }
}
