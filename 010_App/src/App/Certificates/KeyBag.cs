namespace App.Certificates{
/// <summary>
/// EncryptedPrivateKeyInfo ::= SEQUENCE { encryptionAlgorithm AlgorithmIdentifier, encryptedData
/// OCTET STRING }: the value of a PKCS#12 pkcs8ShroudedKeyBag. The algorithm parameters are the
/// PKCS#12 PBE parameters (EncryptionOptions).
/// </summary>
internal sealed class KeyBag:Asn1Element{
   internal BerConstructedBase s = new BerConstructedBase();

   internal Asn1OctetString abr = new Asn1OctetString();

   public KeyBag(){
      base.Tag = 48;
   }

   public override void EncodeTo(BerStream stream){
      BerStream buffer= new BerStream();
      s.EncodeTo(buffer);
      abr.EncodeTo(buffer);
      buffer.SetTag(base.Tag);
      stream.WriteBuffer(buffer.FinishEncoding());
   }

   protected internal override int DecodeContent(byte[] data,int offset){
      offset = s.DecodeElement(data,offset);
      if(!s.isComplete){
         return offset;
      }
      offset = abr.DecodeElement(data,offset);
      if(!abr.isComplete){
         return offset;
      }
      offset = this.DecodeEndOfContent(data,offset);
      return offset;
   }
}
}
