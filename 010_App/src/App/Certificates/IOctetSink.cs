namespace App.Certificates{
/// <summary>
/// Receives the content of a long octet string piece by piece while it is decoded, instead of the
/// pieces being joined in memory (ImplicitTaggedOctets with a Source).
/// </summary>
internal interface IOctetSink{
   void Write(byte[] data,int offset,int length);
}
}
