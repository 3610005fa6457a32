/*
 * Defines BER element classes for nested signed-data, content-info, certificate, public-key and
 * extension structures, each built from child element fields that are created up front. EncodeTo
 * writes the children in field order into a scratch BerStream, then wraps that buffer in the
 * element's own tag and writes it to the caller's stream. DecodeContent reads the children in the
 * same order and returns the current offset as soon as one is incomplete. Per-instance "checked"
 * flags record presence tests for optional fields, so a later call resumes without repeating them.
 * ContentInfoSelector picks the inner type from an object identifier and passes an IOctetSink
 * down, so octet-string content goes to the sink instead of being stored. Tag 49 lists create one
 * child per member through CreateChildElement.
 */
using System;


namespace App.Certificates{
/// <summary>
/// An object identifier followed by an optional body of any type. Whether the body is present is
/// decided once, during decoding, from the bytes that follow the identifier.
/// </summary>
internal class BerConstructedBase:Asn1Element{
   internal Asn1ObjectIdentifier Header = new Asn1ObjectIdentifier();
   public Asn1Element Body = new Asn1Element();
   /// <summary>
   /// Set after the first presence test, so a resumed decode keeps the earlier answer instead of
   /// testing again at a later offset.
   /// </summary>
   private bool bodyChecked = false;

   public BerConstructedBase(){
      // 48 is the universal SEQUENCE tag with the constructed bit set.
      base.Tag = 48;
      // The body accepts any tag and is assumed present until CheckEndOfContents finds no room for
      // it.
      Body.SetValidateTag(false);
      Body.SetKeepEncoding(true);
   }

   public override void EncodeTo(BerStream stream){
      BerStream buffer= new BerStream();
      Header.EncodeTo(buffer);
      // A body marked absent during decoding is left out, so the re-encoded sequence holds only
      // the identifier.
      if(Body.GetKeepEncoding()) Body.EncodeTo(buffer);
      buffer.SetTag(base.Tag);
      stream.WriteBuffer(buffer.FinishEncoding());
   }

   protected internal override int DecodeContent(byte[] data,int offset){
      offset = Header.DecodeElement(data,offset);
      // Continue only when the identifier is complete and, for an indefinite-length sequence, at
      // least two more bytes exist for the end-of-contents test. Otherwise return and wait for
      // more data.
      bool flag = Header.isComplete && (!isIndefinite || offset + 1 < data.Length);
      if(!flag){
         return offset;
      }
      flag = bodyChecked;
      if(!flag){
         // Passes the identifier's full encoded size, header plus content, which is compared with
         // this sequence's content length.
         this.CheckEndOfContents(Header.headerLength + Header.contentLength, data, offset);
      }
      flag = !Body.GetKeepEncoding();
      if(!flag){
         offset = Body.DecodeElement(data,offset);
         flag = Body.isComplete;
         if(!flag){
            return offset;
         }
         Body.AdoptTag();
      }
      // Reached with or without a body; when the body is absent, the end-of-contents handling
      // follows the identifier directly.
      offset = this.DecodeEndOfContent(data,offset);
      return offset;
   }

   /// <summary>
   /// Decides whether a body follows the identifier and records that the test has run. For
   /// indefinite length, the body is absent when the next two bytes are both zero. For definite
   /// length, it is absent when the identifier fills the whole content.
   /// </summary>
   protected internal void CheckEndOfContents(int length,byte[] data,int offset){
      bool flag = !isIndefinite;
      if(!flag){
         // Two zero bytes are the BER end-of-contents marker, so nothing comes between the
         // identifier and the end of the sequence.
         flag = (this.ReadByte(data, offset) != 0 || this.ReadByte(data, offset + 1) != 0);
         if(!flag){
            Body.SetKeepEncoding(false);
         }
      }
      else {
         // Example: with content length 13 and an identifier taking 2 + 9 = 11 bytes, 11 < 13
         // leaves 2 bytes for a body. With content length 11, no room is left and the body is
         // dropped.
         flag = length < contentLength;
         if(!flag){
            Body.SetKeepEncoding(false);
         }
      }
      bodyChecked = true;
   }
}
internal sealed class BerConstructedOptional:BerConstructedBase{
}
internal sealed class BerConstructedTagged:BerConstructedBase{
}
internal sealed class BerPrimitiveEmpty:Asn1OctetString{
}
internal sealed class BerOctetMarker:Asn1IntegerElement{
}
/// <summary>
/// A SEQUENCE of four required children: a version, an IssuerAndSerialNumber, an identifier with
/// optional body, and an octet string.
/// </summary>
internal sealed class KeyTransRecipientInfo:Asn1Element{
   internal BerOctetMarker Version = new BerOctetMarker();

   internal IssuerAndSerialNumber DataSegment = new IssuerAndSerialNumber();

   internal BerConstructedOptional Extras = new BerConstructedOptional();

   internal BerPrimitiveEmpty Marker = new BerPrimitiveEmpty();

   public KeyTransRecipientInfo(){
      base.Tag = 48;
   }

   /// <summary>
   /// Children are written in declaration order, which must match the order DecodeContent reads
   /// them.
   /// </summary>
   public override void EncodeTo(BerStream stream){
      BerStream buffer= new BerStream();
      Version.EncodeTo(buffer);
      DataSegment.EncodeTo(buffer);
      Extras.EncodeTo(buffer);
      Marker.EncodeTo(buffer);
      buffer.SetTag(base.Tag);
      stream.WriteBuffer(buffer.FinishEncoding());
   }

   protected internal override int DecodeContent(byte[] data,int offset){
      // Each child is decoded from the offset the previous one stopped at. An incomplete child
      // ends the call with its offset, and the rest of the children are not touched.
      offset = Version.DecodeElement(data,offset);
      bool flag = Version.isComplete;
      if(!flag){
         return offset;
      }
      offset = DataSegment.DecodeElement(data,offset);
      flag = DataSegment.isComplete;
      if(!flag){
         return offset;
      }
      offset = Extras.DecodeElement(data,offset);
      flag = Extras.isComplete;
      if(!flag){
         return offset;
      }
      offset = Marker.DecodeElement(data,offset);
      flag = Marker.isComplete;
      if(!flag){
         return offset;
      }
      offset = this.DecodeEndOfContent(data,offset);
      return offset;
   }
}
internal sealed class BerIntegerPrimitive:Asn1ObjectIdentifier{
}
/// <summary>
/// A SET (tag 49) whose members are all KeyTransRecipientInfo.
/// </summary>
internal sealed class ContentInfoList:Asn1ConstructedElement{

   public ContentInfoList(){
      base.Tag = 49;
   }

   public override void EncodeTo(BerStream stream){
      BerStream buffer= new BerStream();
      int i = 0;
      // Every child must be a KeyTransRecipientInfo; the first child of another type stops encoding
      // with an exception.
      while(i < Children.GetCount()){
         bool valid = Children.GetItem(i) is KeyTransRecipientInfo;
         if(!valid)throw new EngineException(222, "Type validation error in RDNSequence.");
         ((KeyTransRecipientInfo)Children.GetItem(i)).EncodeTo(buffer);
         i++;
      }
      buffer.SetTag(base.Tag);
      stream.WriteBuffer(buffer.FinishEncoding());
   }

   /// <summary>
   /// Supplies the element type that decoding creates for each member of the set.
   /// </summary>
   protected internal override Asn1Element CreateChildElement(){
      return new KeyTransRecipientInfo();
   }
}
/// <summary>
/// Three children in order: an identifier, an identifier with optional body, and an octet-string
/// payload whose tag depends on the constructor.
/// </summary>
internal sealed class TaggedCertificateSet:Asn1Element{
   internal BerIntegerPrimitive Version = new BerIntegerPrimitive();

   internal BerConstructedTagged Holder = new BerConstructedTagged();

   internal ImplicitTaggedOctets Payload;

   public TaggedCertificateSet(){
      base.Tag = 48;
      // Tag 128 is context-specific [0] in primitive form, and the payload keeps its decoded bytes
      // itself.
      Payload = new ImplicitTaggedOctets();
      Payload.SetTag(128);
   }

   public TaggedCertificateSet(IOctetSink source){
      base.Tag = 48;
      // With a sink, the payload uses tag 160, context-specific [0] in constructed form, and its
      // content bytes are written to the sink instead of being kept.
      Payload = new ImplicitTaggedOctets(source);
      Payload.SetTag(160);
   }

   public override void EncodeTo(BerStream stream){
      BerStream buffer= new BerStream();
      Version.EncodeTo(buffer);
      Holder.EncodeTo(buffer);
      Payload.EncodeTo(buffer);
      buffer.SetTag(base.Tag);
      stream.WriteBuffer(buffer.FinishEncoding());
   }

   protected internal override int DecodeContent(byte[] data,int offset){
      offset = Version.DecodeElement(data,offset);
      bool flag = Version.isComplete;
      if(!flag){
         return offset;
      }
      offset = Holder.DecodeElement(data,offset);
      flag = Holder.isComplete;
      if(!flag){
         return offset;
      }
      offset = Payload.DecodeElement(data,offset);
      flag = Payload.isComplete;
      if(!flag){
         return offset;
      }
      offset = this.DecodeEndOfContent(data,offset);
      return offset;
   }
}
/// <summary>
/// A SEQUENCE of a version, a set of recipient infos and a TaggedCertificateSet.
/// </summary>
internal sealed class SignedDataPackage:Asn1Element{
   internal BerOctetMarker Digest = new BerOctetMarker();

   internal ContentInfoList Encapsulated = new ContentInfoList();

   internal TaggedCertificateSet Certificates;

   public SignedDataPackage(){
      base.Tag = 48;
      Certificates = new TaggedCertificateSet();
   }

   public SignedDataPackage(IOctetSink source){
      base.Tag = 48;
      // The sink goes only to the certificate set's payload; the other children store their
      // decoded data normally.
      Certificates = new TaggedCertificateSet(source);
   }

   public override void EncodeTo(BerStream stream){
      BerStream buffer= new BerStream();
      Digest.EncodeTo(buffer);
      Encapsulated.EncodeTo(buffer);
      Certificates.EncodeTo(buffer);
      buffer.SetTag(base.Tag);
      stream.WriteBuffer(buffer.FinishEncoding());
   }

   protected internal override int DecodeContent(byte[] data,int offset){
      offset = Digest.DecodeElement(data,offset);
      bool flag = Digest.isComplete;
      if(!flag){
         return offset;
      }
      offset = Encapsulated.DecodeElement(data,offset);
      flag = Encapsulated.isComplete;
      if(!flag){
         return offset;
      }
      offset = Certificates.DecodeElement(data,offset);
      flag = Certificates.isComplete;
      if(!flag){
         return offset;
      }
      offset = this.DecodeEndOfContent(data,offset);
      return offset;
   }
}
/// <summary>
/// Wraps one inner element in an outer tag. The inner element is decoded by DecodeElement or
/// DecodeWith right after the outer header, not by DecodeContent.
/// </summary>
internal sealed class ExplicitTaggedObject:Asn1Element{
   internal Asn1Element Inner = null;

   public ExplicitTaggedObject(){
      // Tag 0 is only a placeholder; the other constructor or a caller must give the real outer
      // tag.
      base.Tag = 0;
   }

   public ExplicitTaggedObject(int tag){
      base.Tag = tag;
   }
   public override void EncodeTo(BerStream stream){
      BerStream buffer= new BerStream();
      // Inner must be set before encoding, or this line throws. The outer tag wraps the inner
      // element's complete encoding.
      Inner.EncodeTo(buffer);
      buffer.SetTag(base.Tag);
      stream.WriteBuffer(buffer.FinishEncoding());
   }

   public override int DecodeElement(byte[] data,int offset){
      // A completed element returns the offset unchanged, so calling it again consumes nothing.
      bool flag = !isComplete;
      if(!flag){
         return offset;
      }
      // DecodeContent below consumes nothing, so the inner element starts at the offset returned
      // here.
      offset = base.DecodeElement(data,offset);
      flag = (Inner != null);
      if(!flag){
         // With no inner type chosen, a generic Asn1Element takes whatever the outer tag contains.
         Inner = new Asn1Element();
      }
      offset = Inner.DecodeElement(data,offset);
      flag = Inner.isComplete;
      if(!flag){
         return offset;
      }
      offset = this.DecodeEndOfContent(data,offset);
      return offset;
   }

   /// <summary>
   /// Like DecodeElement, but the caller picks the inner type. The given element is used only while
   /// Inner is still null, so a resumed call keeps decoding into the element chosen on the first
   /// call and ignores the new one.
   /// </summary>
   public int DecodeWith(byte[] data,int offset,Asn1Element element){
      offset = base.DecodeElement(data,offset);
      bool flag = (Inner != null);
      if(!flag){
         Inner = element;
      }
      offset = Inner.DecodeElement(data,offset);
      flag = Inner.isComplete;
      if(!flag){
         return offset;
      }
      offset = this.DecodeEndOfContent(data,offset);
      return offset;
   }

   protected internal override int DecodeContent(byte[] data,int offset){
      // Returning the offset untouched leaves all content bytes to the inner element.
      return offset;
   }
}
/// <summary>
/// An octet string that accepts both a single definite-length value and a sequence of segments.
/// When a sink is given, the decoded bytes go to the sink instead of Content.
/// </summary>
internal sealed class ImplicitTaggedOctets:Asn1OctetString{
   internal IOctetSink Source = null;

   public ImplicitTaggedOctets(){
      base.Tag = 4;
   }

   public ImplicitTaggedOctets(IOctetSink source){
      base.Tag = 4;
      Source = source;
   }

   public override void EncodeTo(BerStream stream){
      BerStream buffer;
      // Empty content is written as a constructed, indefinite-length element with no segments.
      // Example: tag 4 becomes 4 | 32 = 36.
      if(Content.Length == 0){
         buffer = new BerStream();
         buffer.SetDefiniteLength(false);
         buffer.SetTag(base.Tag | 32);
         stream.WriteBuffer(buffer.FinishEncoding());
      }else {
         // Non-empty content uses the normal octet-string encoding.
         base.EncodeTo(stream);
      }
   }

   protected internal override int DecodeContent(byte[] data,int offset){
      int start;
      byte[] previous;
      bool flag = !isIndefinite;
      if(!flag){
         // Indefinite length means the content is a sequence of segments, each with its own
         // header. Their bytes are joined in order until the element is marked complete.
         while(!isComplete) {
            hasLength = false;
            // contentLength is read from here on as the length of the segment whose header was
            // just parsed, and start is where that segment's bytes begin.
            start = this.DecodeHeader(data,offset);
            // Keeps the whole element marked as indefinite while segment headers are read.
            isIndefinite = true;
            flag = !isComplete;
            if(!flag){
               break;
            }
            flag = hasLength;
            if(!flag){
               // The segment header was not fully available. hasLength is restored and the offset
               // of that header is returned, so the same header is read again on the next call.
               hasLength = true;
               return offset;
            }
            flag = isComplete;
            if(flag){
               break;
            }
            // A segment is used only if it has a nonzero tag byte and at least one byte follows
            // its content. Otherwise the call returns at the segment header and waits for more
            // data.
            flag = (tagByte > 0) && (start + contentLength < data.Length);
            if(!flag){
               return offset;
            }
            flag = Source == null;
            if(!flag){
               Source.Write(data,start,contentLength);
            }
            else {
               // Appends the segment to what has been collected so far. Example: 3 stored bytes
               // plus a 5-byte segment give a new 8-byte Content, with the old bytes first.
               previous = ByteSegments.kt(Content);
               Content = new byte[previous.Length + contentLength];
               ArrayHelper.Copy(previous,0,Content,0,previous.Length);
               ArrayHelper.Copy(data,start,Content,previous.Length,contentLength);
            }
            // The next iteration reads the header right after this segment's content.
            offset = start + contentLength;
         }
      }
      else {
         // Definite length: the whole content must already be in the buffer, or the call returns
         // without consuming anything.
         flag = (hasLength) && (offset + contentLength <= data.Length);
         if(!flag){
            return offset;
         }
         flag = Source == null;
         if(!flag){
            Source.Write(data,offset,contentLength);
         }
         else {
            // Copies exactly contentLength bytes starting at offset, replacing any earlier
            // Content.
            Content = ByteSegments.CopyRange(data,offset,contentLength);
         }
         offset+=contentLength;
      }
      offset = this.DecodeEndOfContent(data,offset);
      return offset;
   }
}
/// <summary>
/// A content-type identifier followed by an optional explicit [0] value. The identifier decides
/// which element type decodes the value.
/// </summary>
internal sealed class ContentInfoSelector:Asn1Element{
   internal BerIntegerPrimitive Header = new BerIntegerPrimitive();

   internal ExplicitTaggedObject Alternative = new ExplicitTaggedObject(160);

   /// <summary>
   /// Passed to each inner element type that accepts a sink, so their content bytes are written
   /// there.
   /// </summary>
   private IOctetSink source;

   public ContentInfoSelector(){
      base.Tag = 48;
   }

   public ContentInfoSelector(IOctetSink source){
      this.source = source;
      base.Tag = 48;
   }

   public override void EncodeTo(BerStream stream){
      BerStream buffer= new BerStream();
      Header.EncodeTo(buffer);
      // The explicit value is written only when it was present or has been left enabled.
      if(Alternative.GetKeepEncoding()) Alternative.EncodeTo(buffer);
      buffer.SetTag(base.Tag);
      stream.WriteBuffer(buffer.FinishEncoding());
   }

   protected internal override int DecodeContent(byte[] data,int offset){
      offset = Header.DecodeElement(data,offset);
      int end;
      bool flag = Header.isComplete;
      if(!flag){
         return offset;
      }
      // The identifier's full encoded size, compared below with this sequence's content length to
      // see whether a value follows.
      end = Header.headerLength + Header.contentLength;
      flag = !isIndefinite;
      if(!flag){
         // Two bytes are needed for the end-of-contents test; with fewer, decoding waits.
         flag = offset + 1 < data.Length;
         if(!flag){
            return offset;
         }
         // A zero pair right after the identifier means the value is absent.
         flag = (this.ReadByte(data, offset) != 0 || this.ReadByte(data, offset + 1) != 0);
         if(!flag){
            Alternative.SetKeepEncoding(false);
         }
      }
      else {
         // Example: content length 11 with an 11-byte identifier leaves no room, so the value is
         // absent. Content length 40 leaves 29 bytes for it.
         flag = end < contentLength;
         if(!flag){
            Alternative.SetKeepEncoding(false);
         }
      }
      flag = !Alternative.GetKeepEncoding();
      if(!flag){
         // The identifier is compared in turn with five OidCatalog values, and each match decodes
         // the value into a different element type. The sink is passed to every choice except
         // TaggedCertificateWrapper.
         flag = !Header.Identifier.Equals(OidCatalog.t);
         if(!flag){
            offset = Alternative.DecodeWith(data,offset,new SignedDataPackage(source));
         }
         else {
            flag = !Header.Identifier.Equals(OidCatalog.n);
            if(!flag){
               offset = Alternative.DecodeWith(data,offset,new SignedDataBody(source));
            }
            else {
               flag = !Header.Identifier.Equals(OidCatalog.O);
               if(!flag){
                  offset = Alternative.DecodeWith(data,offset,new ImplicitTaggedOctets(source));
               }
               else {
                  flag = !Header.Identifier.Equals(OidCatalog.c);
                  if(!flag){
                     offset = Alternative.DecodeWith(data,offset,new EncapContentInfo(source));
                  }
                  else {
                     flag = !Header.Identifier.Equals(OidCatalog.A);
                     if(!flag){
                        offset = Alternative.DecodeWith(data,offset,new TaggedCertificateWrapper());
                     }
                     else {
                        // An identifier matching none of the five stops decoding with an
                        // exception, even though the value itself would be well formed.
                        throw new EngineException(224, "Unrecognized Content-Type object identifier " + Header.Identifier);
                     }
                  }
               }
            }
         }
      }
      // Finished when the value is absent, or when it is present and fully decoded.
      flag = (!Alternative.GetKeepEncoding()) || Alternative.isComplete;
      if(!flag){
         return offset;
      }
      offset = this.DecodeEndOfContent(data,offset);
      return offset;
   }
}
/// <summary>
/// A SEQUENCE of two raw integers, decoded in order. SubjectPublicKeyInfoHolder uses it to decode
/// key bytes taken from a bit string.
/// </summary>
internal sealed class RsaPublicKeySequence:Asn1Element{
   internal Asn1RawIntegerElement Modulus = new Asn1RawIntegerElement();

   internal Asn1RawIntegerElement Exponent = new Asn1RawIntegerElement();

   public RsaPublicKeySequence(){
      base.Tag = 48;
   }

   public override void EncodeTo(BerStream stream){
      BerStream buffer= new BerStream();
      Modulus.EncodeTo(buffer);
      Exponent.EncodeTo(buffer);
      buffer.SetTag(base.Tag);
      stream.WriteBuffer(buffer.FinishEncoding());
   }

   protected internal override int DecodeContent(byte[] data,int offset){
      offset = Modulus.DecodeElement(data,offset);
      bool flag = Modulus.isComplete;
      if(!flag){
         return offset;
      }
      offset = Exponent.DecodeElement(data,offset);
      flag = Exponent.isComplete;
      if(!flag){
         return offset;
      }
      offset = this.DecodeEndOfContent(data,offset);
      return offset;
   }
}
/// <summary>
/// A SEQUENCE of two Asn1UtcTimeElement values, decoded in order. TbsCertificate uses it as its
/// Validity field.
/// </summary>
internal sealed class DsaPublicKeySequence:Asn1Element{
   internal Asn1UtcTimeElement Prime = new Asn1UtcTimeElement();

   internal Asn1UtcTimeElement Generator = new Asn1UtcTimeElement();

   public DsaPublicKeySequence(){
      base.Tag = 48;
   }

   public override void EncodeTo(BerStream stream){
      BerStream buffer= new BerStream();
      Prime.EncodeTo(buffer);
      Generator.EncodeTo(buffer);
      buffer.SetTag(base.Tag);
      stream.WriteBuffer(buffer.FinishEncoding());
   }

   protected internal override int DecodeContent(byte[] data,int offset){
      offset = Prime.DecodeElement(data,offset);
      bool flag = Prime.isComplete;
      if(!flag){
         return offset;
      }
      offset = Generator.DecodeElement(data,offset);
      flag = Generator.isComplete;
      if(!flag){
         return offset;
      }
      offset = this.DecodeEndOfContent(data,offset);
      return offset;
   }
}
/// <summary>
/// An algorithm identifier and a bit string. After decoding, the bit string's bytes are decoded
/// again into KeyValue, with the element type chosen by the algorithm identifier.
/// </summary>
internal sealed class SubjectPublicKeyInfoHolder:Asn1Element{
   internal BerConstructedBase Algorithm = new BerConstructedBase();

   internal Asn1BitString PublicKeyBits = new Asn1BitString();

   /// <summary>
   /// Filled only by decoding. EncodeTo does not write it; the key is re-encoded from
   /// PublicKeyBits.
   /// </summary>
   internal Asn1Element KeyValue = null;

   public SubjectPublicKeyInfoHolder(){
      base.Tag = 48;
   }

   public override void EncodeTo(BerStream stream){
      BerStream buffer= new BerStream();
      Algorithm.EncodeTo(buffer);
      PublicKeyBits.EncodeTo(buffer);
      buffer.SetTag(base.Tag);
      stream.WriteBuffer(buffer.FinishEncoding());
   }

   protected internal override int DecodeContent(byte[] data,int offset){
      offset = Algorithm.DecodeElement(data,offset);
      bool flag = Algorithm.isComplete;
      if(!flag){
         return offset;
      }
      offset = PublicKeyBits.DecodeElement(data,offset);
      flag = PublicKeyBits.isComplete;
      if(!flag){
         return offset;
      }
      // The first byte of BIT STRING content is the count of unused bits. Only whole-byte keys,
      // with a count of zero, are accepted.
      flag = PublicKeyBits.Content[0] == 0;
      if(!flag){
         throw new EngineException(225, "Unrecognized public key format.");
      }
      // Drops that count byte. Example: content 00 30 0D ... gives key bytes 30 0D ..., which
      // start a SEQUENCE.
      byte[] keyBytes = new byte[PublicKeyBits.Content.Length - 1];
      ArrayHelper.Copy(PublicKeyBits.Content,1,keyBytes,0,keyBytes.Length);
      // Only two algorithm identifiers are handled, each with its own key element type; any other
      // identifier throws.
      flag = !Algorithm.Header.Identifier.Equals(OidCatalog.k);
      if(!flag){
         KeyValue = new RsaPublicKeySequence();
         // Decodes from the start of the copied bytes. The returned offset is not used, so
         // completeness is not checked here.
         KeyValue.DecodeElement(keyBytes,0);
      }
      else {
         flag = !Algorithm.Header.Identifier.Equals(OidCatalog.s);
         if(!flag){
            KeyValue = new Asn1RawIntegerElement();
            KeyValue.DecodeElement(keyBytes,0);
         }
         else {
            throw new EngineException(225, "Unrecognized public key format.");
         }
      }
      offset = this.DecodeEndOfContent(data,offset);
      return offset;
   }
}
/// <summary>
/// Seven required children between an optional explicit [0] version and three optional trailing
/// fields tagged [1] to [3]. Each optional field is detected by its first tag byte.
/// </summary>
internal sealed class TbsCertificate:Asn1Element{
   internal ExplicitTaggedObject Tag0 = new ExplicitTaggedObject(160);

   internal CertificateSerialNumber SerialNumber = new CertificateSerialNumber();

   internal BerConstructedBase Info = new BerConstructedBase();

   internal X500Name Issuer = new X500Name();

   internal DsaPublicKeySequence Validity = new DsaPublicKeySequence();

   internal X500Name Subject = new X500Name();

   internal SubjectPublicKeyInfoHolder SubjectPublicKeyInfo = new SubjectPublicKeyInfoHolder();

   internal Asn1IndefiniteElement Tagged1 = new Asn1IndefiniteElement();

   internal Asn1IndefiniteElement Tagged2 = new Asn1IndefiniteElement();

   internal Asn1IndefiniteElement Tagged3 = new Asn1IndefiniteElement();

   /// <summary>
   /// One flag per trailing field, so its presence test runs only once even when decoding is
   /// resumed.
   /// </summary>
   private bool tagged1Checked = false;

   private bool tagged2Checked = false;

   private bool tagged3Checked = false;

   public TbsCertificate(){
      base.Tag = 48;
      Tagged1.SetTag(161);
      Tagged2.SetTag(162);
      Tagged3.SetTag(163);
      // The trailing fields start out absent, and only a matching tag byte found during decoding
      // turns them on.
      Tagged1.SetKeepEncoding(false);
      Tagged2.SetKeepEncoding(false);
      Tagged3.SetKeepEncoding(false);
      // The explicit [0] wrapper holds the version value.
      Tag0.Inner = new BerOctetMarker();
   }

   public override void EncodeTo(BerStream stream){
      BerStream buffer= new BerStream();
      // The version wrapper is written only when decoding found it or it was never switched off.
      bool flag = !Tag0.keepEncoding;
      if(!flag){
         Tag0.EncodeTo(buffer);
      }
      SerialNumber.EncodeTo(buffer);
      Info.EncodeTo(buffer);
      Issuer.EncodeTo(buffer);
      Validity.EncodeTo(buffer);
      Subject.EncodeTo(buffer);
      SubjectPublicKeyInfo.EncodeTo(buffer);
      buffer.SetTag(base.Tag);
      flag = !Tagged1.GetKeepEncoding();
      if(!flag){
         // Tags are set again before writing, so the fields come out as [1], [2] and [3] whatever
         // tag they held before.
         Tagged1.SetTag(161);
         Tagged1.EncodeTo(buffer);
      }
      flag = !Tagged2.GetKeepEncoding();
      if(!flag){
         Tagged2.SetTag(162);
         Tagged2.EncodeTo(buffer);
      }
      flag = !Tagged3.GetKeepEncoding();
      if(!flag){
         Tagged3.SetTag(163);
         Tagged3.EncodeTo(buffer);
      }
      stream.WriteBuffer(buffer.FinishEncoding());
   }

   protected internal override int DecodeContent(byte[] data,int offset){
      // At least one byte is needed to see whether the optional version is present.
      bool flag = offset < data.Length;
      if(!flag){
         return offset;
      }
      // 160 is context-specific [0], constructed: the explicit version wrapper.
      flag = !(this.ReadByte(data, offset) == 160);
      if(!flag){
         offset = Tag0.DecodeElement(data,offset);
      }
      else {
         // Without the wrapper, the same byte starts the serial number, and the version is marked
         // absent so it is not re-encoded.
         Tag0.SetKeepEncoding(false);
      }
      offset = SerialNumber.DecodeElement(data,offset);
      flag = SerialNumber.isComplete;
      if(!flag){
         return offset;
      }
      offset = Info.DecodeElement(data,offset);
      flag = Info.isComplete;
      if(!flag){
         return offset;
      }
      offset = Issuer.DecodeElement(data,offset);
      flag = Issuer.isComplete;
      if(!flag){
         return offset;
      }
      offset = Validity.DecodeElement(data,offset);
      flag = Validity.isComplete;
      if(!flag){
         return offset;
      }
      offset = Subject.DecodeElement(data,offset);
      flag = Subject.isComplete;
      if(!flag){
         return offset;
      }
      offset = SubjectPublicKeyInfo.DecodeElement(data,offset);
      flag = SubjectPublicKeyInfo.isComplete;
      if(!flag){
         return offset;
      }
      // If no byte follows yet, decoding returns with the flag still unset, so the test runs again
      // when more data arrives.
      flag = tagged1Checked;
      if(!flag){
         flag = offset < data.Length;
         if(!flag){
            return offset;
         }
         this.DetectTagged1(data,offset);
      }
      flag = !Tagged1.GetKeepEncoding();
      if(!flag){
         // A present field is decoded from here, and the next test starts at the offset it
         // returns.
         offset = Tagged1.DecodeElement(data,offset);
      }
      flag = tagged2Checked;
      if(!flag){
         flag = offset < data.Length;
         if(!flag){
            return offset;
         }
         this.DetectTagged2(data,offset);
      }
      flag = !Tagged2.GetKeepEncoding();
      if(!flag){
         offset = Tagged2.DecodeElement(data,offset);
      }
      flag = tagged3Checked;
      if(!flag){
         flag = offset < data.Length;
         if(!flag){
            return offset;
         }
         this.DetectTagged3(data,offset);
      }
      flag = !Tagged3.GetKeepEncoding();
      if(!flag){
         offset = Tagged3.DecodeElement(data,offset);
      }
      offset = this.DecodeEndOfContent(data,offset);
      return offset;
   }

   /// <summary>
   /// Turns the field on only for tag 161. Otherwise it stays off, as the constructor left it. The
   /// same holds for the two methods below with 162 and 163.
   /// </summary>
   private void DetectTagged1(byte[] data,int offset){
      if(this.ReadByte(data, offset) == 161){
         Tagged1.SetKeepEncoding(true);
      }
      tagged1Checked = true;
   }

   private void DetectTagged2(byte[] data,int offset){
      if(this.ReadByte(data, offset) == 162){
         Tagged2.SetKeepEncoding(true);
      }
      tagged2Checked = true;
   }

   private  void DetectTagged3(byte[] data,int offset){
      if(this.ReadByte(data, offset) == 163){
         Tagged3.SetKeepEncoding(true);
      }
      tagged3Checked = true;
   }
}
/// <summary>
/// A SEQUENCE of the to-be-signed body, an algorithm identifier and a bit string, decoded in that
/// order.
/// </summary>
internal sealed class CertificateOrCrlBlock:Asn1Element{
   internal TbsCertificate Envelope = new TbsCertificate();

   internal BerConstructedBase SignatureAlgorithm = new BerConstructedBase();

   internal Asn1BitString Trailer = new Asn1BitString();

   public CertificateOrCrlBlock(){
      base.Tag = 48;
   }

   public override void EncodeTo(BerStream stream){
      BerStream buffer= new BerStream();
      Envelope.EncodeTo(buffer);
      SignatureAlgorithm.EncodeTo(buffer);
      Trailer.EncodeTo(buffer);
      buffer.SetTag(base.Tag);
      stream.WriteBuffer(buffer.FinishEncoding());
   }

   protected internal override int DecodeContent(byte[] data,int offset){
      offset = Envelope.DecodeElement(data,offset);
      bool flag = Envelope.isComplete;
      if(!flag){
         return offset;
      }
      offset = SignatureAlgorithm.DecodeElement(data,offset);
      flag = SignatureAlgorithm.isComplete;
      if(!flag){
         return offset;
      }
      offset = Trailer.DecodeElement(data,offset);
      flag = Trailer.isComplete;
      if(!flag){
         return offset;
      }
      offset = this.DecodeEndOfContent(data,offset);
      return offset;
   }
}
internal sealed class SignatureAlgorithmIdentifier:BerConstructedBase{
}
/// <summary>
/// A SEQUENCE of a version, a full CertificateOrCrlBlock and a trailing element.
/// </summary>
internal sealed class CertificateHeaderEnvelope:Asn1Element{
   internal BerOctetMarker Version = new BerOctetMarker();

   internal CertificateOrCrlBlock Payload = new CertificateOrCrlBlock();

   internal Asn1IndefiniteElement Suffix = new Asn1IndefiniteElement();

   public CertificateHeaderEnvelope(){
      base.Tag = 48;
   }

   public override void EncodeTo(BerStream stream){
      BerStream buffer= new BerStream();
      Version.EncodeTo(buffer);
      Payload.EncodeTo(buffer);
      Suffix.EncodeTo(buffer);
      buffer.SetTag(base.Tag);
      stream.WriteBuffer(buffer.FinishEncoding());
   }

   protected internal override int DecodeContent(byte[] data,int offset){
      offset = Version.DecodeElement(data,offset);
      bool flag = Version.isComplete;
      if(!flag){
         return offset;
      }
      offset = Payload.DecodeElement(data,offset);
      flag = Payload.isComplete;
      if(!flag){
         return offset;
      }
      offset = Suffix.DecodeElement(data,offset);
      flag = Suffix.isComplete;
      if(!flag){
         return offset;
      }
      offset = this.DecodeEndOfContent(data,offset);
      return offset;
   }
}
/// <summary>
/// A SEQUENCE of a CertificateHeaderEnvelope, an algorithm identifier and a bit string.
/// </summary>
internal sealed class ExtendedCertificateEntry:Asn1Element{
   internal CertificateHeaderEnvelope Head = new CertificateHeaderEnvelope();

   internal SignatureAlgorithmIdentifier Middle = new SignatureAlgorithmIdentifier();

   internal Asn1BitString Tail = new Asn1BitString();

   public ExtendedCertificateEntry(){
      base.Tag = 48;
   }

   public override void EncodeTo(BerStream stream){
      BerStream buffer= new BerStream();
      Head.EncodeTo(buffer);
      Middle.EncodeTo(buffer);
      Tail.EncodeTo(buffer);
      buffer.SetTag(base.Tag);
      stream.WriteBuffer(buffer.FinishEncoding());
   }

   protected internal override int DecodeContent(byte[] data,int offset){
      offset = Head.DecodeElement(data,offset);
      bool flag = Head.isComplete;
      if(!flag){
         return offset;
      }
      offset = Middle.DecodeElement(data,offset);
      flag = Middle.isComplete;
      if(!flag){
         return offset;
      }
      offset = Tail.DecodeElement(data,offset);
      flag = Tail.isComplete;
      if(!flag){
         return offset;
      }
      offset = this.DecodeEndOfContent(data,offset);
      return offset;
   }
}
/// <summary>
/// Chooses between the two certificate forms by the first tag byte. This element has no header of
/// its own: it writes and reads the chosen form directly.
/// </summary>
internal sealed class ExtendedCertificateChoice:Asn1NullElement{
   internal CertificateOrCrlBlock Certificate = null;

   internal ExtendedCertificateEntry ExtendedCertificate = null;

   private bool choiceResolved = false;

   public ExtendedCertificateChoice() {
   }

   public override void EncodeTo(BerStream stream){
      // Encoding needs at least one branch. If both are set, only Certificate is written.
      bool flag = (Certificate != null) || (ExtendedCertificate != null);
      if(!flag){
         throw new EngineException(226, "None of the choices were specified in ExtendedCertificateOrCertificate.");
      }
      flag = Certificate == null;
      if(!flag){
         Certificate.EncodeTo(stream);
      }
      else {
         flag = ExtendedCertificate == null;
         if(!flag){
            ExtendedCertificate.EncodeTo(stream);
         }
      }
   }

   public override int DecodeElement(byte[] data,int offset){
      bool flag = !isComplete;
      if(!flag){
         return offset;
      }
      // Both branch fields are cleared until the branch is chosen, so a value set before decoding
      // is never encoded; a resumed decode keeps the branch and what it has decoded so far.
      if(!choiceResolved){
         Certificate = null;
         ExtendedCertificate = null;
      }
      flag = choiceResolved;
      if(!flag){
         flag = offset < data.Length;
         if(!flag){
            return offset;
         }
         // 160 selects the extended form; 48, a plain SEQUENCE, selects the certificate form. Any
         // other byte throws.
         flag = !(this.ReadByte(data, offset) == 160);
         if(!flag){
            ExtendedCertificate = new ExtendedCertificateEntry();
            choiceResolved = true;
         }
         else {
            flag = !(this.ReadByte(data, offset) == 48);
            if(!flag){
               Certificate = new CertificateOrCrlBlock();
               choiceResolved = true;
            }
            else {
               throw new EngineException(222, "Unrecognized ASN type found in ExtendedCertificateOrCertificate.");
            }
         }
      }
      flag = ExtendedCertificate == null;
      if(!flag){
         offset = ExtendedCertificate.DecodeElement(data,offset);
         // Copies the branch's sizes and completion state, so a parent list sees this choice as
         // the size of its branch.
         headerLength = ExtendedCertificate.headerLength;
         contentLength = ExtendedCertificate.contentLength;
         isComplete = ExtendedCertificate.isComplete;
      }
      else {
         flag = Certificate == null;
         if(!flag){
            offset = Certificate.DecodeElement(data,offset);
            headerLength = Certificate.headerLength;
            contentLength = Certificate.contentLength;
            isComplete = Certificate.isComplete;
         }
      }
      return offset;
   }
}
/// <summary>
/// A list of choices with tag 49. SignedDataBody changes the tag to 160 when it uses the list.
/// </summary>
internal sealed class ExtendedCertificateList:Asn1ConstructedElement{

   public ExtendedCertificateList(){
      base.Tag = 49;
   }

   public override void EncodeTo(BerStream stream){
      BerStream buffer= new BerStream();
      int i = 0;
      while(i < Children.GetCount()){
         bool valid = Children.GetItem(i) is Asn1Element;
         if(!valid)throw new EngineException(222, "Type validation error in ExtendedCertificatesAndCertificates.");
         ((ExtendedCertificateChoice)Children.GetItem(i)).EncodeTo(buffer);
         i++;
      }
      buffer.SetTag(base.Tag);
      stream.WriteBuffer(buffer.FinishEncoding());
   }

   protected internal override Asn1Element CreateChildElement(){
      // Each decoded member starts with no branch and picks one from its first tag byte.
      return new ExtendedCertificateChoice();
   }
}
internal sealed class DigestAlgorithmIdentifier:BerConstructedBase{
}
/// <summary>
/// A SET of DigestAlgorithmIdentifier members, each an identifier with an optional body.
/// </summary>
internal sealed class DigestAlgorithmList:Asn1ConstructedElement{

   public DigestAlgorithmList(){
      base.Tag = 49;
   }

   public override void EncodeTo(BerStream stream){
      BerStream buffer= new BerStream();
      int i = 0;
      while(i < Children.GetCount()){
         bool valid = Children.GetItem(i) is DigestAlgorithmIdentifier;
         if(!valid)throw new EngineException(222, "Type validation error in DigestAlgorithmIdentifiers.");
         ((DigestAlgorithmIdentifier)Children.GetItem(i)).EncodeTo(buffer);
         i++;
      }
      buffer.SetTag(base.Tag);
      stream.WriteBuffer(buffer.FinishEncoding());
   }

   protected internal override Asn1Element CreateChildElement(){
      return new DigestAlgorithmIdentifier();
   }
}
internal sealed class RawNullPrimitive:Asn1OctetString{
}
internal sealed class DataContentHolder:BerConstructedBase{
}
/// <summary>
/// Three required children, an optional [0] attribute set, two more required children, and an
/// optional [1] trailing element.
/// </summary>
internal sealed class SignerInfoEntry:Asn1Element{
   internal BerOctetMarker Version = new BerOctetMarker();

   internal IssuerAndSerialNumber Sid = new IssuerAndSerialNumber();

   internal DigestAlgorithmIdentifier DigestAlgorithm = new DigestAlgorithmIdentifier();

   internal Attributes SignedAttrs = new Attributes();

   internal DataContentHolder SignatureAlgorithm = new DataContentHolder();

   internal RawNullPrimitive Signature = new RawNullPrimitive();

   internal Asn1IndefiniteElement UnsignedAttrs = new Asn1IndefiniteElement();

   private bool signedAttrsChecked = false;

   private bool unsignedAttrsChecked = false;

   public SignerInfoEntry(){
      base.Tag = 48;
      // Both optional fields start absent, with tags 160 ([0]) and 161 ([1]). The decode-time
      // tests decide whether they are read.
      SignedAttrs.SetKeepEncoding(false);
      UnsignedAttrs.SetKeepEncoding(false);
      SignedAttrs.Tag = 160;
      UnsignedAttrs.Tag = 161;
   }

   public override void EncodeTo(BerStream stream){
      BerStream buffer= new BerStream();
      Version.EncodeTo(buffer);
      Sid.EncodeTo(buffer);
      DigestAlgorithm.EncodeTo(buffer);
      // The cast makes this call use Asn1Element's keep-encoding state for SignedAttrs; the same
      // cast is used when decoding.
      bool flag = !((Asn1Element)SignedAttrs).GetKeepEncoding();
      if(!flag){
         SignedAttrs.SetTag(160);
         SignedAttrs.EncodeTo(buffer);
      }
      SignatureAlgorithm.EncodeTo(buffer);
      Signature.EncodeTo(buffer);
      flag = !UnsignedAttrs.GetKeepEncoding();
      if(!flag){
         UnsignedAttrs.SetTag(161);
         UnsignedAttrs.EncodeTo(buffer);
      }
      buffer.SetTag(base.Tag);
      stream.WriteBuffer(buffer.FinishEncoding());
   }

   protected internal override int DecodeContent(byte[] data,int offset){
      offset = Version.DecodeElement(data,offset);
      bool flag = Version.isComplete;
      if(!flag){
         return offset;
      }
      offset = Sid.DecodeElement(data,offset);
      flag = Sid.isComplete;
      if(!flag){
         return offset;
      }
      offset = DigestAlgorithm.DecodeElement(data,offset);
      flag = DigestAlgorithm.isComplete;
      if(!flag){
         return offset;
      }
      // The [0] test waits for a byte like the other optional fields, and its result is kept in
      // signedAttrsChecked.
      flag = signedAttrsChecked;
      if(!flag){
         flag = offset < data.Length;
         if(!flag){
            return offset;
         }
         this.MarkSignedAttrs(data,offset);
      }
      flag = !((Asn1Element)SignedAttrs).GetKeepEncoding();
      if(!flag){
         offset = SignedAttrs.DecodeElement(data,offset);
      }
      offset = SignatureAlgorithm.DecodeElement(data,offset);
      flag = SignatureAlgorithm.isComplete;
      if(!flag){
         return offset;
      }
      offset = Signature.DecodeElement(data,offset);
      flag = Signature.isComplete;
      if(!flag){
         return offset;
      }
      // Unlike the [0] field, the trailing [1] field does not wait for data. When no byte follows
      // the signature, it is treated as absent and the element ends here.
      flag = offset < data.Length;
      if(flag){
         flag = unsignedAttrsChecked;
         if(!flag){
            this.MarkUnsignedAttrs(data,offset);
         }
         flag = !UnsignedAttrs.GetKeepEncoding();
         if(!flag){
            offset = UnsignedAttrs.DecodeElement(data,offset);
         }
      }
      offset = this.DecodeEndOfContent(data,offset);
      return offset;
   }

   /// <summary>
   /// Sets presence both ways, so a value left from an earlier use of this instance is overwritten.
   /// The same holds for MarkUnsignedAttrs.
   /// </summary>
   protected internal void MarkSignedAttrs(byte[] data,int offset){
      if(this.ReadByte(data, offset) == 160){
         SignedAttrs.SetKeepEncoding(true);
      }
      else {
         SignedAttrs.SetKeepEncoding(false);
      }
      signedAttrsChecked = true;
   }

   protected internal void MarkUnsignedAttrs(byte[] data,int offset){
      if(this.ReadByte(data, offset) == 161){
         UnsignedAttrs.SetKeepEncoding(true);
      }
      else {
         UnsignedAttrs.SetKeepEncoding(false);
      }
      unsignedAttrsChecked = true;
   }
}
/// <summary>
/// A SET of SignerInfoEntry members.
/// </summary>
internal sealed class SignerInfoList:Asn1ConstructedElement{

   public SignerInfoList(){
      base.Tag = 49;
   }

   public override void EncodeTo(BerStream stream){
      BerStream buffer= new BerStream();
      int i = 0;
      while(i < Children.GetCount()){
         bool valid = Children.GetItem(i) is SignerInfoEntry;
         if(!valid)throw new EngineException(222, "Type validation error in SignerInfos.");
         ((SignerInfoEntry)Children.GetItem(i)).EncodeTo(buffer);
         i++;
      }
      buffer.SetTag(base.Tag);
      stream.WriteBuffer(buffer.FinishEncoding());
   }

   protected internal override Asn1Element CreateChildElement(){
      return new SignerInfoEntry();
   }
}
/// <summary>
/// Version, digest algorithms, content info, optional [0] certificates, optional [1] element, and
/// signer infos. Its content info can itself select a SignedDataBody, so these structures can nest.
/// </summary>
internal sealed class SignedDataBody:Asn1Element{
   internal BerOctetMarker Version = new BerOctetMarker();

   internal DigestAlgorithmList DigestAlgorithms = new DigestAlgorithmList();

   internal ContentInfoSelector ContentInfo = new ContentInfoSelector();

   internal ExtendedCertificateList Certificates = new ExtendedCertificateList();

   internal Asn1IndefiniteElement Crls = new Asn1IndefiniteElement();

   internal SignerInfoList SignerInfos = new SignerInfoList();

   private bool certificatesChecked = false;

   private bool crlsChecked = false;

   public SignedDataBody(){
      base.Tag = 48;
      // The certificate list is written as implicit [0] instead of a SET. The [1] field starts
      // absent.
      Certificates.Tag = 160;
      Crls.SetKeepEncoding(false);
   }

   public SignedDataBody(IOctetSink source){
      // Replaces the default selector with one holding the sink, so nested content is routed to
      // it.
      ContentInfo = new ContentInfoSelector(source);
      base.Tag = 48;
      Certificates.Tag = 160;
      Crls.SetKeepEncoding(false);
   }

   public override void EncodeTo(BerStream stream){
      BerStream buffer= new BerStream();
      Version.EncodeTo(buffer);
      DigestAlgorithms.EncodeTo(buffer);
      ContentInfo.EncodeTo(buffer);
      bool flag = !((Asn1Element)Certificates).GetKeepEncoding();
      if(!flag){
         // Tags are set again before writing, so the optional fields always come out as [0] and
         // [1].
         Certificates.SetTag(160);
         Certificates.EncodeTo(buffer);
      }
      flag = !Crls.GetKeepEncoding();
      if(!flag){
         Crls.SetTag(161);
         Crls.EncodeTo(buffer);
      }
      SignerInfos.EncodeTo(buffer);
      buffer.SetTag(base.Tag);
      stream.WriteBuffer(buffer.FinishEncoding());
   }

   protected internal override int DecodeContent(byte[] data,int offset){
      offset = Version.DecodeElement(data,offset);
      bool flag = Version.isComplete;
      if(!flag){
         return offset;
      }
      offset = DigestAlgorithms.DecodeElement(data,offset);
      flag = DigestAlgorithms.isComplete;
      if(!flag){
         return offset;
      }
      offset = ContentInfo.DecodeElement(data,offset);
      flag = ContentInfo.isComplete;
      if(!flag){
         return offset;
      }
      // Each optional field needs one byte before its test. Without it, decoding returns and the
      // test runs on the next call.
      flag = certificatesChecked;
      if(!flag){
         flag = offset < data.Length;
         if(!flag){
            return offset;
         }
         this.DetectCertificates(data,offset);
      }
      flag = !((Asn1Element)Certificates).GetKeepEncoding();
      if(!flag){
         offset = Certificates.DecodeElement(data,offset);
      }
      flag = crlsChecked;
      if(!flag){
         flag = offset < data.Length;
         if(!flag){
            return offset;
         }
         this.DetectCrls(data,offset);
      }
      flag = !Crls.GetKeepEncoding();
      if(!flag){
         offset = Crls.DecodeElement(data,offset);
      }
      // Signer infos are required. When both optional fields are absent, they start at the offset
      // right after the content info.
      offset = SignerInfos.DecodeElement(data,offset);
      flag = SignerInfos.isComplete;
      if(!flag){
         return offset;
      }
      offset = this.DecodeEndOfContent(data,offset);
      return offset;
   }

   /// <summary>
   /// A 160 byte means the certificate list is present. Any other byte marks it absent and leaves
   /// the byte to the next field. DetectCrls does the same with 161.
   /// </summary>
   private void DetectCertificates(byte[] data,int offset){
      if(this.ReadByte(data, offset) == 160){
         Certificates.SetKeepEncoding(true);
      }
      else {
         Certificates.SetKeepEncoding(false);
      }
      certificatesChecked = true;
   }

   private void DetectCrls(byte[] data,int offset){
      if(this.ReadByte(data, offset) == 161){
         Crls.SetKeepEncoding(true);
      }
      else {
         Crls.SetKeepEncoding(false);
      }
      crlsChecked = true;
   }
}
internal sealed class EmptyOctetPrimitive:Asn1OctetString{
}
/// <summary>
/// A SEQUENCE of an algorithm identifier followed by an octet-string-type element.
/// </summary>
internal sealed class DigestAlgorithmWithNull:Asn1Element{
   internal DigestAlgorithmIdentifier DigestAlgorithm = new DigestAlgorithmIdentifier();

   internal EmptyOctetPrimitive Parameters = new EmptyOctetPrimitive();

   public DigestAlgorithmWithNull(){
      base.Tag = 48;
   }

   public override void EncodeTo(BerStream stream){
      BerStream buffer= new BerStream();
      DigestAlgorithm.EncodeTo(buffer);
      Parameters.EncodeTo(buffer);
      buffer.SetTag(base.Tag);
      stream.WriteBuffer(buffer.FinishEncoding());
   }

   protected internal override int DecodeContent(byte[] data,int offset){
      offset = DigestAlgorithm.DecodeElement(data,offset);
      bool flag = DigestAlgorithm.isComplete;
      if(!flag){
         return offset;
      }
      offset = Parameters.DecodeElement(data,offset);
      flag = Parameters.isComplete;
      if(!flag){
         return offset;
      }
      offset = this.DecodeEndOfContent(data,offset);
      return offset;
   }
}
internal sealed class EncapsulatedContentHolder:BerConstructedBase{
}
/// <summary>
/// A SEQUENCE of a version, an identifier with optional body, and a nested content-info selector
/// that can carry the sink.
/// </summary>
internal sealed class EncapContentInfo:Asn1Element{
   internal BerOctetMarker Version = new BerOctetMarker();

   internal EncapsulatedContentHolder Content2 = new EncapsulatedContentHolder();

   internal ContentInfoSelector ContentInfo = new ContentInfoSelector();

   public EncapContentInfo(){
      base.Tag = 48;
   }

   public EncapContentInfo(IOctetSink source){
      base.Tag = 48;
      ContentInfo = new ContentInfoSelector(source);
   }

   public override void EncodeTo(BerStream stream){
      BerStream buffer= new BerStream();
      Version.EncodeTo(buffer);
      Content2.EncodeTo(buffer);
      ContentInfo.EncodeTo(buffer);
      buffer.SetTag(base.Tag);
      stream.WriteBuffer(buffer.FinishEncoding());
   }

   protected internal override int DecodeContent(byte[] data,int offset){
      offset = Version.DecodeElement(data,offset);
      bool flag = Version.isComplete;
      if(!flag){
         return offset;
      }
      offset = Content2.DecodeElement(data,offset);
      flag = Content2.isComplete;
      if(!flag){
         return offset;
      }
      offset = ContentInfo.DecodeElement(data,offset);
      flag = ContentInfo.isComplete;
      if(!flag){
         return offset;
      }
      offset = this.DecodeEndOfContent(data,offset);
      return offset;
   }
}
/// <summary>
/// A SEQUENCE of a version and a TaggedCertificateSet built with its default constructor, so its
/// payload uses tag 128 and keeps its own bytes.
/// </summary>
internal sealed class TaggedCertificateWrapper:Asn1Element{
   internal BerOctetMarker Version = new BerOctetMarker();

   internal TaggedCertificateSet Certificate = new TaggedCertificateSet();

   public TaggedCertificateWrapper(){
      base.Tag = 48;
   }

   public override void EncodeTo(BerStream stream){
      BerStream buffer= new BerStream();
      Version.EncodeTo(buffer);
      Certificate.EncodeTo(buffer);
      buffer.SetTag(base.Tag);
      stream.WriteBuffer(buffer.FinishEncoding());
   }

   protected internal override int DecodeContent(byte[] data,int offset){
      offset = Version.DecodeElement(data,offset);
      bool flag = Version.isComplete;
      if(!flag){
         return offset;
      }
      offset = Certificate.DecodeElement(data,offset);
      flag = Certificate.isComplete;
      if(!flag){
         return offset;
      }
      offset = this.DecodeEndOfContent(data,offset);
      return offset;
   }
}
internal sealed class ExtensionHolder:BerConstructedBase{
}
/// <summary>
/// An identifier, an optional BOOLEAN and an octet-string value. The BOOLEAN is detected by its tag
/// byte right after the identifier.
/// </summary>
internal sealed class ExtensionEntry:Asn1Element{
   internal Asn1ObjectIdentifier Identifier = new Asn1ObjectIdentifier();

   internal Asn1Element Critical = new Asn1Element();

   internal Asn1OctetString Value = new Asn1OctetString();

   private bool criticalChecked = false;

   public ExtensionEntry(){
      base.Tag = 48;
      // Tag 1 is the universal BOOLEAN tag, used both for detection and for encoding.
      Critical.SetTag(1);
   }

   public override void EncodeTo(BerStream stream){
      BerStream buffer= new BerStream();
      Identifier.EncodeTo(buffer);
      if(Critical.GetKeepEncoding()){
         Critical.EncodeTo(buffer);
      }
      Value.EncodeTo(buffer);
      buffer.SetTag(base.Tag);
      stream.WriteBuffer(buffer.FinishEncoding());
   }

   protected internal override int DecodeContent(byte[] data,int offset){
      offset = Identifier.DecodeElement(data,offset);
      bool flag = Identifier.isComplete;
      if(!flag){
         return offset;
      }
      // The test needs one byte after the identifier and runs only once per instance.
      flag = criticalChecked;
      if(!flag){
         flag = offset < data.Length;
         if(!flag){
            return offset;
         }
         this.DetectCritical(data,offset);
      }
      flag = !Critical.GetKeepEncoding();
      if(!flag){
         offset = Critical.DecodeElement(data,offset);
      }
      offset = Value.DecodeElement(data,offset);
      flag = Value.isComplete;
      if(!flag){
         return offset;
      }
      offset = this.DecodeEndOfContent(data,offset);
      return offset;
   }

   /// <summary>
   /// Example: a next byte of 1 means the BOOLEAN is present. A next byte of 4 means it is absent,
   /// and that byte starts the octet-string value.
   /// </summary>
   private void DetectCritical(byte[] data,int offset){
      if(this.ReadByte(data, offset) == 1){
         Critical.SetKeepEncoding(true);
      }
      else {
         Critical.SetKeepEncoding(false);
      }
      criticalChecked = true;
   }
}
/// <summary>
/// A SEQUENCE (tag 48), not a SET, of ExtensionEntry members in the order they were added or
/// decoded.
/// </summary>
internal sealed class ExtensionsList:Asn1ConstructedElement{
   public ExtensionsList() {
      base.Tag = 48;
   }

   public override void EncodeTo(BerStream stream){
      BerStream buffer= new BerStream();
      int i = 0;
      while(i < Children.GetCount()){
         bool valid = Children.GetItem(i) is ExtensionEntry;
         if(!valid)throw new EngineException(222, "Type validation error in Extensions.");
         ((ExtensionEntry)Children.GetItem(i)).EncodeTo(buffer);
         i++;
      }
      buffer.SetTag(base.Tag);
      stream.WriteBuffer(buffer.FinishEncoding());
   }

   protected internal override Asn1Element CreateChildElement(){
      return new ExtensionEntry();
   }
}
/// <summary>
/// A SEQUENCE of KeyPurposeId members. Encoding throws at the first member of any other type.
/// </summary>
internal sealed class ExtKeyUsageSyntax:Asn1ConstructedElement{
   public ExtKeyUsageSyntax() {
      base.Tag = 48;
   }

   public override void EncodeTo(BerStream stream){
      BerStream buffer= new BerStream();
      int i = 0;
      while(i < Children.GetCount()){
         bool valid = Children.GetItem(i) is KeyPurposeId;
         if(!valid)throw new EngineException(222, "Type validation error in Extensions.");
         ((KeyPurposeId)Children.GetItem(i)).EncodeTo(buffer);
         i++;
      }
      buffer.SetTag(base.Tag);
      stream.WriteBuffer(buffer.FinishEncoding());
   }

   protected internal override Asn1Element CreateChildElement(){
      return new KeyPurposeId();
   }
}
}
