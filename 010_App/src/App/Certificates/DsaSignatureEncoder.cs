namespace App.Certificates{
/// <summary>
/// Dss-Sig-Value ::= SEQUENCE { r INTEGER, s INTEGER }, the DSA signature of a certificate.
/// </summary>
internal sealed class DsaSignatureEncoder:Asn1Element{
   internal Asn1RawIntegerElement s = new Asn1RawIntegerElement();

   internal Asn1RawIntegerElement J = new Asn1RawIntegerElement();

   public DsaSignatureEncoder(){
      base.Tag = 48;
   }

   public override void EncodeTo(BerStream stream){
      BerStream buffer= new BerStream();
      s.EncodeTo(buffer);
      J.EncodeTo(buffer);
      buffer.SetTag(base.Tag);
      stream.WriteBuffer(buffer.FinishEncoding());
   }

   protected internal override int DecodeContent(byte[] data,int offset){
      offset = s.DecodeElement(data,offset);
      if(!s.isComplete){
         return offset;
      }
      offset = J.DecodeElement(data,offset);
      if(!J.isComplete){
         return offset;
      }
      offset = this.DecodeEndOfContent(data,offset);
      return offset;
   }
}
}
