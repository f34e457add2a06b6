/*
 * Read-only holder for the KSM figures of a host: enabled state, CPU, pages, and shared and
 * available memory, all fixed when the object is built.
 */
#region Using Directives

    #endregion

namespace CalvaRix
{
    public class CLIKsm : CLIObject
    {
        /// <summary>
        /// These are readonly fields, so the object cannot change after the internal constructor
        /// runs.
        /// </summary>
        private readonly bool? _State;
        private readonly int _CPU;
        private readonly long _Pages;
        private readonly long _MemoryShared;
        private readonly long _MemoryAvailable;

        /// <summary>
        /// Null counts become 0, so the numeric properties never report a missing value. Only the
        /// state stays nullable, which lets Enabled return null when it is unknown.
        /// </summary>
        internal CLIKsm(bool? state, int? cpu, long? pages, long? mem_shared, long? mem_available)
        {
            _State = state;
            _CPU = cpu == null ? 0 : cpu.Value;
            _Pages = pages == null ? 0 : pages.Value;
            _MemoryShared = mem_shared == null ? 0 : mem_shared.Value;
            _MemoryAvailable = mem_available == null ? 0 : mem_available.Value;

        }
        public bool? Enabled
        {
            get
            {
                return _State ;
            }
        }

        public int CPU
        {
            get
            {
                return _CPU;
            }
        }

        public long Pages
        {
            get
            {
                return _Pages;
            }
        }

        public long MemoryShared
        {
            get
            {
                return _MemoryShared;
            }
        }

        public long MemoryAvailable
        {
            get
            {
                return _MemoryAvailable;
            }
        }
    }
}
