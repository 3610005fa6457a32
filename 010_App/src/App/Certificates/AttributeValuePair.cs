namespace App.Certificates{
/// <summary>
/// AttributeTypeAndValue ::= SEQUENCE { type OBJECT IDENTIFIER, value ANY }, one part of a
/// distinguished name such as CN=name. The value keeps the string tag it was decoded or built with.
/// </summary>
internal sealed class AttributeValuePair:Asn1Element{
   internal Asn1ObjectIdentifier s = new Asn1ObjectIdentifier();

   internal Asn1IndefiniteElement abu = new Asn1IndefiniteElement();

   public AttributeValuePair(){
      base.Tag = 48;
   }

   public override void EncodeTo(BerStream stream){
      BerStream buffer= new BerStream();
      s.EncodeTo(buffer);
      abu.EncodeTo(buffer);
      buffer.SetTag(base.Tag);
      stream.WriteBuffer(buffer.FinishEncoding());
   }

   protected internal override int DecodeContent(byte[] data,int offset){
      offset = s.DecodeElement(data,offset);
      if(!s.isComplete){
         return offset;
      }
      offset = abu.DecodeElement(data,offset);
      if(!abu.isComplete){
         return offset;
      }
      offset = this.DecodeEndOfContent(data,offset);
      return offset;
   }
}
}
