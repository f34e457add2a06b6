using System.Security.Cryptography;

namespace nsoftware.core {
    /// <summary>
    /// 
    /// We implement RSA keys through an Asymmetric provider.
    /// 
    /// </summary>
    internal abstract class RsaAlgorithm : AsymmetricAlgorithm {
        /// <summary>
        /// 
        /// Import RSA key from a structure which matches the RSA parameters of the Microsoft CryptoAPI.
        /// 
        /// </summary>
        public abstract void ImportParameters(RsaKeyParameters parameters);
        
        /// <summary>
        /// AsymmetricAlgorithm interfaces (unimplemented)
        /// 
        /// FromXmlString
        /// ToXmlString
        /// 
        /// </summary>
        public override void FromXmlString(string xmlString) {
        }

        /// <summary>
        /// XML export is not supported; an empty string is returned.
        /// </summary>
        /// <param name="includePrivateParameters">Ignored.</param>
        public override string ToXmlString(bool includePrivateParameters) {
            // No key material is ever returned. Keys enter only through ImportParameters, since
            // the XML import above does nothing.
            return "";
        }
    }
}
