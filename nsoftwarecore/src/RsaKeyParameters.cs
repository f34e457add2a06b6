using System.Security.Cryptography;

namespace nsoftware.core {
    /// <summary>
    ///Represents the standard parameters for the RSA algorithm,
    ///including the private components of an RSA key.
    /// </summary>
    internal class RsaKeyParameters {
        
        /// <summary>
        ///The public exponent.
        /// </summary>
        public byte[] Exponent = null;
        
        /// <summary>
        ///The modulus.
        /// </summary>
        public byte[] Modulus = null;

        /// <summary>
        /// The P component of the RSA private key.
        /// </summary>
        public byte[] P = null;

        /// <summary>
        /// The Q component of the RSA private key.
        /// </summary>
        public byte[] Q = null;

        /// <summary>
        /// The DP component of the RSA private key.
        /// </summary>
        public byte[] DP = null;

        /// <summary>
        /// The DQ component of the RSA private key.
        /// </summary>
        public byte[] DQ = null;

        /// <summary>
        /// The InverseQ component of the RSA private key.
        /// </summary>
        public byte[] InverseQ = null;     
        
        /// <summary>
        /// The private exponent.
        /// </summary>
        public byte[] D = null;
    }
}
