using System.Text.RegularExpressions;

namespace nsoftware.core
{
	internal class CertificateStoreBase : iph80cp
	{
		protected internal static int[] KeyUsageBits = new int[] { 128, 64, 32, 16, 8, 4, 2, 1 };
		protected internal static string[] KeyUsageNames = new string[] { "Digital Signatures", "Key Authentication", "Key Encryption", "Data Encryption", "Key Agreement", "Certificate Signing", "Key Signing", "Encryption Only" };
		protected internal static string PemBlockPattern = "(-{4,5})\\s?BEGIN ((((.*) (PRIVATE|PUBLIC)) KEY)|CERTIFICATE)\\s?\\1\\r?\\n?(.*)\\1\\s?END \\2\\s?\\1\\r?\\n?";
		protected internal static string SshPublicKeyPattern = "ssh-(rsa|dss|dsa) ([a-zA-Z0-9\\\\/=+]*)( (.*))?";
		
		protected internal static byte[] ReadFile(string path)
		{
			nsoftware.core.j2cs.iph80m stream = null;
			
			try
			{
				stream = new nsoftware.core.j2cs.iph80m(path);
			}
			catch(System.IO.IOException)
			{
				string message = "Could not open file (" + path + ")." ;
				throw new iph80bq(303, message);
			}
			
			nsoftware.core.j2cs.iph80n file = new nsoftware.core.j2cs.iph80n(path);
			// The buffer is sized from the file length up front, so a file longer than 2 GB will
			// not fit.
			byte[] data = new byte[(int)file.c()];
			int read = 0;
			int total = 0;
			
			try
			{
				// Reads until the buffer is full or the stream returns no more data. A short file
				// is caught below.
				while((read = stream.v(data, total, data.Length - total)) > 0 && total < data.Length)
				{
					total = total + read;
				}
			}
			catch(System.IO.IOException)
			{
				throw new iph80bq(305, "Could not read file contents (" + path + ").");
			}
			finally
			{
				try
				{
					stream.bk();
				}
				catch(System.IO.IOException)
				{
				}
			}
			
			if(!(total >= data.Length))
			{
				string message = "Could not read file contents: reached unexpected EOF (" + path + ")." ;
				throw new iph80bq(305, message);
			}
			
			return data;
		}
		
		protected internal static unsafe iph80bg* CreateCertificateContext(byte[] encoded)
		{
			if(encoded == null || encoded.Length == 0)
			{
				string message = "The certificate could not be decoded: certificate data is empty.";
				throw new iph80bq(280, message);
			}
			
			nint context = iph80aq.CertCreateCertificateContext(65537, encoded, encoded.Length);
			
			if(context == System.IntPtr.Zero)
			{
				string message = "The certificate could not be decoded: " + nsoftware.Sys.Internal.Private.iph80f.a();
				throw new iph80bq(280, message);
			}
			
			return (iph80bg*)(void*)(System.IntPtr)context;
		}

		protected internal CertificateStoreBase(object owner) : base(owner) {}
	} // class

	internal class CertificateStore : CertificateStoreBase
	{
		private unsafe iph80bg* certificateContext = null;
		private KeyData keyData = null;
		protected nint storeHandle = System.IntPtr.Zero;
		private bool ownsImportedKeys = false;
		protected internal string providerName = iph80cp.d;
		protected internal string storeLabel = iph80cp.d;
		private int storeType = 0;
		private byte[] storeData = iph80cp.b;
		private string storePassword = iph80cp.d;
		
		public unsafe CertificateStore(int storeType, byte[] storeData, string password, object owner) : base(owner)
		{
			Open(storeType, storeData, password, false);
		}
		
		public override void cj(bool disposing)
		{
			Close();
			base.cj(disposing);
		}
		
		public int GetStoreType()
		{
			return storeType;
		}
		
		public byte[] GetStoreData()
		{
			return storeData;
		}
		
		public string GetStorePassword()
		{
			return storePassword != null ? storePassword : iph80cp.d;
		}
		
		public unsafe iph80bg* GetCertificateContext()
		{
			return certificateContext;
		}
		
		public iph80ao GetPrivateKey()
		{
			if(keyData == null)
			{
				return null;
			}
			else
			{
				return keyData.GetPrivateKey();
			}
		}
		
		public int GetKeyType()
		{
			if(keyData == null)
			{
				return 0;
			}
			else
			{
				return keyData.GetKeyType();
			}
		}
		
		public iph80x GetPublicKey()
		{
			if(keyData == null)
			{
				return null;
			}
			else
			{
				return keyData.GetPublicKey();
			}
		}
		
		private unsafe void LoadKeyStore(int type, byte[] data, string password)
		{
			string text = iph80aw.b(data);
			
			// The path test must run on the raw text before any regex, because the regex works on
			// the file contents that replace it.
			if(type == 6 || type == 8 || (type == 10 && (new nsoftware.core.j2cs.iph80n(text)).b()))
			{
				data = CertificateStoreBase.ReadFile(text);
				text = iph80aw.b(data);
			}
			
			// Group 1 captures the dash run (4 or 5) and \1 reuses it, so BEGIN and END lines must
			// use the same number of dashes. Group 2 is the whole label, group 4 the key kind such
			// as "RSA", group 6 PRIVATE or PUBLIC, and group 7 the body. Singleline lets the body
			// span lines.
			MatchCollection blocks = Regex.Matches(text, CertificateStoreBase.PemBlockPattern, RegexOptions.IgnoreCase | RegexOptions.Singleline);
			
			if(blocks.Count > 0)
			{
				System.Collections.IEnumerator blockEnumerator = (blocks).GetEnumerator();
				try
				{
					while(blockEnumerator.MoveNext())
					{
						Match block = (Match)blockEnumerator.Current;
						string blockType = block.Groups[2].Value;
						string keyType = block.Groups[4].Value;
						string visibility = block.Groups[6].Value;
						string body = block.Groups[7].Value;
						if(iph80aw.b(blockType, "CERTIFICATE"))
						{
							certificateContext = CertificateStoreBase.CreateCertificateContext(DecodeIfBase64(iph80aw.e(body)));
						}
						else
						{
							keyData = ParseKey(body, password, iph80aw.b(visibility, "PRIVATE"), keyType, providerName);
						}
						
					}
				}finally
				{
					System.IDisposable disposable = blockEnumerator as System.IDisposable;
					if (disposable != null) disposable.Dispose();
				}
			}
			else if(type == 8 || type == 9)
			{
				certificateContext = CertificateStoreBase.CreateCertificateContext(DecodeIfBase64(data));
			}
			else if(type == 10)
			{
				byte[] keyBlob = data;
				// Accepts an OpenSSH "ssh-rsa AAAA... comment" line and keeps only the base64
				// field. When nothing matches, the input is read as an already-binary SSH key
				// blob.
				MatchCollection sshKeys = Regex.Matches(text, CertificateStoreBase.SshPublicKeyPattern, RegexOptions.IgnoreCase | RegexOptions.Singleline);
				if(sshKeys.Count > 0)
				{
					Match sshKey = sshKeys[0];
					string encoded = sshKey.Groups[2].Value;
					keyBlob = iph80aw.g(iph80aw.e(encoded));
				}
				
				iph80f reader = new iph80f(keyBlob);
				// The blob begins with its own algorithm string, which decides the parser. The
				// reader is then handed on, positioned just after that string.
				string algorithm = reader.d();
				
				if(iph80aw.b(algorithm, "ssh-rsa"))
				{
					keyData = new SshRsaPublicKeyData(reader, providerName);
				}
				else if(iph80aw.b(algorithm, "ssh-dss"))
				{
					keyData = new SshDsaPublicKeyData(reader, providerName);
				}
				else
				{
					string message = "Cannot open certificate store: unrecognized SSH public key algorithm.";
					throw new iph80bq(271, message);
				}
			}
			else
			{
				string message = "Cannot open certificate store: could not read store data.";
				throw new iph80bq(271, message);
			}
		}
		
		private static byte[] DecodeIfBase64(byte[] data)
		{
			if(!iph80aw.c(data))
			{
				data = iph80aw.b(1, data);
			}
			
			return data;
		}
		
		/// <summary>
		/// Reads the optional RFC 1421-style headers ("Name: value", continued with a trailing
		/// backslash) ahead of the key body. The first line without a colon starts the body, and
		/// every remaining line is joined onto it with no separators. Only DEK-Info is used: its
		/// first field names the cipher and its second field is the hex IV.
		/// </summary>
		private static KeyData ParseKey(string keyText, string password, bool isPrivate, string keyType, string provider)
		{
			byte[] iv = null;
			string algorithm = null;
			KeyData key = null;
			System.IO.StringReader reader = new System.IO.StringReader(keyText);
			
			try
			{
				string line = null;
				bool continued = false;
				string headerName = "";
				string headerValue = "";
				
				while((line = reader.ReadLine()) != null)
				{
					int colon = 0;
					
					// A trailing backslash means the header value goes on in the next line. The
					// backslash is removed, and the next line is appended without reading it as a
					// new header.
					bool continues = line.EndsWith("\\" );
					
					if(continues)
					{
						line = iph80aw.a(line, 0, line.Length - 1);
					}
					
					if(continued)
					{
						headerValue = headerValue + line;
					}
					else
					{
						if((colon = line.IndexOf(':')) > -1)
						{
							headerName = iph80aw.a(line, 0, colon);
							headerValue = iph80aw.a(line, colon + 1);
						}
						else
						{
							keyText = line;
							while((line = reader.ReadLine()) != null)
							{
								keyText = keyText + line;
							}
							
							break;
						}
					}
					
					continued = continues;
					
					// A header is acted on only once it is complete, that is, when this line does
					// not continue.
					if(!continued)
					{
						headerValue = headerValue.Trim();
						
						if(iph80aw.b(headerName, "DEK-Info"))
						{
							// DEK-Info must hold a comma; with no second field, parts[1] is out of
							// range.
							string[] parts = iph80aw.a(headerValue, ",", true);
							algorithm = parts[0];
							iv = iph80aw.b(8, iph80aw.e(parts[1]));
						}
					}
				}
			}
			catch(System.IO.IOException)
			{
				string message = "Could not parse \"" + keyType + "\" key data.";
				throw new iph80bq(271, message);
			}
			
			byte[] keyBytes = DecodeIfBase64(iph80aw.e(keyText));
			
			// This format carries its own binary header: a magic number, then a skipped field, the
			// key format name, the cipher name and the encrypted payload. Its cipher name replaces
			// any DEK-Info value.
			if(iph80aw.b(keyType, "SSH2 ENCRYPTED PRIVATE"))
			{
				iph80f keyReader = new iph80f(keyBytes);
				
				if(keyReader.h() != 1064303083)
				{
					string message = "Cannot open certificate store: invalid header in \"" + keyType + "\" data.";
					throw new iph80bq(271, message);
				}
				
				keyReader.h();
				string keyFormat = keyReader.d();
				algorithm = keyReader.d();
				keyBytes = keyReader.i();
				keyBytes = DecryptKeyData(keyBytes, password, algorithm, null, true);
				keyFormat = keyFormat.ToLower();

				// The format name is lower-cased first, so these prefix tests ignore case.
				if(keyFormat.StartsWith("if-modn{sign{rsa"))
				{
					key = new SshComRsaPrivateKeyData(keyBytes, provider);
				}
				else if(keyFormat.StartsWith("dl-modp{sign{dsa"))
				{
					key = new SshComDsaPrivateKeyData(keyBytes, provider);
				}
			}
			else
			{
				if(isPrivate)
				{
					keyBytes = DecryptKeyData(keyBytes, password, algorithm, iv, false);
					
					if(iph80aw.b(keyType, "RSA PRIVATE"))
					{
						key = new RsaPrivateKeyData(keyBytes, provider);
					}
					else if(iph80aw.b(keyType, "DSA PRIVATE"))
					{
						key = new DsaPrivateKeyData(keyBytes, provider);
					}
				}
				else
				{
				   // Public key bodies are base64-decoded a second time only when they are still
				   // not binary after the first decode.
				   keyBytes = DecodeIfBase64(keyBytes);

					if(iph80aw.b(keyType, "RSA PUBLIC"))
					{
						key = new RsaPublicKeyData(keyBytes, provider);
					}
					else if(iph80aw.b(keyType, "DSA PUBLIC"))
					{
						key = new DsaPublicKeyData(keyBytes, provider);
					}
					else if(iph80aw.b(keyType, "SSH2 PUBLIC"))
					{
						iph80f keyReader = new iph80f(keyBytes);
						algorithm = keyReader.d();

						if(iph80aw.b(algorithm, "ssh-rsa"))
						{
							key = new SshRsaPublicKeyData(keyReader, provider);
						}
						else if(iph80aw.b(algorithm, "ssh-dss"))
						{
							key = new SshDsaPublicKeyData(keyReader, provider);
						}
					}
				}
			}
			
			// Also reached when the label is recognized as private or public but names an
			// algorithm with no parser here.
			if(key == null)
			{
				string message = "Cannot open certificate store: the private key format is unknown.";
				throw new iph80bq(271, message);
			}
			
			return key;
		}
		
		/// <summary>
		/// Returns data unchanged when algorithm is null or "none". Otherwise only triple DES in
		/// CBC mode is accepted, with a 24-byte key derived from the password. Padding is off, so
		/// data must be a whole number of 8-byte blocks, and any padding stays in the output.
		/// </summary>
		private static byte[] DecryptKeyData(byte[] data, string password, string algorithm, byte[] iv, bool sshFormat)
		{
			if(algorithm != null && !iph80aw.b(algorithm, "none"))
			{
				System.Security.Cryptography.SymmetricAlgorithm cipher = null;
				byte[] key = null;
				byte[] sshIv = null;
				
				if(algorithm.Equals("DES-EDE3-CBC") || algorithm.Equals("3des-cbc"))
				{
					key = new byte[24];
					
					// The SSH-format payload is decrypted with an all-zero 8-byte IV. The PEM path
					// uses the IV taken from DEK-Info.
					if(sshFormat)
					{
						sshIv = new byte[8];
					}

					cipher = new System.Security.Cryptography.TripleDESCryptoServiceProvider();
					iph80cv.a(cipher, System.Security.Cryptography.CipherMode.CBC);
				}
				else
				{
					string message = "Cannot open certificate store: unknown algorithm identifer \"" + algorithm + "\"." ;
					throw new iph80bq(271, message);
				}
				
				iph80cv.a(cipher, System.Security.Cryptography.PaddingMode.None);
				
				try
				{
					iph80af keyDerivation = new iph80af();
					keyDerivation.b(password);
					keyDerivation.a(iv);
					// Fills the 24-byte key from the password and IV. sshFormat chooses the
					// derivation scheme.
					keyDerivation.a(0, key, null, sshFormat);

					System.Security.Cryptography.ICryptoTransform decryptor = cipher.CreateDecryptor(key, sshFormat ? sshIv : iv);
					data = decryptor.TransformFinalBlock(data, 0, data.Length);
				}
				catch(System.Exception ex)
				{
					string message = "Cannot open certificate store: could not decrypt data (" + iph80bq.c(ex) + ")." ;
					throw new iph80bq(271, message);
				}
			}
			
			return data;
		}
		
		/// <summary>
		/// Closes any open store first, so a failed Open leaves the object closed and does not
		/// restore the earlier store. Types 4 and 5 are refused. With null storeData nothing is
		/// opened, yet type, data and password are still recorded.
		/// </summary>
		internal unsafe void Open(int storeType, byte[] storeData, string password, bool readOnly)
		{
			Close();
			
			if(storeType == 4 || storeType == 5)
			{
				string message = "Functionality not available: cannot open certificate store type \"" + storeType + "\" in Windows." ;
				throw new iph80bq(702, message);
			}
			
			if(storeData != null)
			{
				switch(storeType)
				{
					case 0:
					case 1:
					{
						int flags = 0;
						
						if(storeType == 0)
						{
							// Store types 0 and 1 open a named system store in two different
							// locations. The flags choose the location and add read-only access
							// when it is asked for.
							flags = flags | 65536;
						}
						else
						{
							flags = flags | 131072;
						}
						
						if(readOnly)
						{
							flags = flags | 32768;
						}
						
						flags = flags | 16384;
						storeHandle = iph80b8.a(flags, iph80aw.b(storeData));
						break;
					}

					case 2:
					case 3:
					{
						
						System.OperatingSystem os = System.Environment.OSVersion;
						
						if(os.Platform == System.PlatformID.WinCE && os.Version.Major < 5)
						{
							string message = "Functionality not available: PFX stores are not supported on Windows CE before version 5.0.";
							throw new iph80bq(702, message);
						}
						
						byte[] pfx = storeData;
						
						// Type 2 treats storeData as a PFX file path. Type 3 treats it as the PFX
						// bytes themselves. Either may be base64 text.
						if(storeType == 2)
						{
							pfx = CertificateStoreBase.ReadFile(iph80aw.b(storeData));
						}
						
						if(!iph80aw.c(pfx))
						{
							pfx = iph80aw.b(1, pfx);
						}
						
						// The blob points into pinned managed memory, so the import call has to
						// finish inside this fixed block.
						fixed(byte* pfxPointer = pfx)
						{
							iph80g blob = new iph80g();
							blob.a = pfx.Length;
							blob.b = (System.IntPtr)(void*)pfxPointer;
							storeHandle = iph80b8.a(blob, password);
							// Set so that Close deletes the certificates imported from the PFX
							// along with their key containers.
							ownsImportedKeys = true;
						}
						break;
					}

					case 6:
					case 7:
					case 8:
					case 9:
					case 10:
					{
						LoadKeyStore(storeType, storeData, password);
						break;
					}
				}
			}
			
			this.storeType = storeType;
			this.storeData = storeData;
			this.storePassword = password;
		}
		
		/// <summary>
		/// Tries three searches in turn: an exact subject-name match on the encoded name, then a
		/// case-insensitive substring match on each certificate's subject string, then the store's
		/// own subject-string search. "*" takes the first certificate. Throws when nothing matches.
		/// With no store handle it returns null instead.
		/// </summary>
		public unsafe iph80bg* FindCertificate(string subject, byte[] reserved)
		{
			if(storeHandle == System.IntPtr.Zero)
			{
				return null;
			}
			
			// The name buffer is given 2000 as its byte size. Because it holds chars, that fits
			// inside the 2001-char array.
			char[] nameBuffer = new char[2001];
			nameBuffer[0] = '\0';
			iph80bg* found = null;

			fixed(char* namePointer = nameBuffer)
			{
				iph80g name = new iph80g();
				name.a = 2000;
				name.b = (System.IntPtr)(void*)namePointer;
				iph80aq.CertStrToName(65537, subject, 2, System.IntPtr.Zero, name.b, ref name.a, System.IntPtr.Zero);
				found = iph80aq.CertFindCertificateInStore(storeHandle, 65537, 0, 131079, (System.IntPtr)(void*)(&name), null);
			}

			if(found == null)
			{
				string lowerSubject = subject.ToLower();
				iph80bg* previous = found;
				// Each call is passed the previous context, so the store walks forward one
				// certificate at a time. Breaking out keeps the current context as the match.
				while((found = iph80aq.CertFindCertificateInStore(storeHandle, 65537, 0, 0, System.IntPtr.Zero, previous)) != null)
				{
					char[] subjectBuffer = new char[2001];
					subjectBuffer[0] = '\0';

					fixed(char* subjectPointer = subjectBuffer)
					{
						// The buffer size is given as 2000 characters, which fits inside the
						// 2001-char buffer.
						string certificateSubject = iph80aq.CertNameToStr((*found).a, ref (*(*found).d).g, 536870915u, subjectPointer, 2000) != 0 ? new string(subjectPointer) : "";
						certificateSubject = certificateSubject.ToLower();
						if(certificateSubject.IndexOf(lowerSubject) > -1)
						{
							break;
						}
					}
					
					previous = found;
				}
			}
			
			if(found == null)
			{
				nint searchPointer = System.IntPtr.Zero;
				
				if(subject.Length > 0 && !subject.Equals("*"))
				{
					fixed(char* subjectChars = iph80aw.a(subject))
					{
						searchPointer = (System.IntPtr)(void*)subjectChars;
						if(found == null)
						{
							found = iph80aq.CertFindCertificateInStore(storeHandle, 65537, 0, 524295, searchPointer, null);
						}
					}
				}
				else if(subject.Equals("*"))
				{
					if(found == null)
					{
						found = iph80aq.CertFindCertificateInStore(storeHandle, 65537, 0, 0, searchPointer, null);
					}
				}
			}
			
			if(found == null)
			{
				throw new iph80bq(272, "Cannot find specified certificate.");
			}
			
			return found;
		}
		
		internal unsafe void AddCertificate(iph80bg* context, int disposition)
		{
			if(!iph80aq.CertAddCertificateContextToStore(storeHandle, context, disposition, null))
			{
				throw new iph80bq(282, "Can't add certificate to store.");
			}
		}
		
		internal unsafe void AddEncodedCertificate(byte[] encoded, int disposition, ref iph80bg* added)
		{
			fixed (byte* encodedPointer = encoded)
			{
				if(!iph80aq.CertAddEncodedCertificateToStore(storeHandle, 65537, encodedPointer, encoded.Length, disposition, ref added))
				{
					throw new iph80bq(282, "Can't add certificate to store.");
				}
			}
		}
		
		/// <summary>
		/// Without a store handle, the single certificate loaded from a PEM or DER source acts as a
		/// one-item store: null gives that certificate, and that certificate gives null.
		/// </summary>
		internal unsafe iph80bg* EnumCertificates(int encodingType, int findType, iph80bg* previous)
		{
			if(storeHandle == System.IntPtr.Zero)
			{
				return ((nint)previous == (nint)certificateContext) ? null : certificateContext;
			}
			else
			{
				return iph80aq.CertFindCertificateInStore(storeHandle, encodingType, 0, findType, System.IntPtr.Zero, previous);
			}
		}
		
		internal unsafe void DeleteCertificate(iph80bg* context)
		{
			if(!iph80aq.CertDeleteCertificateFromStore(context))
			{
				throw new iph80bq(287, "Can't delete certificate.");
			}
		}
		
		/// <summary>
		/// Frees the loaded certificate, tears down imported PFX keys, closes the store and resets
		/// all state, so it can be called again and more than once.
		/// </summary>
		protected internal unsafe void Close()
		{
			if(certificateContext != null)
			{
				iph80aq.CertFreeCertificateContext(certificateContext);
			}
			
			if(ownsImportedKeys)
			{
				iph80bg* context = null;
				
				// Always asks for the first certificate, because each one is deleted before the
				// next call.
				while((context = iph80aq.CertFindCertificateInStore(storeHandle, 65537, 0, 0, System.IntPtr.Zero, null)) != null)
				{
					iph80r providerInfo;
					int size = 512;
					nint provider = System.IntPtr.Zero;

					if(iph80aq.CertGetCertificateContextProperty(context, 2, &providerInfo, ref size))
					{
						// Reopens the certificate's key container with an extra flag added to its
						// provider flags, so that the container is removed along with the
						// certificate.
						iph80aq.se.Invoke(ref provider, new string(providerInfo.a), new string(providerInfo.b), providerInfo.c, providerInfo.d | 16u);
					}

					iph80aq.CertDeleteCertificateFromStore(context);
				}
			}
			
			if((storeHandle != System.IntPtr.Zero))
			{
				iph80aq.CertCloseStore(storeHandle, 0);
			}
			
			storeHandle = System.IntPtr.Zero;
			ownsImportedKeys = false;
			certificateContext = null;
			keyData = null;
			storeLabel = iph80cp.d;
		}
	} // class

	/// <summary>
	/// Holds the provider key objects built from parsed key values. keyType is 0 when unset, 1 for
	/// RSA and 2 for DSA.
	/// </summary>
	internal abstract class KeyData // abstract
	{
		protected internal iph80ao privateKey = null;
		
		protected internal iph80x publicKey = null;
		
		protected internal int keyType = 0;
		
		public iph80ao GetPrivateKey()
		{
			return privateKey;
		}
		
		public iph80x GetPublicKey()
		{
			return publicKey;
		}
		
		public int GetKeyType()
		{
			return keyType;
		}
		
		/// <summary>
		/// An empty or null provider falls back to the default factory for the algorithm.
		/// </summary>
		protected internal static iph80cg CreateKeyFactory(string algorithm, string provider)
		{
			if(provider != null && provider.Length > 0)
			{
				return iph80cg.a(algorithm, provider);
			}
			else
			{
				return iph80cg.a(algorithm);
			}
		}

		protected KeyData() {}
	} // class

	internal abstract class RsaKeyData : KeyData // abstract
	{
		protected internal iph80dy modulus = null;
		protected internal iph80dy publicExponent = null;
		protected internal iph80dy privateExponent = null;
		protected internal iph80dy prime1 = null;
		protected internal iph80dy prime2 = null;
		protected internal iph80dy exponent1 = null;
		protected internal iph80dy exponent2 = null;
		protected internal iph80dy coefficient = null;
		
		protected internal RsaKeyData()
		{
			keyType = 1;
		}
		
		/// <summary>
		/// Needs a modulus and at least one exponent. When the public exponent and both primes are
		/// known, any missing CRT values are derived: exponent1 = d mod (p-1) and exponent2 = d mod
		/// (q-1). The coefficient is the inverse of one prime modulo the other. With no public
		/// exponent or primes, only a modulus and private exponent key is built.
		/// </summary>
		protected internal void Validate(string provider)
		{
			if(modulus == null)
			{
				string message = "RSA key data contained no modulus.";
				throw new iph80bq(280, message);
			}
			else if(publicExponent == null && privateExponent == null)
			{
				string message = "RSA key data contained no public or private values.";
				throw new iph80bq(280, message);
			}
			
			try
			{
				iph80cg factory = KeyData.CreateKeyFactory("RSA", provider);
				
				if(publicExponent != null)
				{
					publicKey = factory.a6(new iph80a6(modulus, publicExponent));
				}
				
				if(privateExponent != null)
				{
					if(publicExponent != null && prime1 != null && prime2 != null)
					{
						if(exponent1 == null)
						{
							exponent1 = privateExponent.a(prime1.g(iph80dy.m));
						}
						
						if(exponent2 == null)
						{
							exponent2 = privateExponent.a(prime2.g(iph80dy.m));
						}
						
						if(coefficient == null)
						{
							coefficient = prime2.d(prime1);
						}
						
						privateKey = factory.a7(new iph80b(modulus, publicExponent, privateExponent, prime1, prime2, exponent1, exponent2, coefficient));
					}
					else
					{
						privateKey = factory.a7(new iph80ce(modulus, privateExponent));
					}
				}
			}
			catch(System.Exception)
			{
				string message = "Could not validate RSA key data.";
				throw new iph80bq(280, message);
			}
		}
	} // class

	internal class RsaPrivateKeyData : RsaKeyData
	{
		public RsaPrivateKeyData(byte[] keyBytes, string provider)
		{
			iph80ds reader = new iph80ds(keyBytes);
			reader.p();
			reader.l();
			byte[] value = reader.c();
			
			// A PKCS#8 wrapper shows up as an algorithm sequence. Its contents are skipped, and
			// the following octet string holds the inner RSAPrivateKey, which is then parsed in
			// its place.
			if((reader.o() & 16) == 16)
			{
				iph80ds algorithmReader = new iph80ds(value);
				algorithmReader.m();
				algorithmReader.d();
				value = reader.c();
				
				if((reader.o() & 4) == 4)
				{
					reader = new iph80ds(value);
					reader.p();
					reader.l();
					value = reader.c();
				}
			}
			
			if((reader.o() & 2) != 2)
			{
				string message = "Unknown ASN.1 format for RSA key.";
				throw new iph80bq(280, message);
			}
			
			try
			{
				modulus = new iph80dy(1, value);
				publicExponent = new iph80dy(1, reader.c());
				privateExponent = new iph80dy(1, reader.c());
				prime1 = new iph80dy(1, reader.c());
				prime2 = new iph80dy(1, reader.c());
				exponent1 = new iph80dy(1, reader.c());
				exponent2 = new iph80dy(1, reader.c());
				coefficient = new iph80dy(1, reader.c());
			}
			catch(System.Exception)
			{
				// The key was decrypted without padding checks, so a wrong password most often
				// shows up here as malformed ASN.1.
				string message = "Error decoding key: password was incorrect.";
				throw new iph80bq(280, message);
			}
			
			Validate(provider);
		}
	} // class

	internal class RsaPublicKeyData : RsaKeyData
	{
		public RsaPublicKeyData(byte[] keyBytes, string provider)
		{
			iph80ds reader = new iph80ds(keyBytes);
			reader.p();
			byte[] value = reader.c();
			
			if((reader.o() & 16) == 16)
			{
				iph80ds algorithmReader = new iph80ds(value);
				algorithmReader.m();
				algorithmReader.d();
				value = reader.c();
			}
			
			// A SubjectPublicKeyInfo wraps the key in a bit string. Its first byte counts unused
			// bits and is dropped before the inner sequence is parsed.
			if((reader.o() & 3) == 3)
			{
				reader = new iph80ds(iph80aw.g(value, 1, value.Length - 1));
				reader.p();
				value = reader.c();
			}
			
			if((reader.o() & 2) != 2)
			{
				string message = "Unknown ASN.1 format for RSA key.";
				throw new iph80bq(280, message);
			}
			
			try
			{
				modulus = new iph80dy(1, value);
				publicExponent = new iph80dy(1, reader.c());
			}
			catch(System.Exception)
			{
				string message = "Error decoding key: password was incorrect.";
				throw new iph80bq(280, message);
			}
			
			Validate(provider);
		}
	} // class

	internal class SshComRsaPrivateKeyData : RsaKeyData
	{
		public SshComRsaPrivateKeyData(byte[] keyBytes, string provider)
		{
			try
			{
				// The leading field is skipped. The values follow in this format's own order: e,
				// d, n, then the coefficient, then the primes. The CRT exponents are derived in
				// Validate.
				iph80f reader = new iph80f(keyBytes);
				reader.h();
				publicExponent = new iph80dy(1, reader.g());
				privateExponent = new iph80dy(1, reader.g());
				modulus = new iph80dy(1, reader.g());
				coefficient = new iph80dy(1, reader.g());
				prime1 = new iph80dy(1, reader.g());
				prime2 = new iph80dy(1, reader.g());
			}
			catch(System.Exception)
			{
				string message = "Error decoding key: password was incorrect.";
				throw new iph80bq(280, message);
			}
			
			Validate(provider);
		}
	} // class

	internal class SshRsaPublicKeyData : RsaKeyData
	{
		public SshRsaPublicKeyData(iph80f reader, string provider)
		{
			try
			{
				// SSH wire order for RSA is exponent then modulus.
				publicExponent = new iph80dy(1, reader.i());
				modulus = new iph80dy(1, reader.i());
			}
			catch(System.Exception)
			{
				string message = "Error decoding key: password was incorrect.";
				throw new iph80bq(280, message);
			}
			
			Validate(provider);
		}
	} // class

	internal abstract class DsaKeyData : KeyData // abstract
	{
		protected internal iph80dy privateValue = null;
		
		protected internal iph80dy primeP = null;
		protected internal iph80dy subprimeQ = null;
		protected internal iph80dy generator = null;
		protected internal iph80dy publicValue = null;
		
		protected internal DsaKeyData()
		{
			keyType = 2;
		}
		
		/// <summary>
		/// Needs p, q and g, plus at least one of y or x. A missing y is computed as g^x mod p, so
		/// every private key also yields a public key.
		/// </summary>
		protected internal void Validate(string provider)
		{
			if(!(primeP != null && subprimeQ != null && generator != null))
			{
				string message = "DSA key data is missing one or more parameters.";
				throw new iph80bq(280, message);
			}
			else if(!(publicValue != null || privateValue != null))
			{
				string message = "DSA key data contained no public or private values.";
				throw new iph80bq(280, message);
			}
			else if(publicValue == null)
			{
				publicValue = generator.b(privateValue, primeP);
			}
			
			try
			{
				iph80cg factory = KeyData.CreateKeyFactory("DSA", provider);
				
				if(publicValue != null)
				{
					publicKey = factory.a6(new iph80dw(publicValue, primeP, subprimeQ, generator));
				}
				
				if(privateValue != null)
				{
					privateKey = factory.a7(new iph80ap(privateValue, primeP, subprimeQ, generator));
				}
			}
			catch(System.Exception)
			{
				string message = "Could not validate DSA key data.";
				throw new iph80bq(280, message);
			}
		}
	} // class

	internal class DsaPrivateKeyData : DsaKeyData
	{
		internal DsaPrivateKeyData(byte[] keyBytes, string provider)
		{
			try
			{
				iph80ds reader = new iph80ds(keyBytes), parameters = reader;
				reader.p();
				reader.l();
				byte[] value = reader.c();
				
				// The PKCS#8 form keeps p, q and g in the algorithm sequence's parameters and x in
				// a following octet string. The traditional form lists them flat.
				if((reader.o() & 16) == 16)
				{
					iph80ds algorithmReader = new iph80ds(value);
					algorithmReader.m();
					parameters = new iph80ds(algorithmReader.c());
					value = parameters.c();
				}
				
				if((parameters.o() & 2) != 2)
				{
					string message = "Unknown ASN.1 format for DSA key.";
					throw new iph80bq(280, message);
				}
				
				primeP = new iph80dy(1, value);
				subprimeQ = new iph80dy(1, parameters.c());
				generator = new iph80dy(1, parameters.c());
				value = reader.c();
				
				if((reader.o() & 4) == 4)
				{
					reader = new iph80ds(value);
					value = reader.c();
				}
				
				if((reader.o() & 2) != 2)
				{
					string message = "Unknown ASN.1 format for DSA key.";
					throw new iph80bq(280, message);
				}
				
				// The flat form carries y before x. When more values are left after this one, it
				// is y, and the next value is x.
				if(reader.e())
				{
					publicValue = new iph80dy(1, value);
					value = reader.c();
					
					if((reader.o() & 2) != 2)
					{
						string message = "Unknown ASN.1 format for DSA key.";
						throw new iph80bq(280, message);
					}
				}
				
				privateValue = new iph80dy(1, value);
			}
			catch(System.Exception)
			{
				string message = "Error decoding key: password was incorrect.";
				throw new iph80bq(280, message);
			}
			
			Validate(provider);
		}
	} // class

	internal class DsaPublicKeyData : DsaKeyData
	{
		internal DsaPublicKeyData(byte[] keyBytes, string provider)
		{
			try
			{
				iph80ds reader = new iph80ds(keyBytes), parameters = reader;
				reader.p();
				byte[] value = reader.c();
				
				if((reader.o() & 16) == 16)
				{
					iph80ds algorithmReader = new iph80ds(value);
					algorithmReader.m();
					parameters = new iph80ds(algorithmReader.c());
					value = parameters.c();
				}
				
				if((parameters.o() & 2) != 2)
				{
					string message = "Unknown ASN.1 format for DSA key.";
					throw new iph80bq(280, message);
				}
				
				primeP = new iph80dy(1, value);
				subprimeQ = new iph80dy(1, parameters.c());
				generator = new iph80dy(1, parameters.c());
				value = reader.c();
				
				if((reader.o() & 3) == 3)
				{
					reader = new iph80ds(iph80aw.g(value, 1, value.Length - 1));
					reader.p();
					value = reader.c();
				}
				
				if((reader.o() & 2) != 2)
				{
					string message = "Unknown ASN.1 format for DSA key.";
					throw new iph80bq(280, message);
				}
				
				publicValue = new iph80dy(1, value);
			}
			catch(System.Exception)
			{
				string message = "Error decoding key: password was incorrect.";
				throw new iph80bq(280, message);
			}
			
			Validate(provider);
		}
	} // class

	internal class SshComDsaPrivateKeyData : DsaKeyData
	{
		public SshComDsaPrivateKeyData(byte[] keyBytes, string provider)
		{
			try
			{
				iph80f reader = new iph80f(keyBytes);
				reader.h();
				// This format's order is p, g, q, y, x, which differs from SSH wire order.
				primeP = new iph80dy(1, reader.g());
				generator = new iph80dy(1, reader.g());
				subprimeQ = new iph80dy(1, reader.g());
				publicValue = new iph80dy(1, reader.g());
				privateValue = new iph80dy(1, reader.g());
			}
			catch(System.Exception)
			{
				string message = "Error decoding key: password was incorrect.";
				throw new iph80bq(280, message);
			}
			
			Validate(provider);
		}
	} // class

	internal class SshDsaPublicKeyData : DsaKeyData
	{
		public SshDsaPublicKeyData(iph80f reader, string provider)
		{
			try
			{
				// SSH wire order for DSA is p, q, g, y.
				primeP = new iph80dy(1, reader.i());
				subprimeQ = new iph80dy(1, reader.i());
				generator = new iph80dy(1, reader.i());
				publicValue = new iph80dy(1, reader.i());
			}
			catch(System.Exception)
			{
				string message = "Error decoding key: password was incorrect.";
				throw new iph80bq(280, message);
			}
			
			Validate(provider);
		}
	} // class
}
