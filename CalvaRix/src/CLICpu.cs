/*
 * Immutable snapshot of one processor's figures: the constructor turns each nullable input into a
 * plain value, and the read-only properties hand those values back unchanged.
 */
namespace CalvaRix
{
    /// <summary>
    /// Holds Cpu statistics
    /// </summary>
    public class CLICpu : CLIObject
    {

        private readonly string _cpuname;
        private readonly string _model;
        private readonly int _cores;
        private readonly decimal _speed;
        private readonly decimal _user;
        private readonly decimal _system;
        private readonly decimal _idle;
        private readonly decimal _load;

        /// <summary>
        /// Missing values are replaced so that readers never see null numbers. Absent cores become
        /// 1, and absent speed, user, system, idle and load become 0. Name and model pass through
        /// as given and may stay null.
        /// </summary>
        internal CLICpu(string cpuname, int? cores, string model, decimal? speed, decimal? user, decimal? system, decimal? idle, decimal? load)
        {
            _cpuname = cpuname;
            // A core count that was not reported defaults to one, so this default alone never
            // yields zero cores.
            _cores = cores != null ? cores.Value : 1;
            _model = model;
           _speed = speed != null ? speed.Value : 0 ;
            _user = user != null ? user.Value : 0;
            _system = system != null ? system.Value : 0;
            _idle = idle != null ? idle.Value : 0;
            _load = load != null ? load.Value : 0;
            
        }
        public string Name
        {
            get { return _cpuname; }
        }
        public string Model
        {
            get { return _model; }
        }
        public int Cores
        {
            get { return _cores; }
        }
        public decimal Speed
        {
            get { return _speed; }
        }
        public decimal User
        {
            get { return _user; }
        }
        public decimal System
        {
            get { return _system; }
        }
        public decimal Idle
        {
            get { return _idle; }
        }
        public decimal Load
        {
            get { return _load; }
        }
    }
}
