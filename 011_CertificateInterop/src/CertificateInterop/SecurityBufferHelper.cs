using System;
using System.Runtime.CompilerServices;
using nsoftware.Sys.Internal.Public;
using nsoftware.Sys.Internal.Private;

namespace CertificateInterop {
	internal sealed class SecurityBufferHelper {
		/*
		 * Apply control token to server session.
		 */
		internal static unsafe int ApplyControlToken(ref SecBuffer secWindowTrustNeg, ref SecHandle cred) {

			SecBufferDesc secBufferDesc = new SecBufferDesc();

			{
				uint nReadWindow = 1;
				fixed (SecBuffer* pWindowTrustNeg = &secWindowTrustNeg) {
					// Points the buffer at a stack local, so it is only valid until this method
					// returns. The native call runs inside this scope.
					secWindowTrustNeg.pvBuffer = (byte*)(&nReadWindow);
					secWindowTrustNeg.BufferType = 2;
					secWindowTrustNeg.cbBuffer = 4;

					secBufferDesc.cBuffers = 1;
					secBufferDesc.pBuffers = pWindowTrustNeg;
					secBufferDesc.ulVersion = 0;

					return (int)(WinSSL.ApplyControlToken(cred, ref secBufferDesc));
				}
			}
		}

		/// <summary>
		/// The buffer is laid out as header, then data, then trailer, contiguous in one array. The
		/// return value is the total record length after the package adjusts the three sizes.
		/// </summary>
		internal static unsafe int EncryptPayload(byte[] buffer, int headerSize, int trailerSize, int dataSize, SecHandle context) {
			SecBufferDesc secBufferDesc = new SecBufferDesc();

			SecBuffer[] buffers = new SecBuffer[4];

			fixed (byte* pMessage = buffer) {
				buffers[0].pvBuffer = pMessage;
				buffers[0].cbBuffer = headerSize;
				// Types 7, 1 and 6 are the stream header, data and stream trailer. The fourth
				// buffer is an empty slot.
				buffers[0].BufferType = 7;

				buffers[1].pvBuffer = pMessage + headerSize;
				buffers[1].cbBuffer = dataSize;
				buffers[1].BufferType = 1;

				buffers[2].pvBuffer = pMessage + headerSize + dataSize;
				buffers[2].cbBuffer = trailerSize;
				buffers[2].BufferType = 6;

				buffers[3].pvBuffer = null;
				buffers[3].cbBuffer = 0;
				buffers[3].BufferType = 0;

				secBufferDesc.ulVersion = 0;
				secBufferDesc.cBuffers = 4;

				fixed (SecBuffer* pBufferArray = buffers) {
					secBufferDesc.pBuffers = pBufferArray;

					int secStatus = WinSSL.EncryptMessage(context, 0, &secBufferDesc, 0);

					if (secStatus < 0) {
						string msg = "Error encrypting data: " + NativeHelpers.FormatErrorMessage(secStatus);
						throw new NSSystemException(msg);
					}
				}

				// The sizes are re-read after the call because the package may shrink the header
				// or trailer. For example, 5 + 100 + 36 gives 141.
				return (int)(buffers[0].cbBuffer + buffers[1].cbBuffer + buffers[2].cbBuffer);
			}
		}

		internal static unsafe int InitializeContext(
			SecHandle credential,
			string targetName,
			uint contextRequirements,
			ref uint contextAttributes,
			ref ulong expiry,
			ref SecHandle context,
			ref SecBuffer outBuffer
		) {
			SecBufferDesc secBufferDesc = new SecBufferDesc();
			int secStatus;

			const uint Outbound = 2;
			const uint SECURITY_NATIVE_DREP = 0x10;

			// A null pointer with zero length relies on the context requirements asking the
			// package to allocate the output token. The caller then frees it with FreeBuffer.
			outBuffer.pvBuffer = (byte*)0;
			outBuffer.BufferType = Outbound;
			outBuffer.cbBuffer = 0;

			fixed (SecBuffer* pBufferInbound = &outBuffer) {
				secBufferDesc.cBuffers = 1;
				secBufferDesc.pBuffers = pBufferInbound;
				secBufferDesc.ulVersion = 0; //DevGuide; obsolete

				// On the first call no context exists yet, so a new handle receives the output
				// while null is passed as the input context.
				SecHandle subCtx = context == null ? new SecHandle() : context;

				secStatus = SecurityBase.InitializeSecurityContext(
					credential,
					context,
					targetName,
					contextRequirements,
					0,
					SECURITY_NATIVE_DREP,
					null,
					0,
					subCtx,
					&secBufferDesc, ref contextAttributes,
					ref expiry);

				// The context is written back so later steps continue the same handshake.
				context = subCtx;
			}

			return secStatus;
		}

		/*
		 * Gets a pointer to a buffer's data.
		 */
		internal static unsafe IntPtr GetBufferPointer(SecBuffer secBufferIn) {
			return (IntPtr)secBufferIn.pvBuffer;
		}

		/*
		 * Releases memory buffer for an inbound buffer.
		 */
		internal static unsafe void FreeBuffer(SecBuffer secBufferIn) {
			SecurityBase.FreeContextBuffer(secBufferIn.pvBuffer);
		}

		/*
		 * Writes an inbound buffer to a byte array.
		 */
		internal static unsafe byte[] CopyBufferBytes(SecBuffer secBufferIn) {
			// Allocates exactly cbBuffer bytes; a zero-length token yields an empty array.
			byte[] buffer = new byte[secBufferIn.cbBuffer];

			fixed (byte* pBufToWrite = buffer) {
				PlatformInterop.MoveMemory(pBufToWrite, secBufferIn.pvBuffer, secBufferIn.cbBuffer);
			}

			return buffer;
		}

		/*
		 * Performs one step of the handshake, accepting the token as a server or initializing the context as a client.
		 */
		internal static unsafe int NegotiateContext(byte[] buffer, SecBuffer[] buffers, uint contextRequirements, SecHandle credential, bool asServer, 
			int cForIO, int cUsed, ref SecBuffer actualBuffer, ref SecHandle ctxh, ref uint requestedContextAttributes, ref ulong tokenExpiry) {
			const uint SECURITY_NATIVE_DREP = 0x10;

			//Common declarations
			SecBufferDesc secBufferDesc = new SecBufferDesc();
			int secStatus;
			fixed (byte* fBuf = buffer) {
				// Only the unconsumed part of the input, from cUsed up to cForIO, is passed as the
				// token. For example, with 300 read and 120 used, 180 bytes are passed at offset
				// 120.
				buffers[0].pvBuffer = fBuf + cUsed;
				buffers[0].cbBuffer = (int)(cForIO - cUsed);
				buffers[0].BufferType = 2;

				// The second slot starts empty so the package can report leftover input there as
				// an extra buffer.
				buffers[1].pvBuffer = null;
				buffers[1].cbBuffer = 0;
				buffers[1].BufferType = 0;

				fixed (SecBuffer* pBuffers = buffers) {
					secBufferDesc.cBuffers = 2;
					secBufferDesc.pBuffers = pBuffers;
					secBufferDesc.ulVersion = 0;

					actualBuffer.pvBuffer = null;
					actualBuffer.BufferType = 2;
					actualBuffer.cbBuffer = 0;


					fixed (SecBuffer* pActualBuffer = &actualBuffer) {
						SecBufferDesc actBufferDesc = new SecBufferDesc();

						actBufferDesc.cBuffers = 1;
						actBufferDesc.pBuffers = pActualBuffer;
						actBufferDesc.ulVersion = 0;

						SecHandle subCtx = ctxh == null ? new SecHandle() : ctxh;

						if (asServer) {

							secStatus = SecurityBase.AcceptSecurityContext(
								credential,
								ctxh,
								&secBufferDesc,
								contextRequirements,
								SECURITY_NATIVE_DREP,
								subCtx,
								&actBufferDesc,
								ref requestedContextAttributes,
								ref tokenExpiry);

						} else {

							secStatus = SecurityBase.InitializeSecurityContext(
								credential,
								ctxh,
								null,
								contextRequirements,
								0,
								SECURITY_NATIVE_DREP,
								&secBufferDesc,
								0,
								subCtx,
								&actBufferDesc,
								ref requestedContextAttributes,
								ref tokenExpiry);

						}

						ctxh = subCtx;

						return secStatus;
					}
				}

			}
		}

		/*
		 * If the security package outputs a queued buffer, append it to the full security blob. We check in the function that the addition of a queued buffer
		 * is desirable.
		 */
		internal static unsafe void ExtractTrailer(byte[] buffer, SecBuffer[] buffers, ref int length) {
			fixed (byte* fBuf = buffer) {
				// Type 5 is SECBUFFER_EXTRA. Its bytes are the tail of the input buffer that the
				// package did not consume.
				if (buffers[1].BufferType == 5 && buffers[1].cbBuffer > 0) {
					byte* pFullBuffer = fBuf + length;

					// The extra bytes sit at the end of buffer 0, so their start is computed back
					// from the end. For example, 180 input bytes with 20 extra start at offset
					// 160.
					byte* pQueuedBuffer = buffers[0].pvBuffer + buffers[0].cbBuffer - buffers[1].cbBuffer;

					PlatformInterop.MoveMemory(pFullBuffer, pQueuedBuffer, buffers[1].cbBuffer);

					// The caller's buffer must have room past length for cbBuffer more bytes; no
					// bounds check is made here.
					length += buffers[1].cbBuffer;
				}
			}
		}

		/*
		 * Gets the connection's information. You don't have useful access to this data until you authenticate.
		 */
		internal static unsafe int QueryConnectionInfo(SecHandle context, ref SecPkgContext_ConnectionInfo info) {
			const uint SECPKG_ATTR_CONNECTION_INFO = 90;

			fixed (SecPkgContext_ConnectionInfo* fBuf = &info)
				return SecurityBase.QueryContextAttributes(context, SECPKG_ATTR_CONNECTION_INFO, (void*)fBuf);
		}

		/*
		 * Gets a session's stream sizes once it has been established.
		 */
		internal static unsafe int QueryStreamSizes(SecHandle context, ref SecPkgContext_StreamSizes sizes) {
			const uint SECPKG_ATTR_STREAM_SIZES = 4;

			fixed (SecPkgContext_StreamSizes* fBuf = &sizes)
				return SecurityBase.QueryContextAttributes(context, SECPKG_ATTR_STREAM_SIZES, (void*)fBuf);
		}

		/*
		 * Gets the remote party's security certificate.
		 */
		internal static unsafe int QueryRemoteCertificate(SecHandle context, ref IntPtr certificate) {
			const uint SECPKG_ATTR_REMOTE_CERT_CONTEXT = 83;

			// The attribute query writes a certificate-context pointer into this local. Whatever
			// the caller passed in is overwritten.
			CERT_CONTEXT* certContext = (CERT_CONTEXT*)certificate;

			int status = SecurityBase.QueryContextAttributes(context, SECPKG_ATTR_REMOTE_CERT_CONTEXT, (void*)&certContext);

			certificate = (IntPtr)certContext;

			return status;
		}

		/*
		 * Verifies the given certificate chain against the target host name.
		 */
		internal static unsafe bool VerifyCertificateChainPolicy(string target, IntPtr chain, uint keySpec, int flags, ref CERT_CHAIN_POLICY_STATUS policyStatus) {
			// This is the top bit of flags. When it is set, no host name is supplied and the name
			// check is skipped.
			const long BIT_SKIP_CNVALIDATION = 2147483648L;

			/*
			 * Set up the extra verification bits
			 */

			CertPolicyPara extraPolicy = new CertPolicyPara();
			CertChainPolicyPara policyPara = new CertChainPolicyPara();

			fixed (char* fQualifier = target) {
				extraPolicy.y = sizeof(CertPolicyPara);
				extraPolicy.eu = keySpec;
				extraPolicy.g = 0;
				// The pinned string is used in place. It has to stay pinned until the policy call
				// below returns, which the enclosing fixed block guarantees.
				extraPolicy.ev = (flags & BIT_SKIP_CNVALIDATION) != 0 ? null : fQualifier;       //host name check - see CN in certificate

				policyPara.y = sizeof(CertChainPolicyPara);
				policyPara.g = flags;
				policyPara.eq = (void*)&extraPolicy;


				/*
				 * Set up the status structure.
				 */

				policyStatus.cbSize = sizeof(CERT_CHAIN_POLICY_STATUS);
				// Status fields are reset first so values left over from an earlier check cannot
				// be mistaken for the result of this one.
				policyStatus.dwError = 0;
				policyStatus.lChainIndex = 0;
				policyStatus.lElementIndex = 0;
				policyStatus.pvExtraPolicyStatus = null;
				fixed (CERT_CHAIN_POLICY_STATUS* fPolicyStatus = &policyStatus)
					return SecurityInterop.CertVerifyCertificateChainPolicy((void*)4,    //CERT_CHAIN_POLICY_SSL
					                 (void*)chain,
					                 (void*)&policyPara,
					                 (void*)fPolicyStatus);
			}
		}

		/*
		 * Decrypts an incoming buffer packet into the given request array.
		 */
		internal static unsafe int DecryptPayload(SecBuffer[] requestBuffers, SecHandle ctx, byte[] readBuffer, int extraBytesAt, int readLength) {
			SecBufferDesc secBufferDesc = new SecBufferDesc();

			fixed (byte* fBuffer = readBuffer) {
				//Input buffer contains encrypted data.
				requestBuffers[0].pvBuffer = fBuffer + extraBytesAt;
				// The encrypted input starts at extraBytesAt and runs to readLength. For example,
				// with 500 read and extra at 0, 500 bytes are handed to the decryptor.
				requestBuffers[0].cbBuffer = (int)(readLength - extraBytesAt);
				requestBuffers[0].BufferType = 1;

				// Three empty slots receive the header, plaintext and trailer or extra pieces. The
				// caller inspects them after decryption, since their pointers refer into
				// readBuffer.
				requestBuffers[1].pvBuffer = null;
				requestBuffers[1].cbBuffer = 0;
				requestBuffers[1].BufferType = 0;

				requestBuffers[2].pvBuffer = null;
				requestBuffers[2].cbBuffer = 0;
				requestBuffers[2].BufferType = 0;

				requestBuffers[3].pvBuffer = null;
				requestBuffers[3].cbBuffer = 0;
				requestBuffers[3].BufferType = 0;

				secBufferDesc.ulVersion = 0;
				secBufferDesc.cBuffers = 4;

				fixed (SecBuffer* pBuffers = requestBuffers) {
					secBufferDesc.pBuffers = pBuffers;

					// Decryption happens in place inside readBuffer, which is pinned only for this
					// call. The caller must copy the plaintext out before readBuffer moves.
					return (int)(WinSSL.DecryptMessage(ctx, &secBufferDesc, 0, null));
				}
			}
		}
	

		/*
		 * After DecryptPayload, keeps the undecrypted tail of the input. When the package reports
		 * SECBUFFER_EXTRA bytes (the start of the next record), they are moved to the front of the
		 * read buffer and become the next encrypted input; otherwise the whole input was consumed
		 * and both indices return to zero.
		 */
		internal static void LocateData(byte[] readBuffer, SecBuffer[] requestBuffers, ref int extraBytesAt, ref int readLength) {
			for (int i = 1; i < requestBuffers.Length; i++) {
				// Type 5 is SECBUFFER_EXTRA; its bytes are the last cbBuffer bytes of the input.
				if (requestBuffers[i].BufferType == 5 && requestBuffers[i].cbBuffer > 0) {
					int extraLength = requestBuffers[i].cbBuffer;
					Array.Copy(readBuffer, readLength - extraLength, readBuffer, 0, extraLength);
					extraBytesAt = 0;
					readLength = extraLength;
					return;
				}
			}

			extraBytesAt = 0;
			readLength = 0;
		}
	}
}
