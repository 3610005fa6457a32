namespace App.Certificates{
/// <summary>
/// A SET OF attributes (Attribute): the signed attributes of a signer, where the owner sets the
/// implicit [0] tag, and the attributes of a PKCS#12 safe bag.
/// </summary>
internal sealed class Attributes:Asn1ConstructedElement{
   public Attributes(){
      base.Tag = 49;
   }

   public override void EncodeTo(BerStream stream){
      BerStream buffer= new BerStream();
      for(int i = 0; i < Children.GetCount(); i++){
         if(!(Children.GetItem(i) is Attribute))throw new EngineException(222, "Type validation error in Attributes.");
         ((Attribute)Children.GetItem(i)).EncodeTo(buffer);
      }
      buffer.SetTag(base.Tag);
      stream.WriteBuffer(buffer.FinishEncoding());
   }

   protected internal override Asn1Element CreateChildElement(){
      return new Attribute();
   }
}
}
