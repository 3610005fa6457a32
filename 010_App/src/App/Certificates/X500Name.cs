namespace App.Certificates{
/// <summary>
/// Name ::= CHOICE { rdnSequence RDNSequence }: the issuer and subject of a certificate and the
/// subject of a request. The only choice is the RDNSequence in s, so the element decodes and
/// encodes as that sequence.
/// </summary>
internal sealed class X500Name:Asn1Element{
   internal DistinguishedName s = new DistinguishedName();

   public X500Name(){
      base.Tag = 48;
   }

   public override void EncodeTo(BerStream stream){
      s.EncodeTo(stream);
   }

   public override int DecodeElement(byte[] data,int offset){
      if(isComplete){
         return offset;
      }
      offset = s.DecodeElement(data,offset);
      headerLength = s.headerLength;
      contentLength = s.contentLength;
      isComplete = s.isComplete;
      return offset;
   }
}
}
