namespace App.Certificates{
/// <summary>
/// MacData ::= SEQUENCE { mac DigestInfo, macSalt OCTET STRING, iterations INTEGER DEFAULT 1 }.
/// The iteration count is written only when its keep-encoding flag is set, and is read only when
/// more content follows the salt.
/// </summary>
internal sealed class EncryptedDataInfo:Asn1Element{
   internal DigestAlgorithmWithNull s = new DigestAlgorithmWithNull();

   internal Asn1OctetString abg = new Asn1OctetString();

   internal Asn1IntegerElement abh = new Asn1IntegerElement();

   public EncryptedDataInfo(){
      base.Tag = 48;
   }

   public override void EncodeTo(BerStream stream){
      BerStream buffer= new BerStream();
      s.EncodeTo(buffer);
      abg.EncodeTo(buffer);
      if(abh.GetKeepEncoding()){
         abh.EncodeTo(buffer);
      }
      buffer.SetTag(base.Tag);
      stream.WriteBuffer(buffer.FinishEncoding());
   }

   protected internal override int DecodeContent(byte[] data,int offset){
      offset = s.DecodeElement(data,offset);
      if(!s.isComplete){
         return offset;
      }
      offset = abg.DecodeElement(data,offset);
      if(!abg.isComplete){
         return offset;
      }
      int used = s.headerLength + s.contentLength + abg.headerLength + abg.contentLength;
      abh.SetKeepEncoding(!isIndefinite && used < contentLength);
      if(abh.GetKeepEncoding()){
         offset = abh.DecodeElement(data,offset);
         if(!abh.isComplete){
            return offset;
         }
      }
      offset = this.DecodeEndOfContent(data,offset);
      return offset;
   }
}
}
