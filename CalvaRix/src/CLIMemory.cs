/*
 * Holds a read-only snapshot of memory figures: physical and committed memory, usage percentage,
 * and free and total swap. Nullable inputs become plain values at construction, so callers never
 * see null, and a missing figure reads as 0.
 */
using VdcDAL;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcFrontend;
namespace CalvaRix
{
    public class CLIMemory : CLIObject
    {
        private readonly int _physicalMemory;
        private readonly int _commitedMemory;
        private readonly int _usagePercents;
        private readonly long _SwapFree;
        private readonly long _SwapTotal;

        internal CLIMemory(int? physicalMemory, int? commitedMemory, int? usagePercents, long? swap_free, long? swap_total)
        {
            // A null argument becomes 0, so a 0 here can mean a real zero or a value that was
            // never reported; for example, a null usagePercents gives UsagePercents 0.
            _physicalMemory = physicalMemory != null ? physicalMemory.Value : 0;
            _commitedMemory = commitedMemory != null ? commitedMemory.Value : 0;
            _usagePercents = usagePercents != null ? usagePercents.Value : 0;
            _SwapFree = swap_free != null ? swap_free.Value : 0;
            _SwapTotal = swap_total != null ? swap_total.Value : 0;
        }

        public int PhysicalMemory
        {
            get { return _physicalMemory; }
        }

        public int CommitedMemory
        {
            get { return _commitedMemory; }
        }

        public int UsagePercents
        {
            get { return _usagePercents; }
        }

        public long SwapFree
        {
            get { return _SwapFree; }
        }

        public long SwapTotal
        {
            get { return _SwapTotal; }
        }
    }
}
