namespace nsoftware.core {
    using System.Security.Cryptography;
    
    /// <summary>
    /// DSA parameters for use in the DSA signature algorithm.
    /// </summary>
    internal class DsaKeyParameters {
        
        /// <summary>
        /// The p parameter of the DSA algorithm.
        /// </summary>
        public byte[] P = null;
        
        /// <summary>
        /// The q parameter of the DSA algorithm.
        /// </summary>
        public byte[] Q = null;
        
        /// <summary>
        /// The g parameter of the DSA algorithm.
        /// </summary>
        public byte[] G = null;
        
        /// <summary>
        /// The y parameter (public key) of the DSA algorithm.
        /// </summary>
        public byte[] Y = null;
        
        /// <summary>
        /// The J parameter of the DSA algorithm.
        /// </summary>
        public byte[] J = null;
        
        /// <summary>
        /// The x parameter (private key) of the DSA algorithm.
        /// </summary>
        public byte[] X = null;
        
        /// <summary>
        /// The seed used for parameter generation.
        /// </summary>
        public byte[] Seed = null;
        
        /// <summary>
        /// The counter used for parameter generation.
        /// </summary>
        public int Counter = 0;
    }
}
