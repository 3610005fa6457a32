namespace App.Certificates{
/// <summary>
/// The SET OF values of one attribute. The values may be of any type; each keeps the tag it was
/// decoded with, so a reader checks the tag before using the content.
/// </summary>
internal sealed class AttributeValueSet:Asn1ConstructedElement{
   public AttributeValueSet(){
      base.Tag = 49;
   }

   public override void EncodeTo(BerStream stream){
      BerStream buffer= new BerStream();
      for(int i = 0; i < Children.GetCount(); i++){
         ((Asn1Element)Children.GetItem(i)).EncodeTo(buffer);
      }
      buffer.SetTag(base.Tag);
      stream.WriteBuffer(buffer.FinishEncoding());
   }

   protected internal override Asn1Element CreateChildElement(){
      return new Asn1IndefiniteElement();
   }
}
}
