/*
 * IA5String element: an octet string whose tag is set to 22.
 */
namespace App.Certificates {
	internal sealed class Asn1Ia5String : Asn1OctetString
	{
		public Asn1Ia5String()
		{
			this.Tag = 22;
		}
	}
}
