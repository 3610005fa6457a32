namespace App.Certificates{
/// <summary>
/// IssuerAndSerialNumber ::= SEQUENCE { issuer Name, serialNumber INTEGER }, which names a
/// certificate inside PKCS#7 recipient and signer infos.
/// </summary>
internal sealed class IssuerAndSerialNumber:Asn1Element{
   internal X500Name Issuer = new X500Name();

   internal CertificateSerialNumber SerialNumber = new CertificateSerialNumber();

   public IssuerAndSerialNumber(){
      base.Tag = 48;
   }

   public override void EncodeTo(BerStream stream){
      BerStream buffer= new BerStream();
      Issuer.EncodeTo(buffer);
      SerialNumber.EncodeTo(buffer);
      buffer.SetTag(base.Tag);
      stream.WriteBuffer(buffer.FinishEncoding());
   }

   protected internal override int DecodeContent(byte[] data,int offset){
      offset = Issuer.DecodeElement(data,offset);
      if(!Issuer.isComplete){
         return offset;
      }
      offset = SerialNumber.DecodeElement(data,offset);
      if(!SerialNumber.isComplete){
         return offset;
      }
      offset = this.DecodeEndOfContent(data,offset);
      return offset;
   }
}
}
