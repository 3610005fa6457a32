namespace App.Certificates{
/// <summary>
/// pkcs-12PbeParams ::= SEQUENCE { salt OCTET STRING, iterations INTEGER }.
/// </summary>
internal sealed class EncryptionOptions:Asn1Element{
   internal Asn1OctetString s = new Asn1OctetString();

   internal Asn1IntegerElement abs = new Asn1IntegerElement();

   public EncryptionOptions(){
      base.Tag = 48;
   }

   public override void EncodeTo(BerStream stream){
      BerStream buffer= new BerStream();
      s.EncodeTo(buffer);
      abs.EncodeTo(buffer);
      buffer.SetTag(base.Tag);
      stream.WriteBuffer(buffer.FinishEncoding());
   }

   protected internal override int DecodeContent(byte[] data,int offset){
      offset = s.DecodeElement(data,offset);
      if(!s.isComplete){
         return offset;
      }
      offset = abs.DecodeElement(data,offset);
      if(!abs.isComplete){
         return offset;
      }
      offset = this.DecodeEndOfContent(data,offset);
      return offset;
   }
}
}
