/*
 * Pairs an integer VdsId with a boolean Flag; both stay writable after construction.
 */
namespace VdcDAL
{
    public class LogVdsIdFlagPair
    {
        public LogVdsIdFlagPair(int vdsId, bool flag)
        {
            VdsId = vdsId;
            Flag = flag;
        }
        public int VdsId { get; set; }
        public bool Flag { get; set; }
    }
}
