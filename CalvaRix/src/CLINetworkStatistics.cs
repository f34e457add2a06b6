/*
 * Holds one read-only sample of interface traffic: receive and transmit rates plus dropped counts,
 * set once in the constructor and exposed through getters.
 */
namespace CalvaRix
{
    public class CLINetworkStatistics : CLIObject
    {
        /// <summary>
        /// The fields are protected readonly, so derived types can read them but cannot reassign
        /// them after construction.
        /// </summary>
        protected readonly decimal _rxRate;
        protected readonly decimal _rxDropped;
        protected readonly decimal _txRate;
        protected readonly decimal _txDropped;

        public CLINetworkStatistics(decimal rxRate, decimal rxDropped, decimal txRate, decimal txDropped)
        {
            _rxRate = rxRate;
            _rxDropped = rxDropped;
            _txRate = txRate;
            _txDropped = txDropped;
        }

        public decimal RxRate
        {
            get { return _rxRate; }
        }

        public decimal RxDropped
        {
            get { return _rxDropped; }
        }

        public decimal TxRate
        {
            get { return _txRate; }
        }

        public decimal TxDropped
        {
            get { return _txDropped; }
        }
    }
}
