/*
 * Wraps a Windows CryptoAPI certificate context and exposes its dates, names, extensions, key
 * usage and key material, computing most values lazily and caching them in fields. Constructors
 * obtain the context from an iph80di object, which is either a provider or a store. a(iph80bg*) is
 * the one place that swaps the held context: it duplicates the new one, frees the old one and then
 * calls p() to clear every cache. Because of that reset, any cached key data must be assigned
 * after a(iph80bg*) has run. u() exports the private key blob through CryptoAPI and rebuilds an
 * RSA key object from it.
 */
using System;
using System.Drawing.Design;
using System.Security.Permissions;
using nsoftware.IPWorksSSH;
using nsoftware.Sys.Internal.Private;
namespace nsoftware.core {
    internal partial class iph80h : iph80i, ICloneable, iph80du {
        /// <summary>
        /// Gives the four property names this type exposes through iph80du, in a fixed order.
        /// </summary>
        string[] iph80du.a() {
            string[] names = new string[4];
            names[0] = "StoreType";
            names[1] = "Store";
            names[2] = "StorePassword";
            names[3] = "Subject";
            return names;
        }

        bool iph80du.b() {
            return true;
        }

        protected internal unsafe iph80bg* kt = null; // cert context
        private iph80di ku = null; // cert store that impl object was loaded from, or null

        /// <summary>
        /// A value of -1 means not yet computed; w() replaces it with 0, 1, 2 or 255.
        /// </summary>
        protected internal int kv = -1; // cache of key type of this certificate - frequent accesses
        protected internal string kw = iph80cp.d; // the container used when the cert was acquired - not always set
        protected internal byte[] kx = iph80cp.b; // cache of private key blob
        protected internal byte[] ky = iph80cp.b; // cache of public key blob
        protected internal iph80ao kz = null; // wrapper for private key object
        protected internal iph80x la = null; // wrapper for public key object
        protected internal byte[] lb = iph80cp.b; // cached cert blob
        protected internal string lc = iph80cp.d;
        protected internal string ld = iph80cp.d;
        private j2cs.iph80c o = null; // cache of this certificate's extensions
        private int le = 0;
        private string lf = iph80cp.d; // cert sha1 hash fingerprint
        private int lg = 0; // cert intended key usage flags
        private int lh = 0;
        private int li = 0;
        private int lj = 1;
        private int lk = 365; // default validity period
        private int ll = 1024; // 1024 default key size
        private string lm = iph80cp.d;
        private string y = iph80cp.d;
        private string ln = iph80cp.d;
        private string aa = iph80cp.d; // friendly name for cert
        private byte[] lo = iph80cp.b;
        private byte[] ac = iph80cp.b;
        public static string kr = "RSA_RSA";
        public static string ks = "X957_DSA";

        public unsafe iph80h() : base(new Object()) {}

        public unsafe iph80h(iph80di A_0, iph80bg* A_1, Object A_2) : base(A_2) {
            ku = A_0;
            // The caller keeps ownership of A_1, because a() takes its own duplicate of it.
            a(A_1); // a() duplicates the context
        }

        public unsafe iph80h(int A_0, byte[] A_1, string A_2, string A_3, byte[] A_4)
            : this() {
            kw = A_2;
            ku = new iph80di(A_0, A_1, A_2, t); // do this first to ensure error checking is done
            // When A_0 is at least 6, A_3 and A_4 are never read here and are only passed on to
            // iph80di. For example, the byte[] and string constructors pass 9 or 8, so their "*"
            // subject is not used by this constructor.
            if (A_0 >= 6) { // if it's a provider, we're done
                a(ku.h());
                // These caches are filled after a() has run, because a() calls p(), which would
                // otherwise wipe them.
                kv = ku.f();
                kz = ku.a();
                la = ku.c();
            }
            else { // if it's a store instead, we have to look up the cert within the store we loaded
                iph80bg* vi = ku.a(A_3, A_4);
                a(vi); // now we have the cert "in memory" 
                // a() has already taken its own duplicate, so the reference returned by the store
                // lookup is released here to keep the count balanced.
                if (vi != null)
                    iph80aq.CertFreeCertificateContext(vi);
            }
        }

        public iph80h(int A_0, byte[] A_1, string A_2, string A_3) : this(A_0, A_1, A_2, A_3, iph80cp.b) {}
        public iph80h(int A_0, string A_1, string A_2, string A_3)
            : this(A_0, iph80aw.e(A_1), A_2, A_3, iph80cp.b) {}
        public iph80h(int A_0, string A_1, string A_2, byte[] A_3)
            : this(A_0, iph80aw.e(A_1), A_2, iph80cp.d, A_3) {}
        public iph80h(int A_0, byte[] A_1, string A_2, byte[] A_3)
            : this(A_0, A_1, A_2, iph80cp.d, A_3) {}
        public iph80h(byte[] A_0) : this(9, A_0, iph80cp.d, "*", iph80cp.b) {}
        public iph80h(string A_0) : this(8, iph80aw.e(A_0), iph80cp.d, "*", iph80cp.b) {}

        public override unsafe void cj(bool A_0) {
            // Passing a null pointer frees the held context and clears the caches before base
            // disposal runs.
            a((iph80bg*)0);
            base.cj(A_0);
        }

        /// <summary>
        /// Resets every cached value to its default. kt, ku and kw are not touched, so the context
        /// and its source survive.
        /// </summary>
        public void p() {
            ld = iph80cp.d;
            lc = iph80cp.d;
            lb = iph80cp.b;
            kz = null;
            la = null;
            kv = -1;
            kx = iph80cp.b;
            ky = iph80cp.b;
            o = null;
            lh = 0;
            li = 0;
            lj = 1;
            lk = 365;
            ll = 1024;
            lm = iph80cp.d;
            y = iph80cp.d;
            ln = iph80cp.d;
            lg = 0;
            ll = 1024;
            lf = iph80cp.d;
            aa = iph80cp.d;
            lo = iph80cp.b;
            ac = iph80cp.b;
        }

        public unsafe void i() {
            if (kt != null) {
                // A certificate that came from an iph80di lets that object delete it. Otherwise
                // the context is deleted directly from its store.
                if (ku != null)
                    ku.a(kt);
                else {
                    iph80bg* vi = kt;
                    // kt is cleared before the call because CertDeleteCertificateFromStore frees
                    // the context even when it fails.
                    kt = null;
                    if (iph80aq.CertDeleteCertificateFromStore(vi) == false) {
                        throw new iph80bq(287, "Can't delete certificate.");
                    }
                }
            }
            kt = null;
        }

        public byte[] ap() {
            return ku.g(); // type-check done in constructor
        }

        public string aj() {
            return ku.d(); // type-check done in constructor
        }

        public int q() {
            return ku.i(); // type-check done in constructor
        }

        // not supported
        public void a(int A_0) {}
        public void b(byte[] A_0) {}
        public void c(byte[] A_0, int A_1, int A_2) {}
        public void d(string A_0) {}
        public void a(byte[] A_0) {}
        public void b(byte[] A_0, int A_1, int A_2) {}
        public void e(string A_0) {}

        public unsafe void a(iph80bg* A_0) {
            // The old context is freed first, so each instance never holds more than one
            // reference.
            if (kt != null) {
                iph80aq.CertFreeCertificateContext(kt);
            }

            if (A_0 != null) {
                A_0 = iph80aq.CertDuplicateCertificateContext(A_0);
            }

            kt = A_0;
            p();
        }

        // high-level properties
        public byte[] v() {
            // The encoded form is built only once. If af() returns no bytes, nothing is cached and
            // the next call tries again.
            if ((lb == null) || (lb.Length == 0)) {
                byte[] vi = af();
                if (vi.Length > 0) {
                    // Wraps the raw certificate bytes with the CERTIFICATE label.
                    lb = iph80aw.c(vi, "CERTIFICATE");
                }
            }
            return lb;
        }

        public string d() {
            string vi = iph80cp.d;
            byte[] vj = b("2.5.29.17");// extension 2.5.29.17 is Subject Alternative Name
            if (vj != null && vj.Length > 0) {
               
                // Moves into the Subject Alternative Name value, skipping one extra element when
                // its tag is 4, and then reads the OID of the first name.
                iph80ds vk = new iph80ds(vj);
                vk.p();
                if (vk.o() == 4) vk.p();
                vk.p();
                string vl = vk.m();
                byte[] vm = null;
                if (vl.Equals("1.3.6.1.4.1.311.20.2.3")) {//we are checking for other names
                    vk.p();
                    vm = vk.c();
                }
                if (vm != null) {//we have found a user name
                    int vn = 0;
                    // Stops at the first zero byte. For example, the bytes 'a','b',0,'c' give vn =
                    // 2, so only "ab" is kept.
                    for (vn = 0; vn < vm.Length && vm[vn] != 0; vn++);
                    if (vi.Length > 0) 
                        vi = vi + ",";
                    vi = vi + iph80aw.c(vm, 0, vn);
                }
            }
            return vi;
        }

        public byte[] b(string A_0) {
            byte[] vi = iph80cp.b;

            // Extensions are loaded by ao() only on first use. Later calls search the cached list.
            if (this.o == null)
                ao();

            if (this.o != null)
                for (int vj = 0; vj < this.o.a(); vj++) {
                    iph80q vk = (iph80q)this.o.b(vj);
                    if (A_0.Equals(vk.b())) {
                        vi = vk.a();
                        break;
                    }
                }
            return vi;
        }

        public void c(string A_0) {}

        public unsafe string a() {
            if (kt == null || (*kt).d == null)
                return iph80cp.d;

            // The format pads arguments 0, 3, 4 and 5 to two digits and argument 2 to four digits;
            // argument 1 is used as given.
            return iph80g.a((*(*kt).d).e,
                "{0:D2}-{1}-{2:D4} {3:D2}:{4:D2}:{5:D2}");
        }

        public unsafe string f() {
            if (kt == null || (*kt).d == null)
                return iph80cp.d;

            return iph80g.a((*(*kt).d).f,
                "{0:D2}-{1}-{2:D4} {3:D2}:{4:D2}:{5:D2}");
        }

        /// <summary>
        /// for accessing a Cert's friendly name
        /// </summary>
        /// <returns>a string containing the cert's friendly name</returns>
        public unsafe string j() {
            aa = "";
            if (kt == null)
                return aa;
            // The buffer holds 1000 bytes. vi is updated by the call, and a name too long for the
            // buffer makes the call fail, so "" is returned.
            int vi = 1000;
            byte[] mv = new byte[vi];

            fixed (byte* vj = mv) {
                if (!iph80aq.CertGetCertificateContextProperty(kt, 11,
                    new IntPtr(vj), ref vi)) {
                    return "";
                }
                iph80r* theName = (iph80r*)vj;
                // The property bytes are read as a null-terminated UTF-16 string.
                aa = new string((char*)vj);
            }
            return aa;
        }

        /// <summary>
        ///  Added for easier Private Key check
        /// </summary>
        /// <returns>true if this Cert certificate has a Private Key</returns>
        public unsafe bool x() {
            // With no context, a key counts as present only if a provider constructor supplied a
            // private key wrapper.
            if (kt == null)
                return kz != null; 
            int vi = 0;
            // Asks only for the size of property 6. A non-zero size means the property exists.
            iph80aq.CertGetCertificateContextProperty(kt, 6, IntPtr.Zero, ref vi);
            return vi > 0;
        }

        public int w() {
            if (kv != -1)
                return kv;

            // The key algorithm string is mapped to a code: 1 matches kr, 2 matches ks, 0 means
            // null and 255 means anything else.
            string vi = @as(); // determine type of key
            if (vi == null)
                kv = 0;
            else if (vi.Equals(kr))
                kv = 1;
            else if (vi.Equals(ks))
                kv = 2;
            else
                kv = 255;

            return kv;
        }

        public string an() {
            byte[] vi = z();

            int vj = w();
            // Only RSA and DSA keys get a label. Other key types are encoded without one.
            if (vj == 1) // RSA
                vi = iph80aw.c(vi, "RSA PRIVATE KEY");
            else if (vj == 2) // DSA
                vi = iph80aw.c(vi, "DSA PRIVATE KEY");

            return iph80aw.b(vi);
        }

        public byte[] z() {
            // A non-empty cached blob is returned without going back to u().
            if (kx != null && kx.Length > 0)
                return kx;
            kx = iph80cp.b;

            iph80ao vi = u();
            if (vi != null) kx = vi.bq();

            return kx;
        }

        public string c() {
            byte[] vi = s();

            int vj = w();
            if (vj == 1) // RSA
                vi = iph80aw.c(vi, "RSA PUBLIC KEY");
            else if (vj == 2) // DSA
                vi = iph80aw.c(vi, "DSA PUBLIC KEY");

            return iph80aw.b(vi);
        }

        public byte[] s() {
            // A non-empty cached blob is returned without asking the public key wrapper again.
            if (ky != null && ky.Length > 0)
                return ky;
            ky = iph80cp.b;

            iph80x vi = b();
            if (vi != null)
                ky = la.bq();

            return ky;
        }

        // helpers
        public unsafe iph80ao u() {
            // The export runs only once per context. After p() clears kz, the next call exports
            // again.
            if ((kz == null) && (kt != null)) {
                if (x() == true) {
                    IntPtr thePrivateKeyProvider = IntPtr.Zero;
                    bool callerFreeProvider = false;
                    IntPtr privateKeyHandle = IntPtr.Zero;
                    int keySpec = 0;
                    int keyBlobSize = 0;
                    lj = 1;
                    int keyType = w();

                    try {
                        if (iph80aq.CryptAcquireCertificatePrivateKey(kt, 1, null,
                            ref privateKeyHandle, ref keySpec, ref callerFreeProvider) == false)
                            throw new iph80dl(iph80g.b(), iph80g.a());

                        if (iph80aq.sl(privateKeyHandle, keySpec, ref thePrivateKeyProvider) == false)
                            throw new iph80dl(iph80g.b(), iph80g.a());
                        // sm is called twice. The first call, with a null buffer, only reports the
                        // size, and it fails only when no size comes back.
                        if (iph80aq.sm(thePrivateKeyProvider, IntPtr.Zero, 7, 0, null, ref keyBlobSize) == false)
                            if (keyBlobSize == 0) //can't export key blob from CSP
                                throw new iph80dl(iph80g.b(), iph80g.a());

                        byte[] theKeyBlob = new byte[keyBlobSize];
                        if (iph80aq.sm(thePrivateKeyProvider, IntPtr.Zero, 7, 0, theKeyBlob, ref keyBlobSize) == false)
                            throw new iph80dl(iph80g.b(), iph80g.a());

                        iph80d9 theKeyBlobBits = null;
                        iph80cg theFactory = null;

                        if (keyType == 1) { // RSA
                            /*
                            RSABlob = RSAPubKey PubExp, Modulus, Prime1, Prime2, Exponent1,
                            Exponent2, Coefficient, PrivExp

                            RSAPubKey = Magic Bitlen PubExp

                            RSAPrivKey = Magic Bitlen PubExp Modulus Prime1 Prime2 Exponent1
                            Exponent2 Coefficient PrivExp
                            */
                            // first check the magic string
                            if (iph80aw.c(theKeyBlob, 8, 4) != "RSA2") {
                                string vi = "The certificate could not be decoded: corrupt RSA key blob.";
                                throw new iph80bq(280, vi);
                            }

                            // The bit length is stored at offset 12. Dividing it by 16 gives half
                            // the modulus length in bytes. For a 2048-bit key, bytelen is 128, the
                            // modulus takes bytes 20 to 275, P starts at 276, Q at 404, DP at 532,
                            // DQ at 660, InverseQ at 788, and the 256-byte private exponent starts
                            // at 916.
                            int bytelen = BitConverter.ToInt32(theKeyBlob, 12) / 16;
                            iph80dy PublicExponent, Modulus, P, Q, DP, DQ, InverseQ, privateExponent;
                            PublicExponent = new iph80dy(1, a(theKeyBlob, 16, 4));
                            Modulus = new iph80dy(1, a(theKeyBlob, 20, bytelen * 2));
                            P = new iph80dy(1, a(theKeyBlob, 20 + bytelen * 2, bytelen));
                            Q = new iph80dy(1, a(theKeyBlob, 20 + bytelen * 3, bytelen));
                            DP = new iph80dy(1, a(theKeyBlob, 20 + bytelen * 4, bytelen));
                            DQ = new iph80dy(1, a(theKeyBlob, 20 + bytelen * 5, bytelen));
                            InverseQ = new iph80dy(1, a(theKeyBlob, 20 + bytelen * 6, bytelen));
                            privateExponent = new iph80dy(1, a(theKeyBlob, 20 + bytelen * 7, bytelen * 2));
                            theKeyBlobBits = new iph80b(Modulus, PublicExponent, privateExponent, P, Q, DP, DQ, InverseQ);
                            theFactory = iph80cg.a("RSA");

                        }
                        else if (keyType == 2) {//DSA - unsupported at this point
                        }
                        // For DSA or any other key type no factory is chosen, so kz stays null and
                        // null is returned.
                        if (theFactory != null)
                            kz = theFactory.a7(theKeyBlobBits);
                    }
                    finally {
                        // The provider handle is released whether the export succeeds or throws.
                        if (thePrivateKeyProvider != IntPtr.Zero) {
                            iph80aq.sh(thePrivateKeyProvider);
                        }
                    }
                }
            }
            return kz;
        }

        public unsafe string @as() {
            if (kt == null || (*kt).d == null)
                return iph80cp.d;

            return iph80b8.a(new string((sbyte*)(*(*kt).d).h.a.a));
        }

        public unsafe string g() {
            // With no context, the value is read from lf instead.
            if (kt == null || (*kt).d == null)
                return lf;

            return iph80b8.a(new string((sbyte*)(*(*kt).d).c.a));
        }

        public string ar() {
            return (this.a("MD5"));
        }

        public string n() {
            return (this.a("SHA1"));
        }

        /// <summary>
        /// Returns a string containing a comma delimited list of key usage purposes for this certificate.
        /// </summary>
        public string ad() {
            int theEKU = ag();
            string theEKUString = iph80cp.d;
            if (theEKU != 0) {
                // A name is added only when all bits of its mask are set. The mask bits are then
                // cleared either way, so only bits outside every mask are left for the Other
                // Purposes part.
                for (int i = 0; i < iph80i.ka.Length; i++) {
                    if ((theEKU & iph80i.ka[i]) == iph80i.ka[i]) {
                        if (theEKUString.Length > 0)
                            theEKUString += ", ";
                        theEKUString += iph80i.b[i];
                    }
                    theEKU &= ~iph80i.ka[i];
                }
            }
            if (theEKU != 0) {
                if (theEKUString.Length > 0)
                    theEKUString += ", ";
                // For example, if the bits of ka[0] are set together with one bit outside all
                // masks, the result is the first name followed by ", Other Purposes: " and the
                // leftover value in hex form.
                theEKUString = theEKUString + "Other Purposes: " + iph80aw.b((long)theEKU, 4);
            }
            return theEKUString;

        }

        public unsafe int ag() {
            if (kt == null || (*kt).d == null)
                return lg;
            // Only one byte of usage bits is requested, so lg is zeroed first to keep its higher
            // bytes clear.
            lg = 0;
            iph80aq.CertGetIntendedKeyUsage((*kt).a, (*kt).d, ref lg, 1);

            return lg;
        }

        public unsafe string m() {
            if (kt == null || (*kt).d == null)
                return "";
            string theVersion;
            // The stored version is zero-based: 0 becomes "V1", 1 becomes "V2", 2 becomes "V3",
            // and any other value is shown as its number.
            switch ((*(*kt).d).a) {
                case 0: theVersion = "V1"; break;
                case 1: theVersion = "V2"; break;
                case 2: theVersion = "V3"; break;
                default: theVersion = (*(*kt).d).a.ToString(); break;
            }
            return theVersion;
        }

        public unsafe object Clone() {
            // The copy shares the caches and holds its own reference to the same context.
            iph80h vi = (iph80h)MemberwiseClone();
            if (kt != null)
                vi.kt = iph80aq.CertDuplicateCertificateContext(kt);
            return vi;
        }

        /// <summary>
        /// Copies a slice and reverses it, turning the little-endian order of the CryptoAPI key
        /// blob into the order that iph80dy is given here.
        /// </summary>
        private static byte[] a(byte[] A_0, int A_1, int A_2) {
            byte[] vi = iph80aw.g(A_0, A_1, A_2);
            Array.Reverse(vi);
            return vi;
        }
        private static string[] kq = { "", "Jan", "Feb", "Mar", "Apr", "May", "Jun", "Jul", "Aug", "Sep",
                                          "Oct", "Nov", "Dec" };
    }
}
