namespace App.Certificates{
/// <summary>
/// Attribute ::= SEQUENCE { type OBJECT IDENTIFIER, values SET OF ANY } (PKCS#9 / PKCS#12 bag
/// attributes such as localKeyId and friendlyName).
/// </summary>
internal sealed class Attribute:Asn1Element{
   internal Asn1ObjectIdentifier s = new Asn1ObjectIdentifier();

   internal AttributeValueSet abm = new AttributeValueSet();

   public Attribute(){
      base.Tag = 48;
   }

   public override void EncodeTo(BerStream stream){
      BerStream buffer= new BerStream();
      s.EncodeTo(buffer);
      abm.EncodeTo(buffer);
      buffer.SetTag(base.Tag);
      stream.WriteBuffer(buffer.FinishEncoding());
   }

   protected internal override int DecodeContent(byte[] data,int offset){
      offset = s.DecodeElement(data,offset);
      if(!s.isComplete){
         return offset;
      }
      offset = abm.DecodeElement(data,offset);
      if(!abm.isComplete){
         return offset;
      }
      offset = this.DecodeEndOfContent(data,offset);
      return offset;
   }
}
}
