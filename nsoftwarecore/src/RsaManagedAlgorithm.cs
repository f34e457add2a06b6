/*
 * Signs and verifies hashes with RSA PKCS#1 v1.5 signature padding, using key values that
 * ImportParameters parses into big-number fields shared by the other methods. The public SignHash
 * and VerifyHash map a hash name to a prefix table, then call private overloads. Those overloads
 * build or check a block as long as the modulus in bytes: 00 01, a run of FF bytes, a 00
 * separator, the prefix, then the hash. Signing applies the private exponent with the modulus to
 * that block. Verifying applies the public exponent to the signature through PublicOperation and
 * compares the result byte by byte. ImportParameters must run before either path.
 */
using System;
using System.Security.Cryptography;

namespace nsoftware.core {
    /// <summary>
    /// 
    /// RSA Signature and Verify for SSH - RSA is cumbersome to do with the CryptoAPI.
    /// We simply build the PKCS#1 1.5 structure we encrypt with "d" as decribed in http://www.ietf.org/rfc/rfc2313.txt
    /// and verify with "e" (+ for verify we reverse the process of padding).
    /// 
    /// </summary>
    internal class RsaManagedAlgorithm : RsaAlgorithm {

        private static byte[] emptySha1Hash = {
            0xda, 0x39, 0xa3, 0xee, 0x5e, 0x6b, 0x4b, 0x0d, 0x32, 0x55,
            0xbf, 0xef, 0x95, 0x60, 0x18, 0x90, 0xaf, 0xd8, 0x07, 0x09 };
            
        /// <summary>
        /// The private SignHash and VerifyHash treat the last byte of whichever prefix is chosen as
        /// the required hash length in bytes.
        /// </summary>
        private static byte[] md5Prefix = { 
            0x30, 0x20, 0x30, 0x0c, 0x06, 0x08, 0x2a, 0x86, 0x48, 0x86,
            0xf7, 0x0d, 0x02, 0x05, 0x05, 0x00, 0x04, 0x10 };
        
        private static byte[] sha1Prefix = {
            0x30, 0x21, 0x30, 0x09, 0x06, 0x05, 0x2b, 0x0e, 0x03, 0x02,
            0x1a, 0x05, 0x00, 0x04, 0x14 };
            
        private static byte[] sha256Prefix = {
            0x30, 0x31, 0x30, 0x0d, 0x06, 0x09, 0x60, 0x86, 0x48, 0x01,
            0x65, 0x03, 0x04, 0x02, 0x01, 0x05, 0x00, 0x04, 0x20 };
        
        private static byte[] sha384Prefix = {
            0x30, 0x41, 0x30, 0x0d, 0x06, 0x09, 0x60, 0x86, 0x48, 0x01,
            0x65, 0x03, 0x04, 0x02, 0x02, 0x05, 0x00, 0x04, 0x30 };
            
        private static byte[] sha512Prefix = {
            0x30, 0x51, 0x30, 0x0d, 0x06, 0x09, 0x60, 0x86, 0x48, 0x01,
            0x65, 0x03, 0x04, 0x02, 0x03, 0x05, 0x00, 0x04, 0x40 };
            
        private iph80dy modulus         = null;  // n
        private iph80dy exponent        = null;  // e
        private iph80dy privateExponent = null;  // d
        private iph80dy primeP          = null;  // p
        private iph80dy primeQ          = null;  // q
        private iph80dy inverseQ        = null;  // iqmp
        private iph80dy dp              = null;  // dmp1
        private iph80dy dq              = null;  // dmq1

        //--------------- Constructors ---------------

        public RsaManagedAlgorithm() : base() {
        }
        
        //--------------- Other Implementations ---------------

        // public key operation on a "block"
        private byte[] PublicOperation(byte[] data) {
            // A key imported with D but no public exponent passes ImportParameters but fails here,
            // so such a key can sign but not verify.
            if (modulus == null || exponent == null) {
                throw new CryptographicException("RSA parameters not set (public key data missing).");
            }

            iph80dy my = new iph80dy(1, data);
            return my.b(exponent, modulus).f();
        }

        public override void ImportParameters(RsaKeyParameters parameters) {
            // Every field is cleared first, so an import that throws leaves the object with no key
            // rather than the previous one.
            modulus = exponent = privateExponent = primeP = primeQ = inverseQ = dp = dq = null;

            if (parameters.Modulus == null) {
                throw new System.Security.Cryptography.CryptographicException("Missing RSA parameter (Modulus).");
            }
                                
            // The modulus is required, along with at least one of the public or private exponent.
            if (parameters.Exponent == null && parameters.D == null) {
                throw new System.Security.Cryptography.CryptographicException("Missing RSA parameters (Public or Private exponent must be present).");
            }                                
            iph80dy p = null;
            iph80dy q = null;
            iph80dy r = null;

            // Each supplied value is rejected when e() on its parsed form is zero.
            if (parameters.Modulus != null && (p = new iph80dy(1, parameters.Modulus)).e() == 0) {
                throw new System.Security.Cryptography.CryptographicException("Invalid RSA parameter (Modulus).");
            }

            if (parameters.Exponent != null && (q = new iph80dy(1, parameters.Exponent)).e() == 0) {
                throw new System.Security.Cryptography.CryptographicException("Invalid RSA parameter (Exponent).");
            }
                                
            if (parameters.D != null && (r = new iph80dy(1, parameters.D)).e() == 0) {
                throw new System.Security.Cryptography.CryptographicException("Invalid RSA parameter (D).");
            }
                                
            // exponent or privateExponent may stay null here, depending on which one was supplied.
            modulus = p;
            exponent = q;
            privateExponent = r;
                                
            if (parameters.P != null) {
                primeP = new iph80dy(1, parameters.P);
            }
            if (parameters.Q != null) {
                primeQ = new iph80dy(1, parameters.Q);    
            }
            // A supplied DP is used as given; otherwise it is derived from D and P with d() when
            // both exist.
            if (parameters.DP != null) {
                dp = new iph80dy(1, parameters.DP);    
            }
            else if (privateExponent != null && primeP != null) {
                dp = privateExponent.d(primeP);
            }
            if (parameters.DQ != null) {
                dq = new iph80dy(1, parameters.DQ);    
            }
            else if (privateExponent != null && primeP != null) {
                dq = privateExponent.d(primeQ);    
            }
            if (parameters.InverseQ != null) {
                inverseQ = new iph80dy(1, parameters.InverseQ);    
            }
        }

        /// <summary>
        /// The name is upper-cased first, so "sha256" selects the same prefix as "SHA256". Null
        /// falls back to the SHA1 prefix, and names such as "SHA-256" throw.
        /// </summary>
        private byte[] GetDigestInfoPrefix(string hashName) {
            if(hashName != null)
                hashName = hashName.ToUpper();
            if( hashName == null || hashName.Equals("SHA1") )
                return sha1Prefix;
            if( hashName.Equals("MD5") )
                return md5Prefix;
            if( hashName.Equals("SHA256") )
                return sha256Prefix;
            if( hashName.Equals("SHA384") )
                return sha384Prefix;
            if( hashName.Equals("SHA512") )
                return sha512Prefix;
            throw new CryptographicException("Unsupported hash.");
        }

        private byte[] SignHash(byte[] rgbHash, byte[] prefix) {
            if (rgbHash == null) {
                throw new System.ArgumentNullException("rgbHash");                    
            }
            // The hash must be exactly as long as the prefix's last byte says; otherwise signing
            // is refused before any key math runs.
            if (rgbHash.Length != prefix[prefix.Length-1]) {
                throw new CryptographicException("Hash size invalid.");
            }
            if (modulus == null) {
                throw new CryptographicException("RSA parameters not set.");
            }
            
            // size, modulus.d() divided by 8, is the length of both the padded block and the
            // returned signature.
            int size = (int) modulus.d() / 8;
            
            // The 11 bytes cover 00, 01, the 00 separator and at least eight FF bytes. With size
            // exactly prefix+hash+11, i is 11 and FF fills bytes 2 through 9.
            if (size < prefix.Length + rgbHash.Length + 11) {
                throw new CryptographicException("RSA key too short to sign message.");
            }
            
            byte[] buf = new byte[size];
            
            // Pad the value..
            buf[0] = (byte) 0;
            buf[1] = (byte) 0x01;

            // i is where the prefix starts. For example, a 128-byte modulus with a 19-byte prefix
            // and a 32-byte hash gives i = 77: FF fills bytes 2 to 75, byte 76 stays 0, the prefix
            // fills 77 to 95 and the hash fills 96 to 127.
            int i = size - prefix.Length - rgbHash.Length;
            for(int c = 2; c < i-1; c++) {                     
                buf[c] = (byte) 0xff;                
            }
            
            System.Buffer.BlockCopy(prefix, 0, buf, i, prefix.Length);
            System.Buffer.BlockCopy(rgbHash, 0, buf, i + prefix.Length, rgbHash.Length);            
            
            byte[] result = new iph80dy(1, buf).b(privateExponent, modulus).f();
            
            // A shorter result is left-padded with zeros so the signature is always size bytes; a
            // 127-byte result for a 128-byte modulus gets one zero in front.
            if (result.Length < size) {                
                byte[] sb = new byte[size];
                System.Buffer.BlockCopy(result, 0, sb, size - result.Length, result.Length);
                result = sb;
            }

            return result;            
        }

        public byte[] SignHash(byte[] rgbHash, string hashName) {
            return SignHash(rgbHash, GetDigestInfoPrefix(hashName));
        }

        private bool VerifyHash(byte[] rgbHash, byte[] prefix, byte[] rgbSignature) {
            if (rgbHash == null) {
                throw new System.ArgumentNullException("rgbHash");                 
            }
            if (rgbSignature == null) {
                throw new System.ArgumentNullException("rgbSignature");                 
            }
            if (rgbHash.Length != prefix[prefix.Length-1]) {
                throw new CryptographicException("Invalid hash size.");
            }
            if (modulus == null) {
                throw new CryptographicException("RSA parameters not set.");
            }
            
            int size = (int) modulus.d() / 8;
            
            if (size < prefix.Length + rgbHash.Length + 11) {
                throw new CryptographicException("RSA key too short to decrypt message.");
            }
           
            byte[] result = PublicOperation(rgbSignature);
            
            // The same left-padding as in signing, so the fixed offsets checked below line up with
            // the block layout.
            if (result.Length < size) {
                byte[] sb = new byte[size];
                System.Buffer.BlockCopy(result, 0, sb, size - result.Length, result.Length);
                result = sb;
            }

            if (result[0] != 0x00 || result[1] != 0x01) {
                return false;
            }

            // z indexes the 00 separator. With the 128/19/32 example from signing, z is 76: bytes
            // 2 to 75 must be FF, byte 76 must be 0, the prefix must match bytes 77 to 95 and the
            // hash bytes 96 to 127.
            int z = size - prefix.Length - rgbHash.Length - 1;
            for(int c = 2; c < z; c++) {
                if (result[c] != 0xff) {
                    return false;
                }
            }
            
            // The post-increment moves z to the first prefix byte after the separator has been
            // checked.
            if (result[z++] != 0x00) {
                return false;
            }
            
            for(int c = 0; c < prefix.Length; c++) {
                if (result[z] != prefix[c]) {
                    return false;
                }
                z++;
            }
            // z continues from the end of the prefix, so the hash is compared with the last
            // rgbHash.Length bytes of the block.
            for(int c = 0; c < rgbHash.Length; c++) {
                if (result[z] != rgbHash[c]) {
                    return false;
                }
                z++;
            }
            
            return true;
        }
        
        public bool VerifyHash(byte[] rgbHash, string hashName, byte[] rgbSignature) {
            return VerifyHash(rgbHash, GetDigestInfoPrefix(hashName), rgbSignature);
        }

        public override string SignatureAlgorithm {
            get { return "RSA-PKCS1-KeyEx"; }
        }
        
        public override string KeyExchangeAlgorithm {
            get { return "http://www.w3.org/2000/09/xmldsig#rsa-sha1"; }
        }

        /// <summary>
        /// Dispose(false) does nothing in this class, so finalization releases nothing.
        /// </summary>
        ~RsaManagedAlgorithm() {
            // Simply call Dispose(false).
            Dispose(false);
        }

        protected override void Dispose(bool disposing) {
        }
    }
}
