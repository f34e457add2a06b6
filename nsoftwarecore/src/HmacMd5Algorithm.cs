using System.Security.Cryptography;

namespace nsoftware.core {
    /// <summary>
    /// MD5 class subclasses HMAC class implementing the MD5 algorithm
    /// </summary>
    internal class HmacMd5Algorithm : HmacAlgorithm {

        /// <summary>
        /// Construct a new HMAC algorithm 
        /// </summary>
        public HmacMd5Algorithm(byte[] key) : base("MD5", key) {
        }
    }
}
