namespace App.Certificates {

/// <summary>
/// SHA-512 for the default provider (64-byte digest); the framework's managed implementation does the work.
/// </summary>
internal sealed class Sha512Hash : System.Security.Cryptography.SHA512Managed {
}

}
