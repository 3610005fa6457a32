namespace App.Certificates {

/// <summary>
/// SHA-1 for the default provider (20-byte digest); the framework's managed implementation does the work.
/// </summary>
internal sealed class Sha1Hash : System.Security.Cryptography.SHA1Managed {
}

}
