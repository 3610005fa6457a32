/*
 * Resolves every cryptographic algorithm the program uses through a single process-wide provider
 * object held in a static field of CryptoProvider. CryptoUtil's helpers for signing, verifying,
 * hashing, random bytes and ciphers all ask that provider for a fresh instance on each call, so
 * replacing the provider changes what later calls build, while objects already created keep their
 * implementation. The default provider returns the library's own classes. The FIPS provider
 * returns mostly platform classes and accepts fewer names. A third provider forwards each request
 * by method name, through reflection, to an object whose type is loaded at run time. CheckedDes
 * builds DES transforms and rejects keys that match entries in its weak and semi-weak tables.
 */
#pragma warning disable
#pragma warning restore
#pragma warning disable
using System; using System.Collections; using System.Windows.Forms; using System.Drawing; using System.Reflection; using System.Runtime.InteropServices; using System.Security.Cryptography; using System.IO; namespace App.Certificates
{ internal sealed class CryptoUtil
  { private static RegexMatcher cipherPattern = new RegexMatcher("((?:3|triple)?des|aes|rc2)((?<=aes)128|192|256)?(?:(?<=(?:3|triple)des)-ede)?(?:-(cbc|ecb))?", 4);
    /// <summary>
    /// Casting to uint turns &gt;&gt; into a logical shift that fills with zeros instead of copying
    /// the sign bit; for example -8 shifted by 1 gives 2147483644 here rather than -4.
    /// </summary>
    public static int ShiftRightUnsigned(int value, int bits) { return (int)((uint)value >> bits); }
    /// <summary>
    /// Same logical shift for 64-bit values: the cast to ulong keeps the sign bit from being copied
    /// into the vacated high bits.
    /// </summary>
    public static long ShiftRightUnsigned(long value, int bits) { return (long)((ulong)value >> bits); }
    public static void SetMode(SymmetricAlgorithm algorithm, CipherMode mode) { algorithm.Mode = mode; }
    public static void SetPadding(SymmetricAlgorithm algorithm, PaddingMode padding) { algorithm.Padding = padding; }
    public static void SetKey(SymmetricAlgorithm algorithm, byte[] key) { algorithm.Key = key; }
    public static void SetKeySize(SymmetricAlgorithm algorithm, int keySize) { algorithm.KeySize = keySize; }
    public static int GetOutputBlockSize(ICryptoTransform transform) { return transform.OutputBlockSize; }
    public static int GetHashSize(HashAlgorithm hash) { return hash.HashSize; }
    public static byte[] GetHash(HashAlgorithm hash) { return hash.Hash; }
    public static void SetHmacKey(KeyedHashAlgorithm hmac, byte[] key) { hmac.Key = key; }
    /// <summary>
    /// Ordinal comparison with case ignored, so the result does not depend on the current culture;
    /// two nulls compare equal.
    /// </summary>
    public static bool EqualsIgnoreCase(string first, string second) { return string.Compare(first, second, StringComparison.OrdinalIgnoreCase) == 0; }
    /// <summary>
    /// The pattern captures the cipher family (des, 3des, tripledes, aes or rc2) in group 1, an
    /// optional 128/192/256 size suffix in group 2, and an optional -cbc or -ecb mode in group 3;
    /// "3des-ede-cbc" gives group 1 "3des" and group 3 "cbc". Only the value obtained with index 1
    /// is passed to the current provider, so size and mode suffixes do not choose the class. A name
    /// the pattern rejects throws immediately.
    /// </summary>
    public static SymmetricAlgorithm CreateSymmetricAlgorithm(string name) { MatchResults match = cipherPattern.Match(name); if (match.kl()) return CryptoProvider.GetDefaultProvider().CreateSymmetricAlgorithm(match.kI(1)); throw new CryptographicException("Symmetric algorithm \"" + name + "\" is not supported."); }
    /// <summary>
    /// The provider's CryptographicException for an unknown name is swallowed, and null is returned
    /// instead.
    /// </summary>
    public static RandomNumberGenerator CreateRandomNumberGenerator(string name) { RandomNumberGenerator generator = null; try { generator = CryptoProvider.GetDefaultProvider().CreateRandomNumberGenerator(name); } catch (CryptographicException) { } return generator; }
    public static HashAlgorithm CreateHashAlgorithm(string name) { return CryptoProvider.GetDefaultProvider().CreateHashAlgorithm(name); }
    public static KeyedHashAlgorithm CreateKeyedHashAlgorithm(string name) { return CryptoProvider.GetDefaultProvider().CreateKeyedHashAlgorithm(name); }
    public static AsymmetricAlgorithm CreateAsymmetricAlgorithm(string name) { return CryptoProvider.GetDefaultProvider().CreateAsymmetricAlgorithm(name); }
    /// <summary>
    /// Every call goes through FillRandomRange, which asks the current provider for a new "RNG"
    /// generator, and because the bytes come from GetNonZeroBytes, none of them is zero.
    /// </summary>
    public static byte[] GenerateRandomBytes(int count) { byte[] bytes = new byte[count]; CryptoUtil.FillRandomRange(bytes, 0, count); return bytes; }
    public static void FillRandomBytes(byte[] buffer) { CryptoUtil.FillRandomRange(buffer, 0, buffer.Length); }
    public static void FillRandomRange(byte[] buffer, int offset, int count) { CryptoUtil.FillNonZeroRandom(CryptoUtil.CreateRandomNumberGenerator("RNG"), buffer, offset, count); }
    /// <summary>
    /// The count is clamped to the space left after offset; for a 10-byte buffer with offset 6 and
    /// count 8, only 4 bytes are generated and copied into positions 6 to 9.
    /// </summary>
    public static void FillNonZeroRandom(RandomNumberGenerator generator, byte[] buffer, int offset, int count) { count = Math.Min(count, buffer.Length - offset); byte[] random = new byte[count]; generator.GetNonZeroBytes(random); Array.Copy(random, 0, buffer, offset, count); }
    /// <summary>
    /// The same hashName both selects the digest algorithm and is passed to the signer, so the
    /// digest and the name in the signature always agree.
    /// </summary>
    public static byte[] SignData(object key, byte[] data, string hashName) { HashAlgorithm hash = CreateHashAlgorithm(hashName); byte[] digest = hash.ComputeHash(data); return CryptoUtil.SignHash2(key, digest, hashName); }
    /// <summary>
    /// The key's runtime type chooses the scheme: an RSAParameters box means RSA, a DSAParameters
    /// box means DSA, and anything else throws. The default provider yields RsaProvider and
    /// DsaProvider while the FIPS provider yields the platform CryptoServiceProvider classes, so
    /// each branch follows whichever provider is current.
    /// </summary>
    public static byte[] SignHash2(object key, byte[] hash, string hashName) { if (key is RSAParameters) { RSA rsa = (RSA)CreateAsymmetricAlgorithm("RSA"); rsa.ImportParameters((RSAParameters)key); if (rsa is RSACryptoServiceProvider) return ((RSACryptoServiceProvider)rsa).SignHash(hash, hashName); else return ((RsaProvider)rsa).w(hash, hashName); } else if (key is DSAParameters) { AsymmetricAlgorithm algorithm = CreateAsymmetricAlgorithm("DSA"); if (algorithm is DSACryptoServiceProvider) { DSACryptoServiceProvider dsa = (DSACryptoServiceProvider)algorithm; dsa.ImportParameters((DSAParameters)key); return dsa.SignHash(hash, hashName); } else { DsaProvider provider = (DsaProvider)algorithm; provider.I((DSAParameters)key); return provider.J(hash, hashName); } } throw new CryptographicException("Cannot use \"" + key.ToString() + "\" algorithm for data signing."); }
    /// <summary>
    /// Any CryptographicException raised while hashing or verifying becomes false, so a bad hash
    /// name looks the same to the caller as a signature that does not match.
    /// </summary>
    public static bool VerifyData(object key, byte[] signature, byte[] data, string hashName) { try { HashAlgorithm hash = CreateHashAlgorithm(hashName); byte[] digest = hash.ComputeHash(data); return CryptoUtil.VerifyHash2(key, signature, digest, hashName); } catch (CryptographicException) { } return false; }
    /// <summary>
    /// Any key that is not RSAParameters is sent down the DSA path; only CryptographicException is
    /// turned into false here.
    /// </summary>
    public static bool VerifyHash2(object key, byte[] signature, byte[] hash, string hashName) { try { if (key is RSAParameters) { RSA rsa = (RSA)CreateAsymmetricAlgorithm("RSA"); rsa.ImportParameters((RSAParameters)key); if (rsa is RSACryptoServiceProvider) return ((RSACryptoServiceProvider)rsa).VerifyHash(hash, hashName, signature); else return ((RsaProvider)rsa).J(hash, hashName, signature); } else { AsymmetricAlgorithm algorithm = CreateAsymmetricAlgorithm("DSA"); if (algorithm is DSACryptoServiceProvider) { DSACryptoServiceProvider dsa = (DSACryptoServiceProvider)algorithm; dsa.ImportParameters((DSAParameters)key); return dsa.VerifyHash(hash, hashName, signature); } else { DsaProvider provider = (DsaProvider)algorithm; provider.I((DSAParameters)key); return provider.J(hash, hashName, signature); } } } catch (CryptographicException) { } return false; }
    /// <summary>
    /// The bytes returned by number.V() lose at most one leading zero byte through
    /// StripLeadingZero.
    /// </summary>
    public static byte[] GetValueBytes(BigNumber number) { return CryptoUtil.StripLeadingZero(number.V()); }
    /// <summary>
    /// The array must hold at least one byte. Only a single leading zero is removed, so {0, 0x80,
    /// 1} becomes {0x80, 1} while {0, 0, 5} becomes {0, 5}.
    /// </summary>
    public static byte[] StripLeadingZero(byte[] data) { if (data[0] == 0) { byte[] trimmed = new byte[data.Length - 1]; Array.Copy(data, 1, trimmed, 0, trimmed.Length); data = trimmed; } return data; }
    public static int GetMinSize(KeySizes sizes) { return sizes.MinSize; }
    public static int GetMaxSize(KeySizes sizes) { return sizes.MaxSize; }
    public static int GetSkipSize(KeySizes sizes) { return sizes.SkipSize; }
    /// <summary>
    /// A size is legal when some entry brackets it and its distance from that entry's minimum is a
    /// whole number of steps; with (128, 256, 64), size 192 gives delta 64 and 64 % 64 == 0, so the
    /// result is true.
    /// </summary>
    public static bool IsValidKeySize(KeySizes[] legalSizes, int size) { for (int index = 0; index < legalSizes.Length; index++) { KeySizes sizes = legalSizes[index]; if (size >= CryptoUtil.GetMinSize(sizes) && size <= CryptoUtil.GetMaxSize(sizes)) { int delta = size - CryptoUtil.GetMinSize(sizes); if (delta % CryptoUtil.GetSkipSize(sizes) == 0) return true; } } return false; }
    /// <summary>
    /// Always throws. It reports the smallest minimum and largest maximum over all entries but the
    /// step of the first entry with a nonzero step; entries (128,256,64) and (512,1024,256) give
    /// "multiple of 64 bits between 128 and 1024".
    /// </summary>
    public static void ThrowInvalidKeySize(KeySizes[] legalSizes) { int minSize = 0; int maxSize = 0; int skipSize = 0; for (int index = 0; index < legalSizes.Length; index++) { KeySizes sizes = legalSizes[index]; if (minSize == 0 || CryptoUtil.GetMinSize(sizes) < minSize) minSize = CryptoUtil.GetMinSize(sizes); if (maxSize == 0 || CryptoUtil.GetMaxSize(sizes) > maxSize) maxSize = CryptoUtil.GetMaxSize(sizes); if (skipSize == 0) skipSize = CryptoUtil.GetSkipSize(sizes); } throw new CryptographicException("Invalid key size: must be a multiple of " + skipSize + " bits between " + minSize + " and " + maxSize + "."); }
  }
  /// <summary>
  /// Contract for a source of algorithms: each family has a method that lists accepted names and a
  /// method that builds an instance from a name, and unknown names are expected to raise
  /// CryptographicException.
  /// </summary>
  internal abstract class CryptoProvider
  { private static CryptoProvider defaultProvider = new DefaultCryptoProvider();
    public abstract string GetProviderName();
    public abstract IList GetAsymmetricAlgorithmNames();
    public abstract IList GetHashAlgorithmNames();
    public abstract IList GetTlsHashAlgorithmNames();
    public abstract IList GetKeyedHashAlgorithmNames();
    public abstract IList GetRandomGeneratorNames();
    public abstract IList GetSymmetricAlgorithmNames();
    public abstract AsymmetricAlgorithm CreateAsymmetricAlgorithm(string name);
    public abstract HashAlgorithm CreateHashAlgorithm(string name);
    public abstract HashAlgorithm CreateTlsHashAlgorithm(string name);
    public abstract KeyedHashAlgorithm CreateKeyedHashAlgorithm(string name);
    public abstract RandomNumberGenerator CreateRandomNumberGenerator(string name);
    public abstract SymmetricAlgorithm CreateSymmetricAlgorithm(string name);
    /// <summary>
    /// Builds an object through its public parameterless constructor; ReflectedCryptoProvider uses
    /// this to instantiate the run-time type it forwards to.
    /// </summary>
    public static object CreateInstance(Type type) { return Activator.CreateInstance(type); }
    /// <summary>
    /// Passing true installs a new FipsCryptoProvider as the process-wide default, and passing
    /// false installs a new DefaultCryptoProvider.
    /// </summary>
    public static void SetDefaultProviderByFlag(bool fipsCompliant) { CryptoProvider.SetDefaultProvider((object)CreateProvider(fipsCompliant)); }
    /// <summary>
    /// A CryptoProvider instance is installed as given. A string is matched case-insensitively: an
    /// empty string or the default name installs DefaultCryptoProvider, the FIPS name installs
    /// FipsCryptoProvider, and any other text is treated as a type name for
    /// ReflectedCryptoProvider, with failures rethrown as EngineException code 202. A null or any
    /// other object type leaves the current provider unchanged.
    /// </summary>
    public static void SetDefaultProvider(object provider) { if (provider is CryptoProvider) CryptoProvider.defaultProvider = (CryptoProvider)provider; else if (provider is string) { string name = (string)provider; if (name == null || name.Length == 0 || ByteSegments.EqualsIgnoreCase(name, DefaultCryptoProvider.DefaultProviderName)) CryptoProvider.defaultProvider = new DefaultCryptoProvider(); else if (ByteSegments.EqualsIgnoreCase(name, "/n software Default FIPS-Compliant Crypto Provider")) CryptoProvider.defaultProvider = new FipsCryptoProvider(); else try { CryptoProvider.defaultProvider = new ReflectedCryptoProvider(name); } catch (Exception ex) { throw new EngineException(ex, 202, "Could not set default crypto provider: " + EngineException.FormatMessage(ex)); } } }
    /// <summary>
    /// Shared static state: each CryptoUtil factory reads this on every call, so a change takes
    /// effect for the next object created.
    /// </summary>
    public static CryptoProvider GetDefaultProvider() { return CryptoProvider.defaultProvider; }
    public static CryptoProvider CreateProvider(bool fipsCompliant) { if (fipsCompliant) return new FipsCryptoProvider(); else return new DefaultCryptoProvider(); }
    /// <summary>
    /// Case-insensitive ordinal membership test, so "AES" matches the listed "aes".
    /// </summary>
    private bool ContainsName(IList names, string name) { foreach (string candidate in names) if (CryptoUtil.EqualsIgnoreCase(name, candidate)) return true; return false; }
    /// <summary>
    /// Any exception raised while fetching the list, for example from a reflected provider lacking
    /// the method, is reported as not supported.
    /// </summary>
    public bool SupportsAsymmetricAlgorithm(string name) { try { return this.ContainsName(this.GetAsymmetricAlgorithmNames(), name); } catch (Exception) { } return false; }
    public bool SupportsKeyedHashAlgorithm(string name) { try { return this.ContainsName(this.GetKeyedHashAlgorithmNames(), name); } catch (Exception) { } return false; }
    public bool SupportsSymmetricAlgorithm(string name) { try { return this.ContainsName(this.GetSymmetricAlgorithmNames(), name); } catch (Exception) { } return false; }
  }
  internal sealed class DefaultCryptoProvider : CryptoProvider
  { public static string DefaultProviderName = "/n software Default Crypto Provider";
    /// <summary>
    /// Each list is returned as this live instance, not a copy, so anything a caller adds changes
    /// what this provider reports.
    /// </summary>
    private IList asymmetricNames = new ArrayList();
    private IList hashNames = new ArrayList();
    private IList keyedHashNames = new ArrayList();
    private IList randomNames = new ArrayList();
    private IList symmetricNames = new ArrayList();
    /// <summary>
    /// Spelled-out variants such as "sha-256" are listed beside "sha256" so either spelling passes
    /// a ContainsName check.
    /// </summary>
    public DefaultCryptoProvider()
    { this.asymmetricNames.Add("rsa");
      this.asymmetricNames.Add("dsa");
      this.hashNames.Add("sha1");
      this.hashNames.Add("sha256");
      this.hashNames.Add("sha-256");
      this.hashNames.Add("sha384");
      this.hashNames.Add("sha-384");
      this.hashNames.Add("sha512");
      this.hashNames.Add("sha-512");
      this.hashNames.Add("sha224");
      this.hashNames.Add("sha-224");
      this.hashNames.Add("md2");
      this.hashNames.Add("md4");
      this.hashNames.Add("md5");
      this.hashNames.Add("md5sha1");
      this.keyedHashNames.Add("hmacsha1");
      this.keyedHashNames.Add("hmacsha256");
      this.keyedHashNames.Add("hmacmd5");
      this.randomNames.Add("rng");
      this.symmetricNames.Add("aes");
      this.symmetricNames.Add("3des");
      this.symmetricNames.Add("tripledes");
      this.symmetricNames.Add("des");
      this.symmetricNames.Add("rc2");
    }
    public override string GetProviderName() { return DefaultProviderName; }
    public override IList GetAsymmetricAlgorithmNames() { return this.asymmetricNames; }
    public override IList GetHashAlgorithmNames() { return this.hashNames; }
    /// <summary>
    /// TLS code gets the same names as ordinary hashing here; only the FIPS provider keeps a
    /// separate, larger TLS list.
    /// </summary>
    public override IList GetTlsHashAlgorithmNames() { return this.GetHashAlgorithmNames(); }
    public override IList GetKeyedHashAlgorithmNames() { return this.keyedHashNames; }
    public override IList GetRandomGeneratorNames() { return this.randomNames; }
    public override IList GetSymmetricAlgorithmNames() { return this.symmetricNames; }
    /// <summary>
    /// Names are lowercased and then compared exactly, so "RSA" and "rsa" both succeed but
    /// surrounding spaces do not.
    /// </summary>
    public override AsymmetricAlgorithm CreateAsymmetricAlgorithm(string name)
    { string lower = name.ToLower();
      if (lower.Equals("rsa")) return new RsaProvider();
      if (lower.Equals("dsa")) return new DsaProvider();
      throw new CryptographicException("Could not create asymmetric algorithm: \"" + name + "\" not supported.");
    }
    public override HashAlgorithm CreateHashAlgorithm(string name)
    { string lower = name.ToLower();
      // "sha-1" is accepted here even though only "sha1" appears in the name list.
      if (lower.Equals("sha1") || lower.Equals("sha-1")) return new Sha1Hash();
      if (lower.Equals("md2")) return new Md2Hash();
      if (lower.Equals("md4")) return new Md4Hash();
      if (lower.Equals("md5")) return new Md5Hasher();
      if (lower.Equals("md5sha1")) return new CombinedHasher();
      if (lower.Equals("sha224") || lower.Equals("sha-224")) return new Sha224Hash();
      if (lower.Equals("sha256") || lower.Equals("sha-256")) return new Sha256Hash();
      if (lower.Equals("sha384") || lower.Equals("sha-384")) return new Sha384Hash();
      if (lower.Equals("sha512") || lower.Equals("sha-512")) return new Sha512Hash();
      throw new CryptographicException("Could not create hash algorithm: \"" + name + "\" not supported.");
    }
    public override HashAlgorithm CreateTlsHashAlgorithm(string name)
    { return this.CreateHashAlgorithm(name);
    }
    public override KeyedHashAlgorithm CreateKeyedHashAlgorithm(string name)
    { string lower = name.ToLower();
      if (lower.Equals("hmacsha1")) return new HmacSha1();
      if (lower.Equals("hmacmd5")) return new HmacMd5Hash();
      if (lower.Equals("hmacsha256")) return new HmacSha256Hash();
      throw new CryptographicException("Could not create keyed hash algorithm: \"" + name + "\" not supported.");
    }
    public override RandomNumberGenerator CreateRandomNumberGenerator(string name)
    { string lower = name.ToLower();
      // A new platform RNG is created for every request; no generator is cached between calls.
      if (lower.Equals("rng")) return new RNGCryptoServiceProvider();
      throw new CryptographicException("Could not create random number generator: \"" + name + "\" not supported.");
    }
    public override SymmetricAlgorithm CreateSymmetricAlgorithm(string name)
    { string lower = name.ToLower();
      if (lower.Equals("aes")) return new AesCore();
      if (lower.Equals("3des") || lower.Equals("tripledes")) return new TripleDesAlgorithm();
      if (lower.Equals("des")) return new CheckedDes();
      if (lower.Equals("rc2")) return new Rc2Cipher();
      throw new CryptographicException("Could not create symmetric algorithm: \"" + name + "\" not supported.");
    }
  }
  /// <summary>
  /// FIPS variant: asymmetric keys, SHA-1, HMAC-SHA1, random numbers, 3DES and optional AES come
  /// from platform classes, the other SHA variants from the library's classes, and MD5-based hashes
  /// are allowed only through the TLS entry point.
  /// </summary>
  internal sealed class FipsCryptoProvider : CryptoProvider
  { private static readonly Type aesProviderType = Type.GetType("System.Security.Cryptography.AesCryptoServiceProvider, System.Core, Version=3.5.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089");
    /// <summary>
    /// Lists are filled once in the constructor and returned by reference through the getters.
    /// </summary>
    private ArrayList asymmetricNames = new ArrayList();
    private ArrayList hashNames = new ArrayList();
    private ArrayList tlsHashNames = new ArrayList();
    private ArrayList keyedHashNames = new ArrayList();
    private ArrayList randomNames = new ArrayList();
    private ArrayList symmetricNames = new ArrayList();
    public FipsCryptoProvider()
    { this.asymmetricNames.Add("rsa");
      this.asymmetricNames.Add("dsa");
      this.hashNames.Add("sha1");
      this.hashNames.Add("sha256");
      this.hashNames.Add("sha-256");
      this.hashNames.Add("sha384");
      this.hashNames.Add("sha-384");
      this.hashNames.Add("sha512");
      this.hashNames.Add("sha-512");
      this.hashNames.Add("sha224");
      this.hashNames.Add("sha-224");
      this.keyedHashNames.Add("hmacsha1");
      this.keyedHashNames.Add("hmacsha256");
      this.randomNames.Add("rng");
      // AES is advertised only when the platform AES type could be loaded; Type.GetType gives null
      // when it cannot, and then CreateSymmetricAlgorithm("aes") falls through to the unsupported
      // error.
      if (aesProviderType != null) this.symmetricNames.Add("aes");
      this.symmetricNames.Add("3des");
      this.symmetricNames.Add("tripledes");
      // AddRange copies the hash names present at this moment, and then the two MD5-based names
      // are appended, so the TLS list is a strict superset of the plain hash list.
      this.tlsHashNames.AddRange(this.hashNames);
      this.tlsHashNames.Add("md5");
      this.tlsHashNames.Add("md5sha1");
    }
    public override string GetProviderName() { return "/n software Default FIPS-Compliant Crypto Provider"; }
    public override IList GetAsymmetricAlgorithmNames() { return this.asymmetricNames; }
    public override IList GetHashAlgorithmNames() { return this.hashNames; }
    public override IList GetTlsHashAlgorithmNames() { return this.tlsHashNames; }
    public override IList GetKeyedHashAlgorithmNames() { return this.keyedHashNames; }
    public override IList GetRandomGeneratorNames() { return this.randomNames; }
    public override IList GetSymmetricAlgorithmNames() { return this.symmetricNames; }
    public override AsymmetricAlgorithm CreateAsymmetricAlgorithm(string name)
    { string lower = name.ToLower();
      if (lower.Equals("rsa")) return new RSACryptoServiceProvider();
      if (lower.Equals("dsa")) return new DSACryptoServiceProvider();
      throw new CryptographicException("Could not create asymmetric algorithm: \"" + name + "\" not supported.");
    }
    public override HashAlgorithm CreateHashAlgorithm(string name)
    { string lower = name.ToLower();
      // Only the exact spelling "sha1" maps to the platform SHA-1 class; other spellings reach the
      // generic unsupported error.
      if (lower.Equals("sha1")) return new SHA1CryptoServiceProvider();
      if (lower.Equals("sha224") || lower.Equals("sha-224")) return new Sha224Hash();
      if (lower.Equals("sha256") || lower.Equals("sha-256")) return new Sha256Hash();
      if (lower.Equals("sha384") || lower.Equals("sha-384")) return new Sha384Hash();
      if (lower.Equals("sha512") || lower.Equals("sha-512")) return new Sha512Hash();
      // MD5 gets a message naming FIPS mode rather than the generic one, though both are
      // CryptographicException.
      if (lower.Equals("md5") || lower.Equals("md24")) throw new CryptographicException("Hash algorithm \"" + name + "\" is not supported in FIPS compliance mode.");
      throw new CryptographicException("Could not create hash algorithm: \"" + name + "\" not supported.");
    }
    /// <summary>
    /// MD5 and the combined md5sha1 hash are permitted only through this TLS path; every other name
    /// defers to CreateHashAlgorithm and its restrictions.
    /// </summary>
    public override HashAlgorithm CreateTlsHashAlgorithm(string name)
    { string lower = name.ToLower();
      if (lower.Equals("md5")) return new Md5Hasher();
      if (lower.Equals("md5sha1")) return new CombinedHasher();
      return this.CreateHashAlgorithm(name);
    }
    public override KeyedHashAlgorithm CreateKeyedHashAlgorithm(string name)
    { string lower = name.ToLower();
      if (lower.Equals("hmacsha1")) return new HMACSHA1();
      if (lower.Equals("hmacsha256")) return new HmacSha256Hash();
      throw new CryptographicException("Could not create keyed hash algorithm: \"" + name + "\" not supported.");
    }
    public override RandomNumberGenerator CreateRandomNumberGenerator(string name)
    { string lower = name.ToLower();
      if (lower.Equals("rng")) return new RNGCryptoServiceProvider();
      throw new CryptographicException("Could not create random number generator: \"" + name + "\" not supported.");
    }
    public override SymmetricAlgorithm CreateSymmetricAlgorithm(string name)
    { string lower = name.ToLower();
      // The platform AES class is created by reflection because its type was resolved by name at
      // load time rather than referenced directly.
      if (lower.Equals("aes") && FipsCryptoProvider.aesProviderType != null) return (SymmetricAlgorithm)(Activator.CreateInstance(FipsCryptoProvider.aesProviderType));
      if (lower.Equals("3des") || lower.Equals("tripledes")) return new TripleDESCryptoServiceProvider();
      throw new CryptographicException("Could not create symmetric algorithm: \"" + name + "\" not supported.");
    }
  }
  /// <summary>
  /// Adapter over an arbitrary object: each abstract member maps to a public method of that object
  /// named in lowerCamel form, for example getHashAlgorithms, whose first letter is raised before
  /// lookup.
  /// </summary>
  internal sealed class ReflectedCryptoProvider : CryptoProvider
  { private static object InvokeMethod(object target, string methodName, object[] args) { try { methodName = Capitalize(methodName); Type[] argTypes = new Type[0]; if (args != null) { argTypes = new Type[args.Length]; for (int index = 0; index < args.Length; index++) argTypes[index] = args[index].GetType(); } Type type = target.GetType(); MethodInfo method = type.GetMethod(methodName, argTypes); return method.Invoke(target, args); } catch (Exception) { throw new CryptographicException("Could not call method \"" + methodName + "\": method does not exist."); } }
    /// <summary>
    /// Wraps failures again so the message names the algorithm kind and the requested name, with
    /// the inner message formatted by EngineException.FormatMessage.
    /// </summary>
    private static object CreateInstanceOf(object target, string methodName, string algorithmName, string kind) { try { return ReflectedCryptoProvider.InvokeMethod(target, methodName, new object[1] { algorithmName }); } catch (Exception ex) { throw new CryptographicException("Could not create instance of " + kind + " \"" + algorithmName + "\": " + EngineException.FormatMessage(ex)); } }
    private string providerName = "";
    private object provider = null;
    /// <summary>
    /// Only the first character changes, so "getHashAlgorithm" becomes "GetHashAlgorithm"; a name
    /// that already starts in upper case is returned as is.
    /// </summary>
    private static string Capitalize(string name) { char first = name[0]; if (!char.IsUpper(first)) name = char.ToUpper(first) + name.Substring(1); return name; }
    /// <summary>
    /// typeName must be resolvable by Type.GetType; when it is not, CreateInstance receives null
    /// and throws, which SetDefaultProvider reports as error 202.
    /// </summary>
    public ReflectedCryptoProvider(string typeName)
    { this.provider = CryptoProvider.CreateInstance(Type.GetType(typeName));
      this.providerName = typeName;
    }
    public override string GetProviderName() { return this.providerName; }
    public override IList GetAsymmetricAlgorithmNames() { return (IList)ReflectedCryptoProvider.InvokeMethod(this.provider, "getAsymmetricAlgorithms", (object[])null); }
    public override IList GetHashAlgorithmNames() { return (IList)ReflectedCryptoProvider.InvokeMethod(this.provider, "getHashAlgorithms", (object[])null); }
    /// <summary>
    /// When the target object has no TLS list method, the plain hash list is used instead.
    /// </summary>
    public override IList GetTlsHashAlgorithmNames() { try { return (IList)ReflectedCryptoProvider.InvokeMethod(this.provider, "getTLSHashAlgorithms", (object[])null); } catch (CryptographicException) { } return this.GetHashAlgorithmNames(); }
    public override IList GetKeyedHashAlgorithmNames() { return (IList)ReflectedCryptoProvider.InvokeMethod(this.provider, "getKeyedHashAlgorithms", (object[])null); }
    public override IList GetRandomGeneratorNames() { return (IList)ReflectedCryptoProvider.InvokeMethod(this.provider, "getRandomNumberGenerators", (object[])null); }
    public override IList GetSymmetricAlgorithmNames() { return (IList)ReflectedCryptoProvider.InvokeMethod(this.provider, "getSymmetricAlgorithms", (object[])null); }
    /// <summary>
    /// Every creation method calls its target method with a single string argument and casts the
    /// result, so a target returning the wrong type throws InvalidCastException here.
    /// </summary>
    public override AsymmetricAlgorithm CreateAsymmetricAlgorithm(string name) { return (AsymmetricAlgorithm)ReflectedCryptoProvider.CreateInstanceOf(this.provider, "getAsymmetricAlgorithm", name, "asymmetric algorithm"); }
    public override HashAlgorithm CreateHashAlgorithm(string name) { return (HashAlgorithm)ReflectedCryptoProvider.CreateInstanceOf(this.provider, "getHashAlgorithm", name, "hash algorithm"); }
    /// <summary>
    /// If the TLS-specific attempt fails, the plain hash call is made instead, so the
    /// error that propagates is the plain hash error.
    /// </summary>
    public override HashAlgorithm CreateTlsHashAlgorithm(string name) { try { return (HashAlgorithm)ReflectedCryptoProvider.CreateInstanceOf(this.provider, "getTLSHashAlgorithm", name, "tls hash algorithm"); } catch (CryptographicException) { } return this.CreateHashAlgorithm(name); }
    public override KeyedHashAlgorithm CreateKeyedHashAlgorithm(string name) { return (KeyedHashAlgorithm)ReflectedCryptoProvider.CreateInstanceOf(this.provider, "getKeyedHashAlgorithm", name, "keyed hash algorithm"); }
    public override RandomNumberGenerator CreateRandomNumberGenerator(string name) { return (RandomNumberGenerator)ReflectedCryptoProvider.CreateInstanceOf(this.provider, "getRandomNumberGenerator", name, "random number generator"); }
    public override SymmetricAlgorithm CreateSymmetricAlgorithm(string name) { return (SymmetricAlgorithm)ReflectedCryptoProvider.CreateInstanceOf(this.provider, "getSymmetricAlgorithm", name, "symmetric algorithm"); }
  }
  /// <summary>
  /// DES with a fixed 64-bit key and block, CBC and no padding by default; each key that passes
  /// through SetKey is compared with the weak and semi-weak tables first.
  /// </summary>
  internal class CheckedDes : DesBase
  { private static byte[][] weakKeys;
    /// <summary>
    /// Both tables are filled by the static constructor before any member of the class is first
    /// used.
    /// </summary>
    private static byte[][] semiWeakKeys;
    /// <summary>
    /// The 64-bit key size counts every byte of the 8-byte key, so the random key and IV below are
    /// each 64/8 = 8 bytes.
    /// </summary>
    public CheckedDes()
    { this.LegalKeySizesValue = new KeySizes[] { new KeySizes(64, 64, 0) };
      this.LegalBlockSizesValue = new KeySizes[] { new KeySizes(64, 64, 0) };
      this.BlockSizeValue = 64;
      this.FeedbackSizeValue = 64;
      this.KeySizeValue = 64;
      this.ModeValue = CipherMode.CBC;
      this.PaddingValue = PaddingMode.None;
    }
    public override ICryptoTransform CreateDecryptor(byte[] key, byte[] iv)
    { return new DesDecryptor(key, iv, this.ModeValue, this.PaddingValue);
    }
    public override ICryptoTransform CreateEncryptor(byte[] key, byte[] iv)
    { return new DesEncryptor(key, iv, this.ModeValue, this.PaddingValue);
    }
    /// <summary>
    /// The generated key goes through SetKey, so it is checked against the tables as well; a match
    /// throws rather than drawing again.
    /// </summary>
    public override void GenerateKey()
    { this.SetKey(CryptoUtil.GenerateRandomBytes(this.KeySizeValue / 8));
    }
    /// <summary>
    /// Eight random bytes, from FeedbackSizeValue 64 / 8, are handed to w.
    /// </summary>
    public override void GenerateIV()
    { this.w(CryptoUtil.GenerateRandomBytes(this.FeedbackSizeValue / 8));
    }
    /// <summary>
    /// Validation runs before the base class stores anything, so a rejected key leaves the previous
    /// key in place.
    /// </summary>
    public override void SetKey(byte[] key)
    { CheckedDes.ValidateKey(key, 0);
      base.SetKey(key);
    }
    /// <summary>
    /// The weak table is checked before the semi-weak one, so a key found in both reports the weak
    /// message.
    /// </summary>
    protected static void ValidateKey(byte[] key, int offset)
    { if (IsWeakKey(key, 0)) throw new CryptographicException("Attempt to set key with weak key");
      if (IsSemiWeakKey(key, 0)) throw new CryptographicException("Attempt to set key with semi weak key");
    }
    public static bool IsSemiWeakKey(byte[] key)
    { return IsSemiWeakKey(key, 0);
    }
    /// <summary>
    /// Each row is compared byte for byte from offset; the inner loop stops at the first differing
    /// byte, and reaching column 8 means all eight bytes matched. The key must have eight readable
    /// bytes after offset for a full comparison.
    /// </summary>
    public static bool IsSemiWeakKey(byte[] key, int offset)
    { int row = 0;
      for (; row < CheckedDes.semiWeakKeys.Length; row++)
      { int column = 0;
        for (; column < 8 && CheckedDes.semiWeakKeys[row][column] == key[column + offset]; column++) { }
        if (column == 8) return true;
      }
      return false;
    }
    public static bool IsWeakKey(byte[] key)
    { return IsWeakKey(key, 0);
    }
    /// <summary>
    /// Same exact eight-byte row match as IsSemiWeakKey, against the weak table.
    /// </summary>
    public static bool IsWeakKey(byte[] key, int offset)
    { int row = 0;
      for (; row < CheckedDes.weakKeys.Length; row++)
      { int column = 0;
        for (; column < 8 && CheckedDes.weakKeys[row][column] == key[column + offset]; column++) { }
        if (column == 8) return true;
      }
      return false;
    }
    static CheckedDes()
    { CheckedDes.weakKeys = new byte[][] { new byte[] { 1, 1, 1, 1, 1, 1, 1, 1 }, new byte[] { 254, 254, 254, 254, 254, 254, 254, 254 }, new byte[] { 31, 31, 31, 31, 14, 14, 14, 14 }, new byte[] { 224, 224, 224, 224, 241, 241, 241, 241 } };
      CheckedDes.semiWeakKeys = new byte[][] { new byte[] { 1, 254, 1, 254, 1, 254, 1, 254 }, new byte[] { 254, 1, 254, 1, 254, 1, 254, 1 }, new byte[] { 31, 224, 31, 224, 14, 241, 14, 241 }, new byte[] { 224, 31, 224, 31, 241, 14, 241, 14 }, new byte[] { 1, 224, 1, 224, 1, 241, 1, 241 }, new byte[] { 224, 1, 224, 1, 241, 1, 241, 1 }, new byte[] { 31, 254, 31, 254, 14, 254, 14, 254 }, new byte[] { 254, 31, 254, 31, 254, 14, 254, 14 }, new byte[] { 1, 31, 1, 31, 1, 14, 1, 14 }, new byte[] { 31, 1, 31, 1, 14, 1, 14, 1 }, new byte[] { 224, 254, 224, 254, 241, 254, 241, 254 }, new byte[] { 254, 224, 254, 224, 254, 241, 254, 241 } };
    }
  }
  /// <summary>
  /// Encrypting transform whose 32-word key schedule is prepared once from the key in the
  /// constructor and reused for every block.
  /// </summary>
  internal sealed class DesEncryptor : EncryptingTransform
  { private uint[] keySchedule = new uint[32];
    /// <summary>
    /// DesCore.s receives the key at offset 0 together with keySchedule; only the first part of the
    /// key array matters for the schedule.
    /// </summary>
    internal DesEncryptor(byte[] key, byte[] iv, CipherMode mode, PaddingMode padding) : base(iv, 8, 8, mode, padding)
    { DesCore.s(key, 0, this.keySchedule);
      this.ReusableFlag = true;
      this.MultiBlockFlag = true;
    }
    /// <summary>
    /// Called by the base transform for each block; the shared Register is handed to DesCore.k
    /// along with the schedule.
    /// </summary>
    protected override void ProcessBlock()
    { DesCore.k(this.Register, this.keySchedule);
    }
  }
  /// <summary>
  /// Decrypting counterpart, sharing the same schedule preparation as DesEncryptor.
  /// </summary>
  internal sealed class DesDecryptor : DecryptingTransform
  { private uint[] keySchedule = new uint[32];
    internal DesDecryptor(byte[] key, byte[] iv, CipherMode mode, PaddingMode padding) : base(iv, 8, 8, mode, padding)
    { DesCore.s(key, 0, this.keySchedule);
      this.ReusableFlag = true;
      this.MultiBlockFlag = true;
    }
    /// <summary>
    /// CFB and OFB run the block cipher forward even when decrypting, since the keystream is
    /// produced by encryption, so those modes reuse DesCore.k; the remaining modes call DesCore.w.
    /// </summary>
    protected override void ProcessBlock()
    { if (this.Mode == CipherMode.CFB || this.Mode == CipherMode.OFB) DesCore.k(this.Register, this.keySchedule); else DesCore.w(this.Register, this.keySchedule);
    }
  }
}
