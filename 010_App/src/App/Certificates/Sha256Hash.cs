namespace App.Certificates {

/// <summary>
/// SHA-256 for the default provider (32-byte digest); the framework's managed implementation does the work.
/// </summary>
internal sealed class Sha256Hash : System.Security.Cryptography.SHA256Managed {
}

}
