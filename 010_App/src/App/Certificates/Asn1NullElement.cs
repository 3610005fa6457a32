/*
 * NULL element that relies on the base class's default tag of 5.
 */
namespace App.Certificates {
	internal class Asn1NullElement : Asn1Element
	{
		public Asn1NullElement()
		{
		}
	}
}
