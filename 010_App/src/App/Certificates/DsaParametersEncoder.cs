namespace App.Certificates{
/// <summary>
/// Dss-Parms ::= SEQUENCE { p INTEGER, q INTEGER, g INTEGER }, the DSA domain parameters of an
/// algorithm identifier. The integers keep their raw bytes.
/// </summary>
internal sealed class DsaParametersEncoder:Asn1Element{
   internal Asn1RawIntegerElement s = new Asn1RawIntegerElement();

   internal Asn1RawIntegerElement J = new Asn1RawIntegerElement();

   internal Asn1RawIntegerElement aec = new Asn1RawIntegerElement();

   public DsaParametersEncoder(){
      base.Tag = 48;
   }

   public override void EncodeTo(BerStream stream){
      BerStream buffer= new BerStream();
      s.EncodeTo(buffer);
      J.EncodeTo(buffer);
      aec.EncodeTo(buffer);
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
      offset = aec.DecodeElement(data,offset);
      if(!aec.isComplete){
         return offset;
      }
      offset = this.DecodeEndOfContent(data,offset);
      return offset;
   }
}
}
