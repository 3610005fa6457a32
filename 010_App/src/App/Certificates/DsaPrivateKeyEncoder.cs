namespace App.Certificates{
/// <summary>
/// The DSA private value x, an INTEGER kept as raw bytes; PKCS#8 puts it in the private key
/// octet string.
/// </summary>
internal sealed class DsaPrivateKeyEncoder:Asn1RawIntegerElement{
}
}
