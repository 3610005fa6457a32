namespace App.Certificates{
/// <summary>
/// A SEQUENCE OF object identifiers; the certificate policies are read and written as this list.
/// </summary>
internal sealed class CertificatePolicies:Asn1ConstructedElement{
   public CertificatePolicies(){
      base.Tag = 48;
   }

   public override void EncodeTo(BerStream stream){
      BerStream buffer= new BerStream();
      for(int i = 0; i < Children.GetCount(); i++){
         if(!(Children.GetItem(i) is Asn1ObjectIdentifier))throw new EngineException(222, "Type validation error in CertificatePolicies.");
         ((Asn1ObjectIdentifier)Children.GetItem(i)).EncodeTo(buffer);
      }
      buffer.SetTag(base.Tag);
      stream.WriteBuffer(buffer.FinishEncoding());
   }

   protected internal override Asn1Element CreateChildElement(){
      return new Asn1ObjectIdentifier();
   }
}
}
