namespace App.Certificates{
/// <summary>
/// SafeBag ::= SEQUENCE { bagId OBJECT IDENTIFIER, bagValue [0] EXPLICIT ANY, bagAttributes SET OF
/// Attribute OPTIONAL }. A shrouded key bag is read into a KeyBag and a certificate bag into a
/// CertBagValue; other bags keep their value as a plain element. The attribute set is written only
/// when it holds attributes.
/// </summary>
internal sealed class SafeBagEntry:Asn1Element{
   internal Asn1ObjectIdentifier s = new Asn1ObjectIdentifier();

   internal ExplicitTaggedObject abj = new ExplicitTaggedObject(160);

   internal Attributes abk = new Attributes();

   public SafeBagEntry(){
      base.Tag = 48;
   }

   public override void EncodeTo(BerStream stream){
      BerStream buffer= new BerStream();
      s.EncodeTo(buffer);
      abj.EncodeTo(buffer);
      if(abk.Children.GetCount() > 0){
         abk.EncodeTo(buffer);
      }
      buffer.SetTag(base.Tag);
      stream.WriteBuffer(buffer.FinishEncoding());
   }

   protected internal override int DecodeContent(byte[] data,int offset){
      offset = s.DecodeElement(data,offset);
      if(!s.isComplete){
         return offset;
      }
      if(!abj.isComplete){
         if(OidCatalog.Jf.Equals(s.Identifier)){
            offset = abj.DecodeWith(data,offset,new KeyBag());
         }else if(OidCatalog.Jg.Equals(s.Identifier)){
            offset = abj.DecodeWith(data,offset,new CertBagValue());
         }else {
            offset = abj.DecodeElement(data,offset);
         }
         if(!abj.isComplete){
            return offset;
         }
      }
      int used = s.headerLength + s.contentLength + abj.headerLength + abj.contentLength;
      if(!isIndefinite && used < contentLength){
         offset = abk.DecodeElement(data,offset);
         if(!abk.isComplete){
            return offset;
         }
      }
      offset = this.DecodeEndOfContent(data,offset);
      return offset;
   }
}
}
