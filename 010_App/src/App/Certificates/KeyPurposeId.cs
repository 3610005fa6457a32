namespace App.Certificates{
/// <summary>
/// One KeyPurposeId of an extended key usage extension: an object identifier.
/// </summary>
internal sealed class KeyPurposeId:Asn1ObjectIdentifier{
}
}
