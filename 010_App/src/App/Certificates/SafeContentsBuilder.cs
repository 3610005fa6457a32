namespace App.Certificates{
/// <summary>
/// SafeContents ::= SEQUENCE OF SafeBag.
/// </summary>
internal sealed class SafeContentsBuilder:Asn1ConstructedElement{
   public SafeContentsBuilder(){
      base.Tag = 48;
   }

   public override void EncodeTo(BerStream stream){
      BerStream buffer= new BerStream();
      for(int i = 0; i < Children.GetCount(); i++){
         if(!(Children.GetItem(i) is SafeBagEntry))throw new EngineException(222, "Type validation error in SafeContents.");
         ((SafeBagEntry)Children.GetItem(i)).EncodeTo(buffer);
      }
      buffer.SetTag(base.Tag);
      stream.WriteBuffer(buffer.FinishEncoding());
   }

   protected internal override Asn1Element CreateChildElement(){
      return new SafeBagEntry();
   }
}
}
