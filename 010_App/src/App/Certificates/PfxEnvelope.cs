namespace App.Certificates{
/// <summary>
/// PFX ::= SEQUENCE { version INTEGER (3), authSafe ContentInfo, macData MacData OPTIONAL }.
/// </summary>
internal sealed class PfxEnvelope:Asn1Element{
   internal Asn1IntegerElement s = new Asn1IntegerElement();

   internal ContentInfoSelector abd = new ContentInfoSelector();

   internal EncryptedDataInfo abe = null;

   public PfxEnvelope(){
      base.Tag = 48;
   }

   public override void EncodeTo(BerStream stream){
      BerStream buffer= new BerStream();
      s.EncodeTo(buffer);
      abd.EncodeTo(buffer);
      if(abe != null){
         abe.EncodeTo(buffer);
      }
      buffer.SetTag(base.Tag);
      stream.WriteBuffer(buffer.FinishEncoding());
   }

   protected internal override int DecodeContent(byte[] data,int offset){
      offset = s.DecodeElement(data,offset);
      if(!s.isComplete){
         return offset;
      }
      offset = abd.DecodeElement(data,offset);
      if(!abd.isComplete){
         return offset;
      }
      int used = s.headerLength + s.contentLength + abd.headerLength + abd.contentLength;
      if(abe == null && !isIndefinite && used < contentLength){
         abe = new EncryptedDataInfo();
      }
      if(abe != null){
         offset = abe.DecodeElement(data,offset);
         if(!abe.isComplete){
            return offset;
         }
      }
      offset = this.DecodeEndOfContent(data,offset);
      return offset;
   }
}
}
