namespace App.Certificates{
/// <summary>
/// RSAPrivateKey (PKCS#1) ::= SEQUENCE { version, n, e, d, p, q, dP, dQ, qInv, otherPrimeInfos
/// OPTIONAL }. The integers keep their raw bytes; adz (the multi-prime list) is written only when
/// its keep-encoding flag is set and is read only when more content follows qInv.
/// </summary>
internal sealed class RsaPrivateKeyEncoder:Asn1Element{
   internal Asn1IntegerElement s = new Asn1IntegerElement();

   internal Asn1RawIntegerElement adx = new Asn1RawIntegerElement();

   internal Asn1RawIntegerElement J = new Asn1RawIntegerElement();

   internal Asn1RawIntegerElement ady = new Asn1RawIntegerElement();

   internal Asn1RawIntegerElement p = new Asn1RawIntegerElement();

   internal Asn1RawIntegerElement w = new Asn1RawIntegerElement();

   internal Asn1RawIntegerElement f = new Asn1RawIntegerElement();

   internal Asn1RawIntegerElement g = new Asn1RawIntegerElement();

   internal Asn1RawIntegerElement u = new Asn1RawIntegerElement();

   internal Asn1IndefiniteElement adz = new Asn1IndefiniteElement();

   private int consumed = 0;

   public RsaPrivateKeyEncoder(){
      base.Tag = 48;
      adz.SetKeepEncoding(false);
   }

   public override void EncodeTo(BerStream stream){
      BerStream buffer= new BerStream();
      s.EncodeTo(buffer);
      adx.EncodeTo(buffer);
      J.EncodeTo(buffer);
      ady.EncodeTo(buffer);
      p.EncodeTo(buffer);
      w.EncodeTo(buffer);
      f.EncodeTo(buffer);
      g.EncodeTo(buffer);
      u.EncodeTo(buffer);
      if(adz.GetKeepEncoding()){
         adz.SetTag(48);
         adz.EncodeTo(buffer);
      }
      buffer.SetTag(base.Tag);
      stream.WriteBuffer(buffer.FinishEncoding());
   }

   protected internal override int DecodeContent(byte[] data,int offset){
      Asn1Element[] parts = new Asn1Element[]{s, adx, J, ady, p, w, f, g, u};
      for(int i = 0; i < parts.Length; i++){
         if(parts[i].isComplete){
            continue;
         }
         offset = parts[i].DecodeElement(data,offset);
         if(!parts[i].isComplete){
            return offset;
         }
         consumed += parts[i].headerLength + parts[i].contentLength;
      }
      if(!isIndefinite && consumed < contentLength){
         adz.SetKeepEncoding(true);
         offset = adz.DecodeElement(data,offset);
         if(!adz.isComplete){
            return offset;
         }
      }
      offset = this.DecodeEndOfContent(data,offset);
      return offset;
   }
}
}
