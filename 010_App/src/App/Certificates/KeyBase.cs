/*
 * Holds what every key reader produces: Key, Parameters and the KeyType code a subclass sets.
 * CreateProvider uses KeyAlgorithmFactory.J for a non-empty provider name and n for a null or
 * empty one.
 */
namespace App.Certificates {
    internal abstract class KeyBase {

		protected internal PrivateKeyInfo Parameters = null;

		public PrivateKeyInfo GetParameters() {
			return Parameters;
		}

		protected internal PublicKeyInfo Key = null;

		public PublicKeyInfo GetKey() {
			return Key;
		}

		protected internal int KeyType = 0;

		public int GetKeyType() {
			return KeyType;
		}

		protected internal static KeyAlgorithmFactory CreateProvider(string algorithm, string providerName) {
			if (providerName != null && providerName.Length > 0)
				return KeyAlgorithmFactory.J(algorithm, providerName);
			else
				return KeyAlgorithmFactory.n(algorithm);
		}
	}
}
