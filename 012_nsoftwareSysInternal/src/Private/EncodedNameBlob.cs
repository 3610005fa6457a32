/*
 * Keeps a CRYPT_BLOB whose data pointer refers to a managed byte array pinned through a GCHandle,
 * so the blob stays usable by native calls after the methods return. Encode fills it from a
 * subject string in two steps: it asks CertStrToName for the length, then pins a buffer of that
 * size and encodes into it. Pin frees any earlier handle before pinning the new array, so only the
 * latest buffer stays pinned.
 */
using System;
using System.Runtime.InteropServices;
using nsoftware.Sys.Internal.Public;
namespace nsoftware.Sys.Internal.Private {
internal class EncodedNameBlob {
private CRYPT_BLOB blob;
private byte[] buffer = new byte[0];
private GCHandle handle;
internal EncodedNameBlob() {
blob = new CRYPT_BLOB();
blob.pbData = IntPtr.Zero;
blob.cbData = 0;
}
internal unsafe void Allocate(int size) {
// pbData keeps the array address after the fixed block ends. The array stays pinned by a handle
// until it is replaced or this object is finalized.
fixed (byte* data = (buffer = new byte[size]))
{
Pin(buffer);
blob.pbData = (System.IntPtr)data;
blob.cbData = size;
}
}
internal CRYPT_BLOB GetBlob() {
return blob;
}
private void Pin(byte[] array) {
if (handle.IsAllocated) handle.Free();
handle = GCHandle.Alloc(array, GCHandleType.Pinned);
}
~EncodedNameBlob() {
if (handle.IsAllocated) handle.Free();
}
internal unsafe void Encode(string subject) {
blob.pbData = IntPtr.Zero;
blob.cbData = 0;
// The first call passes a zero output pointer, so CertStrToName only writes the needed length into
// cbData; the second call fills the pinned buffer and rewrites cbData.
bool encoded = SecurityInterop.CertStrToName(65537, subject, 3, IntPtr.Zero, IntPtr.Zero, ref blob.cbData, IntPtr.Zero);
if(!encoded) {
blob.cbData = 0;
throw new NSSystemException("Can't encode certificate subject.");
}
buffer = new byte[blob.cbData];
fixed (byte* data = buffer)
{
Pin(buffer);
blob.pbData = (System.IntPtr)data;
encoded = SecurityInterop.CertStrToName(65537, subject, 3, IntPtr.Zero, blob.pbData, ref blob.cbData, IntPtr.Zero);
if (!encoded) {
blob.cbData = 0;
throw new NSSystemException("Can't encode certificate subject.");
}
}
}
}
}
