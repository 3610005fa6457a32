namespace App.Certificates{
/// <summary>
/// CertificationRequestInfo (PKCS#10) ::= SEQUENCE { version INTEGER (0), subject Name,
/// subjectPKInfo SubjectPublicKeyInfo, attributes [0] IMPLICIT SET OF Attribute }. The attributes
/// are kept as read; a new request writes an empty set.
/// </summary>
internal sealed class CertRequestInfo:Asn1Element{
   internal Asn1IntegerElement Version = new Asn1IntegerElement();

   internal X500Name aef = new X500Name();

   internal SubjectPublicKeyInfoHolder aeg = new SubjectPublicKeyInfoHolder();

   internal Asn1IndefiniteElement Attributes = new Asn1IndefiniteElement();

   public CertRequestInfo(){
      base.Tag = 48;
      Attributes.SetTag(160);
   }

   public override void EncodeTo(BerStream stream){
      BerStream buffer= new BerStream();
      Version.EncodeTo(buffer);
      aef.EncodeTo(buffer);
      aeg.EncodeTo(buffer);
      Attributes.EncodeTo(buffer);
      buffer.SetTag(base.Tag);
      stream.WriteBuffer(buffer.FinishEncoding());
   }

   protected internal override int DecodeContent(byte[] data,int offset){
      offset = Version.DecodeElement(data,offset);
      if(!Version.isComplete){
         return offset;
      }
      offset = aef.DecodeElement(data,offset);
      if(!aef.isComplete){
         return offset;
      }
      offset = aeg.DecodeElement(data,offset);
      if(!aeg.isComplete){
         return offset;
      }
      offset = Attributes.DecodeElement(data,offset);
      if(!Attributes.isComplete){
         return offset;
      }
      offset = this.DecodeEndOfContent(data,offset);
      return offset;
   }
}
}
