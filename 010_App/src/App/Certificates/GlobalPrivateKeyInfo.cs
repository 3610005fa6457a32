/// <summary>
/// PrivateKeyInfo (PKCS#8) ::= SEQUENCE { version INTEGER, privateKeyAlgorithm
/// AlgorithmIdentifier, privateKey OCTET STRING, attributes [0] IMPLICIT Attributes OPTIONAL }.
/// The callers name it global::PrivateKeyInfo, apart from the PrivateKeyInfo key interface of
/// App.Certificates, so it stands in the global namespace. abp (the attributes) is written only
/// when its keep-encoding flag is set, and is read only when more content follows the key.
/// </summary>
internal sealed class PrivateKeyInfo:App.Certificates.Asn1Element{
   internal App.Certificates.Asn1IntegerElement s = new App.Certificates.Asn1IntegerElement();

   internal App.Certificates.BerConstructedBase abn = new App.Certificates.BerConstructedBase();

   internal App.Certificates.Asn1OctetString abo = new App.Certificates.Asn1OctetString();

   internal App.Certificates.Asn1IndefiniteElement abp = new App.Certificates.Asn1IndefiniteElement();

   private bool attributesChecked = false;

   public PrivateKeyInfo(){
      base.Tag = 48;
      abp.SetKeepEncoding(false);
   }

   public override void EncodeTo(App.Certificates.BerStream stream){
      App.Certificates.BerStream buffer= new App.Certificates.BerStream();
      s.EncodeTo(buffer);
      abn.EncodeTo(buffer);
      abo.EncodeTo(buffer);
      if(abp.GetKeepEncoding()){
         abp.SetTag(160);
         abp.EncodeTo(buffer);
      }
      buffer.SetTag(base.Tag);
      stream.WriteBuffer(buffer.FinishEncoding());
   }

   protected internal override int DecodeContent(byte[] data,int offset){
      offset = s.DecodeElement(data,offset);
      if(!s.isComplete){
         return offset;
      }
      offset = abn.DecodeElement(data,offset);
      if(!abn.isComplete){
         return offset;
      }
      offset = abo.DecodeElement(data,offset);
      if(!abo.isComplete){
         return offset;
      }
      if(!attributesChecked){
         // The attributes are present only when the sequence has more content than the three
         // required fields.
         int used = s.headerLength + s.contentLength + abn.headerLength + abn.contentLength + abo.headerLength + abo.contentLength;
         abp.SetKeepEncoding(!isIndefinite && used < contentLength);
         attributesChecked = true;
      }
      if(abp.GetKeepEncoding()){
         offset = abp.DecodeElement(data,offset);
         if(!abp.isComplete){
            return offset;
         }
      }
      offset = this.DecodeEndOfContent(data,offset);
      return offset;
   }
}
