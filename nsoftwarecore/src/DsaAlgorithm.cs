using System.Security.Cryptography;

namespace nsoftware.core {
    /// <summary>
    /// Base class for DSA signature generation and verification for SSH.
    /// </summary>
    internal abstract class DsaAlgorithm : AsymmetricAlgorithm {
        
        /// <summary>
        /// XML import is a no-op: the string is ignored and no key or parameters change. Keys reach
        /// this class only through ImportParameters with DsaKeyParameters.
        /// </summary>
        public override void FromXmlString(string xmlString) {
        }
        
        /// <summary>
        /// XML export is not supported; an empty string is returned.
        /// </summary>
        /// <param name="includePrivateParameters">Ignored.</param>
        public override string ToXmlString(bool includePrivateParameters) {
            // No key material ever comes back here, public or private, so a key cannot be
            // round-tripped through XML.
            return "";
        }
        
        /// <summary>
        /// Generates a signature on the input byte array using the key and 
        /// parameters on this instance.
        /// </summary>
        /// <param name="data">The byte array containing data to be signed.</param>
        public abstract byte[] Sign(byte[] data);
        
        /// <summary>
        /// Sets the input key and parameters to this instance.
        /// </summary>
        public abstract void ImportParameters(DsaKeyParameters parameters);
        
        /// <summary>
        /// Verifies the given signature with the computed signature value.
        /// </summary>
        /// <param name="rgbData">The data whose signature we are trying to verify.</param>
        /// <param name="rgbSignature">The signature with which we will verify the data.</param>
        public abstract bool Verify(byte[] rgbData, byte[] rgbSignature);
    }
}
