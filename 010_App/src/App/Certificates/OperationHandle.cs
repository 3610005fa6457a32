/*
 * The operation a TimedCodec has pending. Nothing is called on it; it only marks that one is set.
 */
namespace App.Certificates {
  internal sealed class OperationHandle {
  }
}
