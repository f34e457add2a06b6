using System.Text;
using System.Security.Cryptography;

namespace nsoftware.core {
    /// <summary>
    /// Derives key and IV bytes from a password and seed by chained, repeated hashing.
    /// </summary>
    internal class PasswordKeyDeriver {
        private string hashName = "MD5"; // Initialize to default value for backwards compatibility
        private string password = "";
        private byte[] seed = new byte[0]; // Default seed is an empty byte array

        public void SetPassword(string value) {
            password = value;
        }
        
        public void SetSeed(byte[] value) {
            seed = value;
        }
        
        /// <summary>
        /// Fills key first, then iv. A null array counts as length 0. With iterations 0 or less,
        /// each round hashes once. rightPad orders a round as password || previous || seed;
        /// otherwise it is previous || password || seed. The previous digest is empty in the first
        /// round.
        /// </summary>
        public void DeriveKey(int iterations, byte[] key, byte[] iv, bool rightPad) {
            // Length of key we're going to encrypt with, and pad
            int d = (key == null)? 0: key.Length;
            int e = (iv == null)? 0: iv.Length;
            
            // Create hash functions
            HashAlgorithm A = HashAlgorithm.Create(hashName); // called "P" in some implementations
            
            // Remember results
            byte[] f = new byte[0];
            
            // Prepend password
            byte[] g = (password != null)? GetBytes(password): new byte[0];
            
            // Seed
            byte[] inm = (seed != null)? seed: new byte[0];
            
            int k = 0;  // number of times we've hashed the seed+password
            int m = 0;  // current position we are in the result byte[] array
            
            // Each round yields one digest of 16 bytes with MD5. For a 24-byte key and 8-byte IV,
            // round 1 fills key[0..15], and round 2 fills key[16..23] and iv[0..7].
            while((d>0) || (e>0)) // loop until both byte[] arrays have received their results
            {
                // Step 1, add seed and password
                A.Initialize();
                if (rightPad == false) // left pad
                {
                    A.TransformBlock(f, 0, f.Length, f, 0); // hash the result of the last run
                }
                A.TransformBlock(g, 0, g.Length, g, 0); // hash password
                if (rightPad == true) // right pad
                {
                    A.TransformBlock(f, 0, f.Length, f, 0); // hash the result of the last run
                }
                A.TransformFinalBlock(inm, 0, inm.Length); // hash seed
                // This digest chains into the next round.
                f = iph80cv.a(A);
                
                // Step 2, hash the results some number of times
                for(int n=0; n<iterations; n++) // iterations
                {
                    f = A.ComputeHash(f);
                }
                
                // Step 3, transfer the results to the return byte arrays (key and iv)
                for(; (d>0) && (m<f.Length); --d) // loop through key
                {
                    // key.Length - d is the next unfilled index.
                    key[key.Length - d] = f[m++];  // place the value in the next spot in our byte[] and increment the pointers
                }
                // The IV continues from the same digest where the key stopped.
                for(; (e>0) && (m<f.Length); --e) // loop through iv
                {
                    iv[iv.Length - e] = f[m++];
                }
                
                // Step 4, reset and continue as necessary
                ++k;
                m = 0;
            }
        }
        
        private static byte[] GetBytes(string value)
        {
            // Encoding.Default depends on the runtime and the system code page, so a non-ASCII
            // password can derive different keys on different machines.
            return System.Text.Encoding.Default.GetBytes(value);
        }
    }
}
