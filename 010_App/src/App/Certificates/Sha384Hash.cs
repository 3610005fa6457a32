namespace App.Certificates {

/// <summary>
/// SHA-384 for the default provider (48-byte digest); the framework's managed implementation does the work.
/// </summary>
internal sealed class Sha384Hash : System.Security.Cryptography.SHA384Managed {
}

}
