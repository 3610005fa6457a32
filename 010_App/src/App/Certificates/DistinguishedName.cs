namespace App.Certificates{
/// <summary>
/// RDNSequence ::= SEQUENCE OF RelativeDistinguishedName, in the order the names are written in
/// the certificate.
/// </summary>
internal sealed class DistinguishedName:Asn1ConstructedElement{
   public DistinguishedName(){
      base.Tag = 48;
   }

   public override void EncodeTo(BerStream stream){
      BerStream buffer= new BerStream();
      for(int i = 0; i < Children.GetCount(); i++){
         if(!(Children.GetItem(i) is RelativeDistinguishedName))throw new EngineException(222, "Type validation error in RDNSequence.");
         ((RelativeDistinguishedName)Children.GetItem(i)).EncodeTo(buffer);
      }
      buffer.SetTag(base.Tag);
      stream.WriteBuffer(buffer.FinishEncoding());
   }

   protected internal override Asn1Element CreateChildElement(){
      return new RelativeDistinguishedName();
   }
}
}
