namespace App.Certificates{
/// <summary>
/// RelativeDistinguishedName ::= SET OF AttributeTypeAndValue.
/// </summary>
internal sealed class RelativeDistinguishedName:Asn1ConstructedElement{
   public RelativeDistinguishedName(){
      base.Tag = 49;
   }

   public override void EncodeTo(BerStream stream){
      BerStream buffer= new BerStream();
      for(int i = 0; i < Children.GetCount(); i++){
         if(!(Children.GetItem(i) is AttributeValuePair))throw new EngineException(222, "Type validation error in RelativeDistinguishedName.");
         ((AttributeValuePair)Children.GetItem(i)).EncodeTo(buffer);
      }
      buffer.SetTag(base.Tag);
      stream.WriteBuffer(buffer.FinishEncoding());
   }

   protected internal override Asn1Element CreateChildElement(){
      return new AttributeValuePair();
   }
}
}
