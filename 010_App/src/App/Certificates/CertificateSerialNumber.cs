namespace App.Certificates{
/// <summary>
/// The certificate serial number: an INTEGER kept as its raw two's complement bytes, so serials
/// longer than an int survive a decode and encode unchanged.
/// </summary>
internal sealed class CertificateSerialNumber:Asn1RawIntegerElement{
}
}
