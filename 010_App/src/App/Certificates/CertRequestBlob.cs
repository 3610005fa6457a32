namespace App.Certificates{
/// <summary>
/// CertificationRequest (PKCS#10) ::= SEQUENCE { certificationRequestInfo, signatureAlgorithm
/// AlgorithmIdentifier, signature BIT STRING }: the "NEW CERTIFICATE REQUEST" that Certmgr writes
/// and signs certificates from.
/// </summary>
internal sealed class CertRequestBlob:Asn1Element{
   internal CertRequestInfo s = new CertRequestInfo();

   internal BerConstructedBase aed = new BerConstructedBase();

   internal Asn1BitString aee = new Asn1BitString();

   public CertRequestBlob(){
      base.Tag = 48;
   }

   public override void EncodeTo(BerStream stream){
      BerStream buffer= new BerStream();
      s.EncodeTo(buffer);
      aed.EncodeTo(buffer);
      aee.EncodeTo(buffer);
      buffer.SetTag(base.Tag);
      stream.WriteBuffer(buffer.FinishEncoding());
   }

   protected internal override int DecodeContent(byte[] data,int offset){
      offset = s.DecodeElement(data,offset);
      if(!s.isComplete){
         return offset;
      }
      offset = aed.DecodeElement(data,offset);
      if(!aed.isComplete){
         return offset;
      }
      offset = aee.DecodeElement(data,offset);
      if(!aee.isComplete){
         return offset;
      }
      offset = this.DecodeEndOfContent(data,offset);
      return offset;
   }
}
}
