namespace App.Certificates{
/// <summary>
/// CertBag ::= SEQUENCE { certId OBJECT IDENTIFIER, certValue [0] EXPLICIT ANY }. The value is
/// read into a ContextValue (the octet string of an x509Certificate).
/// </summary>
internal sealed class CertBagValue:Asn1Element{
   internal Asn1ObjectIdentifier s = new Asn1ObjectIdentifier();

   internal ExplicitTaggedObject abt = new ExplicitTaggedObject(160);

   public CertBagValue(){
      base.Tag = 48;
   }

   public override void EncodeTo(BerStream stream){
      BerStream buffer= new BerStream();
      s.EncodeTo(buffer);
      abt.EncodeTo(buffer);
      buffer.SetTag(base.Tag);
      stream.WriteBuffer(buffer.FinishEncoding());
   }

   protected internal override int DecodeContent(byte[] data,int offset){
      offset = s.DecodeElement(data,offset);
      if(!s.isComplete){
         return offset;
      }
      offset = abt.DecodeWith(data,offset,new ContextValue());
      if(!abt.isComplete){
         return offset;
      }
      offset = this.DecodeEndOfContent(data,offset);
      return offset;
   }
}
}
