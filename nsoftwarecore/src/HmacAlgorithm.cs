using System;
using System.Security.Cryptography;

namespace nsoftware.core {
    /// <summary>
    /// HMAC implementation on top of a named hash algorithm.
    /// </summary>
    internal abstract class HmacAlgorithm : KeyedHashAlgorithm {
        /// <summary>
        /// The pads are one 64-byte hash input block, which fits MD5 as used by HmacMd5Algorithm.
        /// </summary>
        private const int BlockSize = 64;
        private const byte InnerPadByte = 0x36;
        private const byte OuterPadByte = 0x5c;

        // Name of this hash algorithm
        private string hashName;
        /// <summary>
        /// True once the inner pad has been fed to innerHash. While true, the key is locked.
        /// </summary>
        private bool hashing = false;
        private HashAlgorithm innerHash = null;
        private HashAlgorithm outerHash = null;
        private byte[] innerPad = new byte[BlockSize];
        private byte[] outerPad = new byte[BlockSize];
        private byte[] block = null; // used for incremental block calculation
        private int blockIndex = 0;  // used for incremental block calculation

        /// <summary>
        /// Construct a new HMAC object using the provided hash
        /// algorithm and key.
        /// </summary>
        /// <param name="hashAlgorithmName">The name of a hash algorithm to instantiate</param>
        /// <param name="key">The key for this hash</param>
        protected HmacAlgorithm(string hashAlgorithmName, byte[] key) {
            // SetHashName must run first, because SetKey hashes keys longer than BlockSize with
            // innerHash.
            SetHashName(hashAlgorithmName);
            SetKey(key);
        }

        /// <summary>
        /// Specifies the Hash Algorithm to be used for HMAC calculation
        /// </summary>
        public void SetHashName(string name) {
            hashName = name;
            // Inner and outer hashes are separate instances, so the two passes never share state.
            innerHash = HashAlgorithm.Create(hashName);
            outerHash = HashAlgorithm.Create(hashName);
            hashing = false;
            HashSizeValue = iph80cv.b(outerHash);
            HashValue = new byte[HashSizeValue / 8];
        }
        
        /// <summary>
        /// The Key to be used for the HMAC calculation
        /// </summary>
        public override byte[] Key {
            get { return base.Key; }
            set { SetKey(value); }
        }
        
        /// <summary>
        /// Specifies the key to be used for HMAC calculation
        /// </summary>
        public void SetKey(byte[] key) {
            int i;
            // The inner pad has already gone into innerHash, so a new key could not take effect
            // for this message.
            if (hashing) {
                throw new CryptographicException("Cannot set key once hashing has begun.");
            }
            if (key == null) {
                // A null key counts as empty: each pad is then just its pad byte repeated 64
                // times.
                KeyValue = new byte[0];
            } else {
                // must hash long keys first
                if (key.Length > BlockSize) {
                    // A key longer than 64 bytes is replaced by its digest. For example, a
                    // 100-byte key under MD5 becomes 16 bytes.
                    KeyValue = innerHash.ComputeHash(key);
                }
                else {
                    // Copied so that later changes to the caller's array cannot alter the pads.
                    KeyValue = (byte[]) key.Clone();
                }
            }
            // Zeroing first right-pads the key to 64 bytes and clears any longer previous key.
            for (i = 0; i < BlockSize; i++) {
                innerPad[i] = outerPad[i] = 0x00;
            }

            Buffer.BlockCopy(KeyValue, 0, innerPad, 0, KeyValue.Length);
            Buffer.BlockCopy(KeyValue, 0, outerPad, 0, KeyValue.Length);

            // A zero padding byte becomes 0x36 in innerPad and 0x5c in outerPad.
            for (i = 0; i < BlockSize; i++) {
                innerPad[i] ^= InnerPadByte;
                outerPad[i] ^= OuterPadByte;
            }
            
        }
        
        /// <summary>
        /// See MSDN documentation for base class.
        /// </summary>
        protected override void Dispose(bool disposing) {
            base.Dispose(disposing);
        }
        
        /// <summary>
        /// See MSDN documentation for base class.
        /// </summary>
        public override void Initialize() {
            // Only the state is reset. The next HashCore restarts innerHash and feeds the inner
            // pad again.
            hashing = false;
            blockIndex = 0;
        }
        
        /// <summary>
        /// Routes data written to the object into the hash algorithm
        /// for computing the HMAC.
        /// </summary>
        protected override void HashCore(byte[] array, int ibStart, int cbSize) {
            if (!hashing) {
                innerHash.Initialize();
                // Inner pass: H(innerPad || message). The pad is exactly one 64-byte block.
                innerHash.TransformBlock(innerPad, 0, BlockSize, innerPad, 0);
                block = new byte[iph80cv.b(innerHash) * 125];
                hashing = true;
            }
            
            // Copy each part of array/ibStart/size to the block buffer
            for (int i=0; i<cbSize;) {
                // Copy the minimum of (hSize - index) or (length)
                int j = Math.Min(block.Length - blockIndex, cbSize - i);
                Buffer.BlockCopy(array, ibStart+i, block, blockIndex, j);
                blockIndex += j;
                i += j;
                // Go to next block if the block is full
                if (blockIndex == block.Length) {
                    // Full buffers are flushed as they fill. Any partial remainder waits for
                    // HashFinal.
                    innerHash.TransformBlock(block, 0, block.Length, block, 0);
                    blockIndex = 0;
                }
            }
        }
        
        /// <summary>
        /// Finalizes all data written to the object and returns the hash.
        /// </summary>
        protected override byte[] HashFinal() {
            // Commit the final block (probably not full)
            innerHash.TransformFinalBlock(block, 0, blockIndex);
            blockIndex = 0;   // Reset the hashing array... but not really since this is the end
            byte[] innerResult = iph80cv.a(innerHash);
            
            // Outer pass: H(outerPad || inner digest).
            outerHash.Initialize();
            outerHash.TransformBlock(outerPad, 0, BlockSize, outerPad, 0);
            outerHash.TransformFinalBlock(innerResult, 0, innerResult.Length);
            // Copies HashSizeValue / 8 bytes, which is 16 for MD5.
            Buffer.BlockCopy(iph80cv.a(outerHash), 0, HashValue, 0, HashSizeValue / 8);
            return HashValue;
        }
    }
}
