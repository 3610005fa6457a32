namespace App.Certificates{
/// <summary>
/// The value of a PKCS#12 certificate bag: an OCTET STRING holding the DER encoded X.509
/// certificate.
/// </summary>
internal sealed class ContextValue:Asn1OctetString{
}
}
