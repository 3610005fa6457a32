namespace App.Certificates{
/// <summary>
/// AuthenticatedSafe ::= SEQUENCE OF ContentInfo; each content is plain data or encrypted data
/// holding SafeContents.
/// </summary>
internal sealed class AuthSafeList:Asn1ConstructedElement{
   public AuthSafeList(){
      base.Tag = 48;
   }

   public override void EncodeTo(BerStream stream){
      BerStream buffer= new BerStream();
      for(int i = 0; i < Children.GetCount(); i++){
         if(!(Children.GetItem(i) is ContentInfoSelector))throw new EngineException(222, "Type validation error in AuthenticatedSafe.");
         ((ContentInfoSelector)Children.GetItem(i)).EncodeTo(buffer);
      }
      buffer.SetTag(base.Tag);
      stream.WriteBuffer(buffer.FinishEncoding());
   }

   protected internal override Asn1Element CreateChildElement(){
      return new ContentInfoSelector();
   }
}
}
