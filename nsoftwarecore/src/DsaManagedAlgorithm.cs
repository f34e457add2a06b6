/*
 * Produces and checks DSA signatures over a hash the caller has already computed. ImportParameters
 * loads p, q, g and y or x into big-number fields that Sign and Verify then share, so it must run
 * before either call. Sign needs g and x, and Verify uses g and y. A signature is a fixed 40-byte
 * array with r in the first 20 bytes and s in the last 20, each right-aligned. SignHash and
 * VerifyHash only check the hash name before handing off to Sign and Verify.
 */
namespace nsoftware.core {
	internal class DsaManagedAlgorithm : DsaAlgorithm {
		private System.Security.Cryptography.HashAlgorithm hashAlgorithm;
		private iph80dy p = null;
		private iph80dy q = null;
		private iph80dy g = null;
		private iph80dy y = null;
		private iph80dy x = null;

		public DsaManagedAlgorithm() {
			// Reported through the base class's LegalKeySizes as 512 to 1024 bits in 64-bit steps.
			LegalKeySizesValue = new System.Security.Cryptography.KeySizes[] { new System.Security.Cryptography.KeySizes(512, 1024, 64) };
			try {
				// If creation throws, the exception is swallowed and hashAlgorithm stays null.
				hashAlgorithm = System.Security.Cryptography.HashAlgorithm.Create("SHA1");
			}
			catch (System.Exception ) {
			}
		}

		public override byte[] Sign(byte[] rgbHash) {
			// Bytes that the two copies below do not write stay zero, and those zeros become the
			// leading zeros of short r or s values.
			byte[] buffer = new byte[40];

			if (rgbHash == null)
				throw new System.ArgumentNullException("rgbHash");
			if (g == null) {
				throw new System.Security.Cryptography.CryptographicException("DSA parameters not set.");
			}
			if (x == null) {
				throw new System.Security.Cryptography.CryptographicException("Cannot sign without a public key.");
			}
			int cbits = q.d() / 8;
			byte[] rndbuf = new byte[cbits];
			// cbits is q.d() divided by 8; kbuf takes eight random bytes beyond that, and the
			// comment below relies on those extra bytes.
			byte[] kbuf = new byte[cbits + 8];
			System.Security.Cryptography.RandomNumberGenerator.Create().GetBytes(kbuf);
			// Get a random # below q; the extra bytes keep the reduction mod q close to uniform
			int pi = 0; // q.bitLength() / 8  can be something else than 20
			byte[] qarr = q.f();
			while ((pi < cbits) && (rndbuf[pi] >= qarr[pi])) {
				if (qarr[pi] == (byte) 0)
					rndbuf[pi++] = (byte) 0;
				else {
					rndbuf[pi] = (byte) (qarr[pi] - 1);
					break;
				}
			}
			iph80dy k = new iph80dy(1, kbuf).a(q);
			iph80dy m = new iph80dy(1, rgbHash);

			// r = (g^k mod p) mod q
			iph80dy r = g.b(k, p).a(q);
			// s = (k^-1 * (m + x * r)) mod q
			iph80dy s = k.d(q);
			iph80dy t = m.f(x.b(r));
			iph80dy h = s.b(t).a(q);

			byte[] v = r.f();
			// A leading zero byte in r's encoding is skipped so a 21-byte form still fits in 20.
			// For example, a 21-byte value starting with 0 copies 20 bytes to offset 0, and a
			// 19-byte value copies to offset 1, leaving buffer[0] zero.
			int off = v[0] == (byte) 0 ? 1 : 0;
			System.Buffer.BlockCopy(v, off, buffer, 20 - (v.Length - off), v.Length - off);
			byte[] sarr = h.f();
			off = sarr[0] == (byte) 0 ? 1 : 0;
			// The same trimming and right-alignment for s, ending at byte 39.
			System.Buffer.BlockCopy(sarr, off, buffer, 40 - (sarr.Length - off), sarr.Length - off);
			return buffer;
		}

		public override void ImportParameters(DsaKeyParameters parameters) {
			iph80dy pValue = null;
			iph80dy qValue = null;
			// P and Q must be present and their parsed values must give a nonzero e(). G must be
			// present, along with at least one of Y or X; otherwise the method throws before any
			// field changes.
			if (   (parameters.P != null) && (pValue = new iph80dy(1, parameters.P)).e() != 0 &&
				   (parameters.Q != null) && (qValue = new iph80dy(1, parameters.Q)).e() != 0 &&
				   (parameters.G != null) && (parameters.Y != null || parameters.X != null)) {
				// a valid combination
			} else {
				throw new System.Security.Cryptography.CryptographicException("Specified DSA parameters are invalid.");
			}
			// Y and X are assigned only when supplied, so a value from an earlier import stays in
			// place if the new parameters omit it.
			p = pValue;
			q = qValue;
			g = new iph80dy(1, parameters.G);
			if (parameters.Y != null)
				y = new iph80dy(1, parameters.Y);
			if (parameters.X != null)
				x = new iph80dy(1, parameters.X);
		}

		public byte[] SignHash(byte[] rgbHash, string str) {
			if (rgbHash == null) {
				throw new System.ArgumentNullException("rgbHash");
			}
			// The match is exact and case-sensitive: null, "SHA1" or the dotted string pass, while
			// "sha1" throws.
			if ((str != null) && (str != "SHA1") && (str != "1.3.14.3.2.26")) {
				throw new System.Security.Cryptography.CryptographicException("DSA signatures require SHA1.");
			}
			return Sign(rgbHash);
		}

		public bool VerifyHash(byte[] rgbHash, string str, byte[] rgbSignature) {
			if (rgbHash == null) {
				throw new System.ArgumentNullException("rgbHash");
			}
			if ((str != null) && (str != "SHA1") && (str != "1.3.14.3.2.26")) {
				throw new System.Security.Cryptography.CryptographicException("DSA signatures require SHA1.");
			}
			return Verify(rgbHash, rgbSignature);
		}

		public override bool Verify(byte[] rgbHash, byte[] rgbSignature) {
			if (rgbHash == null) {
				throw new System.ArgumentNullException("rgbHash");
			}
			if (rgbSignature == null) {
				throw new System.ArgumentNullException("rgbSignature");
			}
			if (g == null) {
				throw new System.Security.Cryptography.CryptographicException("DSA parameters not set.");
			}
			// The first 40 bytes are read as r then s; a shorter array makes BlockCopy throw
			// ArgumentException, and bytes past 40 are ignored.
			byte[] rgbR = new byte[20];
			System.Buffer.BlockCopy(rgbSignature, 0, rgbR, 0, 20);
			byte[] rgbS = new byte[20];
			System.Buffer.BlockCopy(rgbSignature, 20, rgbS, 0, 20);

			iph80dy r = new iph80dy(1, rgbR);
			iph80dy s = new iph80dy(1, rgbS);
			iph80dy m = new iph80dy(1, rgbHash);

			// w = s^-1 mod q
			// u1 = (m*w) mod q
			// u2 = (r*w) mod q
			iph80dy w = s.d(q);
			iph80dy u1 = m.b(w).a(q);
			iph80dy u2 = r.b(w).a(q);

			// v = ((g^u1 * y^u2) mod p) mod q
			iph80dy v = g.b(u1, p).b(y.b(u2, p)).a(p).a(q);
			// The signature is accepted only when the recomputed v equals the r read from the
			// signature.
			return v.Equals(r);
		}

		public override string SignatureAlgorithm {
			get { return null; }
		}
		
		public override string KeyExchangeAlgorithm {
			get { return "http://www.w3.org/2000/09/xmldsig#dsa-sha1"; }
		}

		~DsaManagedAlgorithm() {
			// Simply call Dispose(false).
			Dispose(false);
		}

		protected override void Dispose(bool disposing) {
		}
	}
}
